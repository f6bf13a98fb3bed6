/*
 * Moves a shovel between the hippo and its home, with tweened or instant returns. The first public
 * call saves the shovel's parent and local pose. AttachTo reparents the shovel and tweens it to
 * the new parent's origin. Detach tweens position, rotation and scale back over half a second, and
 * Reset restores them at once. ReleaseSand plays the sand particle.
 */
using UnityEngine;
using System.Collections;

public class HippoShovel : MonoBehaviour
{

  #region Public Members
  public GameObject sandPrefab;
  public Transform sandAttachPoint;
  public ParticleSystem sandParticle;
  #endregion


  #region Private Members
  Vector3 initialPosition;
  Quaternion initialRotation;
  Transform initialParent;
  Transform myTransform;
  Vector3 initialScale;
  GameObject newSand;

  bool initialized = false;
  #endregion


  public void AttachTo (Transform newParent)
  {
    Initialize(); 

    myTransform.parent = newParent;
    // The parent changes immediately and only the position is tweened over 0.5 seconds; rotation
    // and scale keep their current local values.
    LeanTween.moveLocal(gameObject, Vector3.zero, .5f);
  }

  void Initialize ()
  {

    if (!initialized) {

      myTransform = transform;
      initialPosition = myTransform.localPosition;
      initialParent = myTransform.parent;
      initialRotation = myTransform.localRotation;
      initialScale = myTransform.localScale;

      initialized = true; 
    }
  }

  public void Detach ()
  {
    Initialize(); 

    myTransform.parent = initialParent;
    // Position, rotation and scale tween over the same 0.5 seconds, so they all reach the saved
    // pose together.
    LeanTween.moveLocal(gameObject, initialPosition, .5f);
    LeanTween.rotateLocal(gameObject, initialRotation.eulerAngles, .5f, new Hashtable());
    LeanTween.scale(gameObject, initialScale, .5f);
  }

  public void Reset ()
  {
    Initialize();
    // This is the instant form of Detach, with no tweens.
    myTransform.parent = initialParent;
    myTransform.localPosition = initialPosition;
    myTransform.localRotation = initialRotation;
    myTransform.localScale = initialScale;
  }

  public void TakeSand ()
  {
  }

  public void ReleaseSand ()
  {
    sandParticle.Play();
  }
}
