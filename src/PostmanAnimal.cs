/*
 * Base component for the map animals. It holds the animal type, the gift position and the mail
 * interaction object. Awake caches the required AnimalStateMachine, so an Awake override that
 * skips the base call leaves animalStateMachine null.
 */
using UnityEngine;

[RequireComponent(typeof(AnimalStateMachine))]
public class PostmanAnimal : MonoBehaviour
{
    
    public AnimalStateMachine animalStateMachine{ get; private set;}

    [SerializeField]
    private AnimalMailInteraction animalMailInteraction;

    public AnimalType animalType;

    public Transform giftPosition;

    

    protected virtual void Awake()
    {
        animalStateMachine = GetComponent<AnimalStateMachine>();
    }
    protected virtual void Start()
    {
     
    }

    void Update()
    {
        
    }

    public Transform GetMailInteractionTransform()
    {
        return animalMailInteraction.transform;
    }
}
