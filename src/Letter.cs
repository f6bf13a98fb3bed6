/*
 * Letter deliverable that keeps its game object across scene loads from Start.
 */
using UnityEngine;

public class Letter : IDeliverable
{
    void Start () {
        DontDestroyOnLoad( gameObject );
	}
	
	void Update () {
		
	}
}
