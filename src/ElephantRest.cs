/*
 * Plays the elephant's rest between workouts, which is either drinking from a bottle or wiping its
 * face with a towel. The choice comes from restType, which the lifting and skipping states set
 * beforehand through DrinkChosen or WipeFaceChosen. The towel has its own animator and sequence;
 * Rest starts them alongside the model's, but it waits only on the model. Drinking ends with a
 * random choice between rope skipping and lifting, while wiping always walks to lifting. Awake
 * saves the original parents and poses of the bottle and towel, so InterruptState can snap them
 * back at once.
 */
using UnityEngine;
using System.Collections;

public class ElephantRest : ElephantAnimalState {
  const string
    transRestToSkippingAnim = "RestToSkipping",
    transRestToLiftAnim = "RestToLift";

  enum RestType {
    Drink,
    WipeFace
  };
  enum path {
    ToSkippingRope,
    ToLifting
  };

  /// <summary>
  /// This starts as Drink, the first enum member, until DrinkChosen or WipeFaceChosen changes it.
  /// </summary>
  RestType restType;

  public Transform bottle;
  public Transform bottlePoint;
  public Transform towelPoint;
  public Transform towel;

  Quaternion bottleOriginRotation;
  Vector3 bottleOriginPos;
  Transform bottleOriginParent;

  Quaternion towelOriginRotation;
  Vector3 towelOriginPos;
  Transform towelOriginParent;

  public Animator towelAnimator;
  AnimationSequence towelAnimationSequence;

  ElephantRopeSkipping skipping;
  ElephantLifting lifting;

  /// <summary>
  /// These start on the lifting path to match the nextState set in Awake; ChooseNextState toggles
  /// away from whichever value is stored here.
  /// </summary>
  string chosenAnim = transRestToLiftAnim;
  path chosenPath = path.ToLifting;

  protected override void Awake ()
  {
    base.Awake();

    skipping = GetComponent<ElephantRopeSkipping>();
    lifting = GetComponent<ElephantLifting>();
    nextState = lifting;

    InitializeAnimationSequence();
    EnterState = Rest;

    // The poses are saved only once, in Awake, so they are the scene's initial placement of the
    // bottle and towel.
    SetupItemsPositons();
  }

  void SetupItemsPositons ()
  {
    towelOriginParent = towel.parent;
    towelOriginPos = towel.localPosition;
    towelOriginRotation = towel.localRotation;

    bottleOriginParent = bottle.parent;
    bottleOriginPos = bottle.localPosition;
    bottleOriginRotation = bottle.localRotation;
  }

  void InitializeAnimationSequence ()
  {
    // This expects an AnimationSequence already on the towel animator's object; unlike the hippo
    // states, it does not add one when none is found.
    towelAnimationSequence = towelAnimator.GetComponent<AnimationSequence>();
    towelAnimationSequence.Initialize(towelAnimator);
  }

  override public void InterruptState()
  {
    pathAnimationSequence.Stop();
    pathAnimator.Play("EmptyState");
    modelAnimationSequence.Stop();
    modelAnimator.Play("Empty");

    // The towel runs in parallel with the model, so it is stopped and emptied as well.
    towelAnimationSequence.Stop();
    towelAnimator.Play("Empty");

    // ResetBottle sets the pose immediately, unlike the half-second tweens in DetachBottle.
    ResetBottle();
    DetachTowel();

    base.InterruptState();
  }

