using UnityEngine;

/// <summary>
/// Copies of a vector with one component replaced.
/// </summary>
public static class Vector3Helper {
	/// <summary>
	/// Returns a copy of v whose y is y; v itself is unchanged.
	/// </summary>
	public static Vector3 ModifyY(Vector3 v, float y) {
		v.y = y;
		return v;
	}
}
