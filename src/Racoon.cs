/*
 * Raccoon component exposing its model and path animators and its head and body look objects to
 * the raccoon states.
 */
using UnityEngine;

public class Racoon : PostmanAnimal
{
    public Animator racoonModelAnimator;
    public Animator racoonPathAnimator;

    public LookObject headLookObject;
    public LookObject bodyLookObject;

    bool hasWaved = false;

	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
}
