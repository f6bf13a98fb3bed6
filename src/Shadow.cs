/*
 * Pins the world rotation to 90 degrees about X every LateUpdate and tweens the scale to zero or
 * back over 0.3 seconds.
 */
using UnityEngine;

public class Shadow : MonoBehaviour 
{
    private Transform myTransform;
	private Vector3 constantOrientation = new Vector3(90,0,0);

    private Vector3 originalScale = Vector3.zero;

	void Start ()
    {
		myTransform = transform;
        // Until Start runs, originalScale is zero, so calling Appear earlier shrinks the object to
        // nothing.
        originalScale = myTransform.localScale;
	}

    public void Dissappear()
    {
        LeanTween.scale(this.gameObject, Vector3.zero, 0.3f);
    }

    public void Appear()
    {
        LeanTween.scale(this.gameObject, originalScale, 0.3f);
    }

    void LateUpdate()
    {
        myTransform.rotation = Quaternion.Euler(constantOrientation);
    }
}
