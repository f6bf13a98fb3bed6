/*
 * On Awake, registers the current activity with ImmersiveMode unless it is already registered.
 */
#pragma warning disable 1591

using UnityEngine;

public class MailmanImmersiveMode : MonoBehaviour
{
    void Awake()
    {
		InitializeImmersiveMode();
    }

	void InitializeImmersiveMode()
	{
		if (!ImmersiveMode.ContainsCurrentActivity())
		{
			ImmersiveMode.AddCurrentActivity ();
		}
	}
}
