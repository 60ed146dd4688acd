using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.SavePrefs;
using Assets.AR_RPG.Scripts.Tutorial;
using UnityEngine;

/// <summary>
/// Tutorial index set in the inspector; OnStartTutorial starts the tutorial at that main step.
/// </summary>
public class DebugStartTuttorial : MonoBehaviour
{
    public int indexTutorial;

    /// <summary>
    /// Saves the index as the tutorial's step and enables the scene's TutorialStartStep again,
    /// which plays the saved step from its first sub step.
    /// </summary>
    public void OnStartTutorial()
    {
        SavedSettings.tutorialStepNumber = indexTutorial;
        SavedSettings.Save(false);
        TutorialStartStep.currentSubStep = 0;
        GlobalValues.isTutorialActive = true;

        var startStep = FindObjectOfType<TutorialStartStep>();
        if (startStep != null)
        {
            startStep.enabled = false;
            startStep.enabled = true;
        }
    }
}
