/*
 * Bear state with empty Start and Update, adding nothing to AnimalState.
 */
using UnityEngine;

public class BearStateGoingChopping : AnimalState 
{

	void Start () 
    {
	
	}
	
	void Update () 
    {
	
	}
}
