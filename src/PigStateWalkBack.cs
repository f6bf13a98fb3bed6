/*
 * Final pig state. The pig walks the back path, turns linearly to the seat's rotation over half a
 * second, plays the sit clip and finishes when OnSitDown runs. Each step starts the next through a
 * LeanTween onComplete name, so cancelling the tweens in InterruptState stops the chain.
 */
using UnityEngine;
using System.Collections;

public class PigStateWalkBack : PigAnimalState
{

    [SerializeField]
    Transform sitPosition;

    [SerializeField]
    LeanTweenPath backPath;

    [SerializeField]
    float backTime;
    protected override void Awake()
    {
        base.Awake();
        EnterState = WalkBack;
    }

    IEnumerator WalkBack()
    {
        start = true;
        yield return null;
        walking = true;
        pigAnimator.CrossFade("Walk", 0.1f);
        LeanTweenParams p = new LeanTweenParams();
        p.onComplete = "OnWalkBackFinish";
        p.easeType = LeanTweenType.linear;
        p.orientToPath = true;
        LeanTween.move(gameObject, backPath.vec3, backTime, p.ToHash());
    }

    void OnWalkBackFinish()
    {
        TurnBack();
    }

    void TurnBack()
    {

        // walking is cleared before the turn, so waves are ignored from here on.
        walking = false;
        LeanTweenParams p = new LeanTweenParams();
        p.onComplete = "OnTurnBackFinish";
        p.easeType = LeanTweenType.linear;
        LeanTween.rotate(gameObject, sitPosition.eulerAngles, 0.5f, p.ToHash());
    }

    void OnTurnBackFinish()
    {
         pigAnimator.CrossFade("ToSit", 0.1f);
    }

    void OnSitDown()
    {
        start = false;
        SendStateFinishEvent();
    }
    public override void InterruptState()
    {
        StopAllCoroutines();
        LeanTween.cancel(gameObject);
        Reset();
        base.InterruptState();
    }
}
