/*
 * If the down panel is at half size, shows flashButton and polls until the panel leaves half size,
 * then hides the button and exits. Otherwise it exits at once.
 */
using System.Collections;
using Assets.AR_RPG.Scripts.UI;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps.Mod
{
	public class TSFlashButtonOpenDownPanel : TutorialStepBase
	{
		public AnimationShowDownPanel animationShowDownPanel;
		public Transform              flashButton;

		public override void EnterStep(TutorialSteps learningSteps)
		{
			if (animationShowDownPanel.IsHalfSize)
			{
				flashButton.gameObject.SetActive(true);
				StartCoroutine(WaitOpenPanel());
			}
			else
			{
				ExitStep();
			}
		}


		private IEnumerator WaitOpenPanel()
		{
			while (true)
			{
				if (!animationShowDownPanel.IsHalfSize)
				{
					flashButton.gameObject.SetActive(false);
					ExitStep();
					yield break;
				}
				// Polls every 0.1 seconds.
				yield return new WaitForSeconds(0.1f);
			}
		}
	}
}