  IEnumerator Rest ()
  {
    // RestType has only two values, so exactly one branch runs.
    if (restType == RestType.Drink) 
    {
      canWave = false;

      modelAnimationSequence.AddOnceAnimation("pickUpDrink", "OnpickUpDrinkFinished", 0.2f);
      modelAnimationSequence.PlaySequence();
      while (modelAnimationSequence.isRunning) yield return null;

                modelAnimationSequence.AddLoopingAnimation("Drink", 0.2f, 3f);
                SoundManager.PlayWithInspectorVolume("elephantDrink", "ElephantInMapSounds", true);
                modelAnimationSequence.PlaySequence();
      while (modelAnimationSequence.isRunning) yield return null;

                // This stops the drinking sound that started with the loop, fading over 0.5.
                SoundManager.Stop("elephantDrink", "ElephantInMapSounds", 0.5f);

                modelAnimationSequence.AddOnceAnimation("putDownDrink", "OnputDownDrinkFinished", 0.2f);
                modelAnimationSequence.PlaySequence();
      while (modelAnimationSequence.isRunning) yield return null;

      canWave = true;

      modelAnimationSequence.AddLoopingAnimation("walk", 0.2f);
      modelAnimationSequence.PlaySequence();

      // The next path and nextState are chosen before the walk begins.
      string transitionAnim = ChooseNextState();

      pathAnimationSequence.AddOnceAnimation(transitionAnim, "On" + transitionAnim + "Finished", 0.2f);
      pathAnimationSequence.PlaySequence();
      while (pathAnimationSequence.isRunning) yield return null;

      modelAnimationSequence.Stop();
      
    } else if (restType == RestType.WipeFace) {

      canWave = false;

      // The towel and model get the same clip names and blend, but only the model sequence is
      // awaited, so the model sets the timing of each step.
      towelAnimationSequence.AddOnceAnimation("pickUpTowel", "OnpickUpTowelFinished", 0.2f);
      towelAnimationSequence.PlaySequence();
      modelAnimationSequence.AddOnceAnimation("pickUpTowel", "OnpickUpTowelFinished", 0.2f);
      modelAnimationSequence.PlaySequence();
      while (modelAnimationSequence.isRunning) yield return null;

      towelAnimationSequence.AddLoopingAnimation("useTowel", 0.2f, 3f);
      towelAnimationSequence.PlaySequence();
      modelAnimationSequence.AddLoopingAnimation("useTowel", 0.2f, 3f);
      modelAnimationSequence.PlaySequence();
      while (modelAnimationSequence.isRunning) yield return null;

      towelAnimationSequence.AddOnceAnimation("putDownTowel", "OnputDownTowelFinished", 0.2f);
      towelAnimationSequence.PlaySequence();
      modelAnimationSequence.AddOnceAnimation("putDownTowel", "OnputDownTowelFinished", 0.2f);
      modelAnimationSequence.PlaySequence();
      while (modelAnimationSequence.isRunning) yield return null;

      canWave = true;

      modelAnimationSequence.AddLoopingAnimation("walk");
      modelAnimationSequence.PlaySequence();

      pathAnimationSequence.AddOnceAnimation("WipeFaceToLift", "OnWipeFaceToLiftFinished", 0.2f);
      pathAnimationSequence.PlaySequence();
      while (pathAnimationSequence.isRunning) yield return null;

            modelAnimationSequence.Stop();

      // Wiping always leads to lifting, whatever ChooseNextState stored earlier; chosenPath and
      // chosenAnim are left unchanged.
      nextState = lifting;
    }

    StopLookingPanda();
    OnTransitionDone();
  }

  void OnTransitionDone ()
  {
    waitingForWaving = false;
    SendStateFinishEvent();
  }

  string ChooseNextState ()
  {
    // Random.Range(0, 3) returns 0, 1 or 2. Any nonzero roll (2 in 3 odds) toggles the path, and a
    // 0 returns the previous animation unchanged. Example: starting at ToLifting, a roll of 2
    // gives RestToSkipping with skipping, and a later roll of 0 returns RestToSkipping again.
    if (Random.Range(0, 3) != 0) {

      if (chosenPath == path.ToLifting) {
        chosenPath = path.ToSkippingRope;
        chosenAnim = transRestToSkippingAnim;
        nextState = skipping;
      } else {
        chosenPath = path.ToLifting;
        chosenAnim = transRestToLiftAnim;
        nextState = lifting;
      }
    } 
  
    return chosenAnim;
  }

  public void DrinkChosen ()
  { restType = RestType.Drink; }

  public void WipeFaceChosen ()
  { restType = RestType.WipeFace; }

  void AttachBottle ()
  {
    // The bottle snaps onto bottlePoint with a zero local pose.
    bottle.parent = bottlePoint;
    bottle.localPosition = Vector3.zero;
    bottle.localRotation = Quaternion.Euler(Vector3.zero);

  }

  void DetachBottle ()
  {
    bottle.parent = bottleOriginParent;
    // The parent changes at once, and then position and rotation tween from the current local
    // values back to the saved ones over 0.5 seconds.
    LeanTween.moveLocal(bottle.gameObject, bottleOriginPos, 0.5f);
    LeanTween.rotateLocal(bottle.gameObject, bottleOriginRotation.eulerAngles, 0.5f, new LeanTweenParams().ToHash());
  }

  void ResetBottle ()
  {
    bottle.parent = bottleOriginParent;
    bottle.localPosition = bottleOriginPos;
    bottle.localRotation = bottleOriginRotation;
  }

  void AttachTowel ()
  {
    // Setting parent keeps the world pose in Unity, so the towel stays where it is in the world
    // and only starts following towelPoint.
    towel.parent = towelPoint;
  }

  void DetachTowel ()
  {
    towel.parent = towelOriginParent;
    towel.localPosition = towelOriginPos;
    towel.localRotation = towelOriginRotation;
  }

  public override void PlayAnimations ()
  {
    base.PlayAnimations();
    // The towel animator speed follows the base pause and resume, so the towel does not keep
    // animating while the state is paused.
    towelAnimator.speed = 1;
  }

  public override void PauseAnimations ()
  {
    base.PauseAnimations();
    towelAnimator.speed = 0f;
  }
}
