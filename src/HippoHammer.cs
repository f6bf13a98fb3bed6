/*
 * Moves a hammer between a holder and its home. The first AttachTo or Detach call saves the
 * original parent and local position, rotation and scale. AttachTo snaps the hammer to the new
 * parent's origin, and Detach restores all four saved values.
 */
using UnityEngine;

public class HippoHammer : MonoBehaviour {


  #region Private Members
  Vector3 initialPosition;
  Quaternion initialRotation;
  Transform initialParent;
  Transform myTransform;
  Vector3 initialScale;

  bool initialized = false;
  #endregion


  void Initialize()
  {
    // Saving is lazy, so the pose recorded is the one at the first AttachTo or Detach call, not at
    // Awake.
    if (!initialized) {

      myTransform = transform;
      initialPosition = myTransform.localPosition;
      initialParent = myTransform.parent;
      initialRotation = myTransform.localRotation;
      initialScale = myTransform.localScale;

      initialized = true; 
    }
  }

  public void AttachTo (Transform newParent)
  {
    Initialize(); 
    myTransform.parent = newParent;
    myTransform.localPosition = Vector3.zero;
    myTransform.localRotation = Quaternion.identity;
  }

  public void Detach ()
  {
    Initialize();
    myTransform.parent = initialParent;
    myTransform.localPosition = initialPosition;
    myTransform.localRotation = initialRotation;
    myTransform.localScale = initialScale;
  }
}
