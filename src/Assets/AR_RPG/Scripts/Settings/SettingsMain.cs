/*
 * Settings screen controller. It asks for confirmation before clearing the saved learning steps,
 * and it forwards the music and sound toggles to the shared GameSoundMusic singleton. On Awake it
 * sets both toggles from the persisted flags, so the UI matches the saved state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Utils;

namespace Assets.AR_RPG.Scripts.Settings
{
  public class SettingsMain : MonoBehaviour
  {
    
    public Assets.AR_RPG.Scripts.Map3d.Windows.ModalQuestionWindow modalQuestionWindow;

    [Multiline(3)]
    public string resetLearn;

    public Toggle musicToggle;
    public Toggle soundToggle;

    /// <summary>
    /// The modal window is shared, so its handlers are reassigned on each call. The center button
    /// clears the passed learning steps and saves; close only hides the window.
    /// </summary>
    public void OnResetLearn() {
      modalQuestionWindow.Show(resetLearn, false);
      modalQuestionWindow.OnPressCenter = ()=>{
        UnityAnalytics.SendStringEvent(GlobalEventName.eResetLearn);
        SavePrefs.SavedSettings.stringPassedLearningSteps = string.Empty;
        SavePrefs.SavedSettings.Save();
        modalQuestionWindow.Hide();
      };

      modalQuestionWindow.OnPressClose = ()=>{
        modalQuestionWindow.Hide();
      };
    }


    public void ToggleSound(bool isOn)
    {
      UnityAnalytics.SendDictionaryEvent("switch_toggle_sound", new Dictionary<string, object>(){{"isOn", isOn}});
      Sfx.GameSoundMusic.instance.isEnableSound = isOn;
    }

    public void ToggleMusic (bool isOn)
    {
      UnityAnalytics.SendDictionaryEvent("switch_toggle_music", new Dictionary<string, object>(){{"isOn", isOn}});
      Sfx.GameSoundMusic.instance.isEnableMusic = isOn;
    }

    void Awake () {
      musicToggle.isOn = Sfx.GameSoundMusic.instance.isEnableMusic;
      soundToggle.isOn = Sfx.GameSoundMusic.instance.isEnableSound;
    }
  }
}
