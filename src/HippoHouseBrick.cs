/*
 * Moves a brick from its home, to a carrier, and onto its placement point. The first call to any
 * public method saves the brick's original parent and local pose. AttachTo only reparents the
 * brick, Place tweens it onto placementPoint, and Reset restores the saved parent, position,
 * rotation and scale at once.
 */
using UnityEngine;

public class HippoHouseBrick : MonoBehaviour
{

  #region Public Members
  public Transform placementPoint;
  #endregion


  #region Private Members
  Vector3 initialPosition;
  Quaternion initialRotation;
  Transform initialParent;
  Transform myTransform;
  Vector3 initialScale;

  bool initialized = false;
  #endregion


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

  public void AttachTo (Transform _parent)
  {
    Initialize();

    // Setting parent keeps the world pose, so the brick stays in place and then follows the new
    // parent.
    myTransform.parent = _parent;
  }

  public void Place ()
  {
    Initialize();
    myTransform.parent = placementPoint;
    // Position tweens to the placement point's origin over 0.2 seconds, while rotation is zeroed
    // at once.
    LeanTween.moveLocal(gameObject, Vector3.zero, .2f);
    myTransform.localRotation = Quaternion.identity;
  }

  public void Reset ()
  {
    Initialize();
    myTransform.parent = initialParent;
    myTransform.localPosition = initialPosition;
    myTransform.localRotation = initialRotation;
    myTransform.localScale = initialScale;
  }
}
