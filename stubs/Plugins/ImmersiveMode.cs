// Plain stand-in for the Android immersive-mode service, on a device stand-in.
using System.Collections.Generic;

/// <summary>
/// Keeps the current Android activity full screen.
/// </summary>
public static class ImmersiveMode {
	/// <summary>
	/// The device's activity in front.
	/// </summary>
	public static string currentActivity = "com.unity3d.player.UnityPlayerActivity";

	/// <summary>
	/// The activities put in immersive mode, in the order they were added.
	/// </summary>
	public static readonly List<string> activities = new List<string>();

	public static bool ContainsCurrentActivity() {
		return activities.Contains(currentActivity);
	}

	public static void AddCurrentActivity() {
		activities.Add(currentActivity);
	}
}
