/*
 * Holds the cat's animators, look controllers, two escaping mice and model transform, which
 * CatAnimalState copies in Awake.
 */
using UnityEngine;

public class Cat : PostmanAnimal
{
	public Animator catModelAnimator;
	public Animator catPathAnimator;
	public LookObject headLookObject;
	public LookObject bodyLookObject;
	public EscapingMouse mouse1;
	public EscapingMouse mouse2;
	public Transform catModel;
}
