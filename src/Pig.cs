/*
 * Pig component that hands its animators and look object to the pig states, holds the paused flag
 * those states share, and turns the model toward a target and back with iTween.
 */
using UnityEngine;

public class Pig : PostmanAnimal
{
    [SerializeField]
    private Animator pigAnimator;
    [SerializeField]
    private Animator gameBoyAnimator;

    [SerializeField]
    private LookObject pigLookObject;

    [SerializeField]
    private GameObject model;

    [HideInInspector]
    public bool paused;

    public Animator PigAnimator { get { return pigAnimator; } }
    public Animator GameBoyAnimator { get { return gameBoyAnimator; } }
    public LookObject PigLookObject { get { return pigLookObject; } }

    protected override void Start()
    {
       base.Start();
    }

    public void RotateTo(Transform target)
    {
        // LookAt is applied only to read the target Euler angles; the old rotation is then
        // restored so iTween animates from the current pose over half a second.
        Quaternion originalRotation = model.transform.rotation;
        model.transform.LookAt(target);
        Vector3 toRotation = model.transform.eulerAngles;
        model.transform.rotation = originalRotation;
        iTween.RotateTo(model, toRotation, 0.5f);
    }

    public void RotateBack()
    {
        iTweenParams itweenParams = new iTweenParams();
        // A local rotation of zero returns the model to its rest pose relative to its parent.
        itweenParams.isLocal = true;
        itweenParams.rotation = Vector3.zero;
        itweenParams.time = 0.5f;
        iTween.RotateTo(model, itweenParams.ToHash());
    }
   
}
