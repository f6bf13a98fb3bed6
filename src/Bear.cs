/*
 * Bear animal that exposes its model animator and its path animator.
 */
using UnityEngine;
public class Bear : PostmanAnimal 
{
    public Animator modelAnimator;
    public Animator pathAnimator;
}
