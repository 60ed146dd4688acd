/*
 * Deactivates its own GameObject whenever it is enabled while GlobalValues.IsDebug is false, so
 * debug-only UI stays hidden in non-debug runs.
 */
using Assets.AR_RPG.Scripts;
using UnityEngine;

public class HideIsNoDebug : MonoBehaviour
{

    void OnEnable()
    {
        if (!GlobalValues.IsDebug)
        {
            gameObject.SetActive(false);
        }
    }
}
