using UnityEngine;

/// <summary>
/// Activable scenery that the river can notify.
/// </summary>
public class IEnvironmentInteractable : ActivableObject
{
    /// <summary>
    /// This is called when the object is entered by the river.
    /// </summary>
    public virtual void OnEnteredRiver(River river) { }
}
