/*
 * Enables flashImage when the action is entered and disables it on exit.
 */
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps
{
	public class FlashImageAction : TSShowWindowActive.StapAction
	{
		public Image flashImage;

		public override void EnterStep()
		{
			flashImage.enabled = true;
		}

		public override void ExitStep()
		{
			flashImage.enabled = false;
		}
	}
}
