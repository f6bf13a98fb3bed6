using System.Collections;
using UnityEngine;

/// <summary>
/// Typed options for an iTween call; ToHash turns them into the Hashtable iTween takes.
/// </summary>
public class iTweenParams {
	public bool isLocal;
	public Vector3 rotation;
	public float time;

	public Hashtable ToHash() {
		Hashtable hash = new Hashtable();
		hash["islocal"] = isLocal;
		hash["rotation"] = rotation;
		hash["time"] = time;
		return hash;
	}
}
