using UnityEngine;

/// <summary>
/// Lookups over the loaded Unity objects.
/// </summary>
public static class UnityObjectHelper {
	/// <summary>
	/// The first active loaded object of type T, or null when there is none.
	/// </summary>
	public static T FindObjectByType<T>() where T : Object {
		return Object.FindObjectOfType<T>();
	}
}
