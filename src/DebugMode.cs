/*
 * Appends each given text to an on-screen log, after a newline.
 */
using Assets.NetworkApi.Scripts;
using Assets.AR_RPG.Scripts.UserData;
using UnityEngine;
using UnityEngine.UI;

public class DebugMode : MonoBehaviour
{
    public Text log;

    public void DebugLog(string text)
    {
        log.text = log.text + "\n" + text;
    }
}
