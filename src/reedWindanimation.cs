/*
 * Plays a reed's animation once the wind position comes within one unit of it on x. It only does
 * this while activated and when Take 001 is not already playing.
 */
using UnityEngine;

public class reedWindanimation : ActivableObject
{
    private Animation animation;

    protected override void Start()
    {
        base.Start();
        animation = GetComponent<Animation>();
    }

    private void Update()
    {
        if (activated)
        {
            if (animation != null && !animation.IsPlaying("Take 001"))
            {
                if (Mathf.Abs(Wind.xPosition - transform.position.x) < 1f)
                {
                    animation.Play();
                }
            }
        }
    }
}
