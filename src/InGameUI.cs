/*
 * Keeps a list of registered buttons, forwards each button's touch to one OnButtonTouched event,
 * and shows, hides, activates or back-button-links buttons found by their type. Awake creates the
 * list, so RegisterButton called before Awake throws. HideUI and ShowUI only toggle the UI camera.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Base class for all the game UIs.
/// </summary>
public class InGameUI : MonoBehaviour
{
	protected List<ButtonBasePostman> buttonList;

	public Camera uiCamera;
	public delegate void OnInGameUI( ButtonBase button );
	public event OnInGameUI OnButtonTouched;

	private BackButtonListener backButtonListener;
	
	protected virtual void Awake()
	{
		buttonList = new List<ButtonBasePostman>();
		// Null when the object has no BackButtonListener; the back-button methods then do nothing.
		backButtonListener = GetComponent<BackButtonListener>();
	}

	public void RegisterButton(ButtonBasePostman button)
	{
		// A button registered twice is subscribed twice and listed twice, so one touch raises
		// OnButtonTouched twice.
		button.OnButtonTouched += ButtonTrigger;
		buttonList.Add(button);
	}

	public void HideEveryButton(bool deactivateButton=true)
	{
		foreach(var b in buttonList)
		{
			b.HideButton(0.6f, deactivateButton);
		}
	}

	public void ShowButton(UIButtonType buttonType)
	{
		ButtonBasePostman button = LookForButton(buttonType);
		if (button != null)
			button.ShowButton(0.6f);
	}

	public void HideButton(UIButtonType buttonType, bool deactivateButton=true)
	{
		ButtonBasePostman button = LookForButton(buttonType);
		if (button != null)
		{
			button.HideButton(0.6f, deactivateButton);

			// Unlisten the button when it is hidden
			UnlistenBackButton(buttonType);
		}
	}

	public void ActivateButton(UIButtonType buttonType)
	{
		ButtonBasePostman button = LookForButton(buttonType);
		if (button != null)
			button.ActivateButton();
	}

	public void DeactivateButton(UIButtonType buttonType)
	{
		ButtonBasePostman button = LookForButton(buttonType);
		if (button != null)
			button.DeactivateButton();
	}

	// Companions to BackButtonListener
	public void ListenToBackButton(UIButtonType buttonType)
	{
		if (backButtonListener != null)
		{
			ButtonBasePostman b = LookForButton(buttonType);
			if (b != null) b.ListenToBackButton(backButtonListener);
		}
	}
	
	public void UnlistenBackButton(UIButtonType buttonType)
	{
		if (backButtonListener != null)
		{
			ButtonBasePostman b = LookForButton(buttonType);
			if (b != null) b.UnlistenBackButton(backButtonListener);
		}
	}
	
	protected ButtonBasePostman LookForButton(UIButtonType aButtonType)
	{
		// Returns the first registered button with that type, or null if none, which every caller
		// checks before use.
		return buttonList.Find( o => o.buttonType == aButtonType );
	}

	public void ButtonTrigger( ButtonBase button )
	{
		// Invoking a click on the button
		if (OnButtonTouched != null)
		{
			OnButtonTouched(button);
		}
	}

	public void HideUI()
	{
		// Only the camera is switched off; each button keeps its shown and active state.
		uiCamera.enabled = false;
	}
	
	public void ShowUI()
	{
		uiCamera.enabled = true;
	}
}
