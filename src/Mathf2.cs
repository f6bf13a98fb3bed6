using UnityEngine;

/// <summary>
/// Random helpers beyond Mathf.
/// </summary>
public static class Mathf2 {
	/// <summary>
	/// A random int from min to max, both included: BetterRandomInt(0, 1) gives 0 or 1.
	/// </summary>
	public static int BetterRandomInt(int min, int max) {
		return Random.Range(min, max + 1);
	}
}
