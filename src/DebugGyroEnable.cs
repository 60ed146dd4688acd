/*
 * Mirrors the saved gyroscope flag into a UI toggle on Start; when the toggle calls InToggle, the
 * new value is written back into SavedSettings and persisted through
 * SaveInPlayerPref<SavedSettings>.Save.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.AR_RPG.Scripts.SavePrefs;

public class DebugGyroEnable : MonoBehaviour
{

    public Toggle toggle;

    // Use this for initialization
    void Start()
    {
        toggle.isOn = SavedSettings.isEnableGyroscope;
    }

    public void InToggle(bool isEnable)
    {
        toggle.isOn = isEnable;
        SavedSettings.isEnableGyroscope = isEnable;
        SaveInPlayerPref<SavedSettings>.Save();
    }
}
