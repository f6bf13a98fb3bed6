/*
 * Runs the Start program's entry point with console output captured. It checks that the program
 * returns 0 and prints the intro milestones in order, up to the post office scene load.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

public class StartTests : EngineTest {
	[Fact]
	public void TheStartRunsTheIntroUntilThePostOfficeLevelIsAskedFor() {
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try {
			// Main is found as a non-public static method of Program and invoked with no
			// arguments.
			MethodInfo main = Assembly.Load("Start").GetType("Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
			Assert.Equal(0, main.Invoke(null, null));
		} finally {
			Console.SetOut(console);
		}
		string text = output.ToString();
		string[] steps = { "intro scene loaded", "the panda throws the paper", "logo: written", "stamp: shown", "start button: on",
			"the start button is touched", "PostmanLoader asks for the post office level", "the post office scene loads", "done" };
		int at = 0;
		foreach (string step in steps) {
			// Each search begins where the last match began, so the steps must appear in list
			// order.
			int found = text.IndexOf(step, at, StringComparison.Ordinal);
			Assert.True(found >= 0, step + " missing after position " + at + " in:\n" + text);
			at = found;
		}
	}
}
