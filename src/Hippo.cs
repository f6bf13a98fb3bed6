using UnityEngine;

/// <summary>
/// Holds the animators and look targets that every HippoAnimalState reads in Awake.
/// </summary>
public class Hippo : PostmanAnimal {

  public Animator hippoModelAnimator;
  public Animator hippoPathAnimator;
  public LookObject headLookObject, bodyLookObject;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
