/*
 * Plays a washing line's animation while activated and resets it to an empty state when
 * deactivated.
 */
using UnityEngine;

public class WashingsLineManager : ActivableObject
{
    Animator myAnimator;

    private void Start()
    {
        myAnimator = GetComponent<Animator>();

        base.Start();
    }

    public override void ActivateObject()
    {
        base.ActivateObject();

        myAnimator.enabled = true;
        StartPlayingAnimation();
    }

    public override void DeactivateObject()
    {
        base.DeactivateObject();

        StopPlayingAnimation();
        // Update(0) applies the switch to EmptyState at once, so the reset pose is shown before
        // the animator is disabled.
        myAnimator.Update(0f);

        myAnimator.enabled = false;
    }

    public void StartPlayingAnimation()
    {
        myAnimator.Play("Animation");
    }

    public void StopPlayingAnimation()
    {
        myAnimator.Play("EmptyState");
    }
}
