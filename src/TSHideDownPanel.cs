/*
 * Presses the down panel's switch button only when the panel is not at half size, then exits at
 * once in both cases.
 */
using Assets.AR_RPG.Scripts.Tutorial;
using Assets.AR_RPG.Scripts.Tutorial.Steps;
using Assets.AR_RPG.Scripts.UI;

public class TSHideDownPanel : TutorialStepBase
{
	public AnimationShowDownPanel animationShowDownPanel;
	public override void EnterStep(TutorialSteps learningSteps)
	{
		if (!animationShowDownPanel.IsHalfSize)
		{
			animationShowDownPanel.OnPressButtonSwitchGUI();
		}
		ExitStep();
	}
}
