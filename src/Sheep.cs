/*
 * Sheep component exposing the model and path animators that SheepAnimalState reads.
 */
using UnityEngine;

public class Sheep : PostmanAnimal
{

    public Animator modelAnimator;
    public Animator pathAnimator;
}
