/*
 * A modal with one action button: Show(bool) sets whether the button can be clicked, and pressing
 * it raises OnPressUsing, then hides.
 */
using System;
using Assets.AR_RPG.Scripts.UI.Window;
using UnityEngine;
using UnityEngine.UI;

public class LabyrinthWindowUnlockChest : ModalWindowBase {

	public Button usingButton;

	public Action OnPressUsing;

	public void OnPressButton()
	{
		if (OnPressUsing != null)
			OnPressUsing ();
		
		Hide ();
	}

	public void Show(bool interactable)
	{
		usingButton.interactable = interactable;
		Show ();
	}
}
