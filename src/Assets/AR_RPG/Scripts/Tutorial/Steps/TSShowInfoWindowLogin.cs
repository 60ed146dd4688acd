/*
 * Shows the info window using its localized message as a format string, with {0} filled from the
 * current character's name stat.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps
{
    using Assets.AR_RPG.Scripts;
    using Assets.AR_RPG.Scripts.DataFromApi;

    public class TSShowInfoWindowLogin : TSShowInfoWindow
    {
        string testFormat;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            var currChar = GlobalGameInfo.currentPlayerCharacterInfo;
            if (currChar != null)
            {
                // Built before base.EnterStep because that call runs the overridden
                // ShowInfoWindow, which reads testFormat. With no character, the field keeps its
                // earlier value.
                testFormat = string.Format((string)textMessageWindowL, currChar.stats.GetString("name"));
            }
            base.EnterStep(learningSteps);
        }

        protected override void ShowInfoWindow()
        {
            learningSteps.learningGameInterface.ShowInfoWindow(testFormat,
                textButtonL,
                anchorPosition,
                mentorPosition,
                OnPressButtonWindow);
            learningSteps.learningGameInterface.SetBackground(this.typeBackground);
        }
    }
}
