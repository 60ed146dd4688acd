/*
 * Shows a key-count text and plays a 0.5 s flash only when the new text differs from the current
 * one.
 */
using Assets.AR_RPG.Scripts.Utils.AnimationToTime;
using UnityEngine;
using UnityEngine.UI;

public class LabyrinthImageKey : MonoBehaviour {

	[SerializeField]
	private Text label;

	[SerializeField]
	private AnimationToTime flashText;

	public void UpdateText(string text){
		if (text != label.text && flashText != null)
			StartCoroutine (flashText.PlayToTime (0.5f, null, false));
		
		label.text = text;
	}
}
