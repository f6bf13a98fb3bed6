/*
 * Each test gets an empty engine: the constructor resets EngineLoop and collects Unity log
 * messages into logs, and Dispose unsubscribes and resets again, so tests must run one at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: the engine is one static host, so each test starts from an empty world.
/// </summary>
public abstract class EngineTest : IDisposable {
	protected readonly List<string> logs = new List<string>();

	protected EngineTest() {
		EngineLoop.Reset();
		Application.logMessageReceived += OnLog;
	}

	public void Dispose() {
		Application.logMessageReceived -= OnLog;
		EngineLoop.Reset();
	}

	void OnLog(string condition, string stackTrace, LogType type) {
		logs.Add(type + ": " + condition);
	}

	protected static T Make<T>(string name, Transform parent = null) where T : Component {
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		// A new object already carries some components, such as its Transform, so that one is
		// returned rather than added twice.
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) {
		// Tolerance bounds the Euclidean distance: (0.006, 0.006, 0) against zero is about 0.0085
		// and passes.
		Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + " but was " + actual);
	}
}
