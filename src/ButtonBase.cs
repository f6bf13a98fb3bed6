using UnityEngine;

/// <summary>
/// Base of the UI buttons; InGameUI finds a button by its buttonType.
/// </summary>
public class ButtonBase : MonoBehaviour {
	public UIButtonType buttonType;
}
