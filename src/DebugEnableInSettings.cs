/*
 * Binds a settings toggle to the debug flag: it shows GlobalValues.IsDebug at start, and each
 * change writes isForceEnableDebug.
 */
using Assets.AR_RPG.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class DebugEnableInSettings : MonoBehaviour
{
    public Toggle toggle;

    void Start()
    {
        toggle.isOn = GlobalValues.IsDebug;
    }

    public void InToggle(bool isEnable)
    {
        toggle.isOn = isEnable;
        GlobalValues.isForceEnableDebug = isEnable;
    }
}
