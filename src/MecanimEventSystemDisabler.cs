/*
 * Gathers the MecanimEventEmitterWithData components under this transform in Start, then enables
 * or disables them all together, in edit mode as well.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class MecanimEventSystemDisabler : MonoBehaviour 
{
    List<MecanimEventEmitterWithData> componentsToDisable = new List<MecanimEventEmitterWithData>();

	public void	Start ()
    {
        // The list is filled only once, so emitters added later are never toggled, and calls made
        // before Start find an empty list.
        componentsToDisable = new List<MecanimEventEmitterWithData>(this.transform.GetComponentsInChildren<MecanimEventEmitterWithData>());
	}

    public void TurnOffComponents()
    {
        for (int i = 0; i < componentsToDisable.Count; i++)
        {
            componentsToDisable[i].enabled = false;
        }
    }

    public void TurnOnComponents()
    {
        for (int i = 0; i < componentsToDisable.Count; i++)
        {
            componentsToDisable[i].enabled = true;
        }
    }
}
