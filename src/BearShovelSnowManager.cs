/*
 * Snow starts at zero scale. SetupSnow shows it at full size at once, and ResizeSnowToZero tweens
 * it down over scaleTime seconds.
 */
using UnityEngine;

public class BearShovelSnowManager : MonoBehaviour 
{
    public float scaleTime;

    Transform myTransform;
	void Start () 
    {
        myTransform = transform;
        myTransform.localScale = Vector3.zero;
	}
	
    public void ResizeSnowToZero()
    {
        LeanTween.scale(gameObject, Vector3.zero, scaleTime);
    }

    public void SetupSnow()
    {
        myTransform.localScale = Vector3.one;
    }
}
