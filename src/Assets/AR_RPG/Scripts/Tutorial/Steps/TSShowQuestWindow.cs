/*
 * Asks QuestsController to show the quests window and ends the step; any exception from that call
 * is swallowed, so the step ends regardless.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps
{
    using System;
    using Assets.AR_RPG.Scripts.Quests;
    using Assets.AR_RPG.Scripts.Utils;
    using UnityEngine;

    public class TSShowQuestWindow : TutorialStepBase
    {
        public override void EnterStep(TutorialSteps learningSteps)
        {
            try
            {
                AccessController<QuestsController>.instance.ShowQuestsWindow();
            }
            catch (Exception)
            {
            }
            ExitStep();
        }
    }
}
