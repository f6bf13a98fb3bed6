/*
 * Base for components that the distance manager turns on and off; each registers in Start,
 * unregisters in OnDestroy, and shows its activatingDistance as a red gizmo sphere when selected.
 */
using UnityEngine;

public class ActivableObject : MonoBehaviour {

    public float activatingDistance = 30;

    public bool activated { get; private set; }

    protected virtual void Start()
    {
        ActivableObjectManager.RegisterActivableObject(this);
        activated = true;
        // Every object starts off; the manager's next pass turns it on if it is in range.
        DeactivateObject();
    }

    public virtual void ActivateObject()
    {
        activated = true;
    }

    public virtual void DeactivateObject()
    {
        activated = false;
    }

    void OnDestroy()
    {
        ActivableObjectManager.UnregisterActivableObject(this);
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(1, 0, 0, 0.2f);
        Gizmos.DrawSphere(transform.position, activatingDistance);
    }
}
