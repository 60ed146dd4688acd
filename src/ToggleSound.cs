/*
 * Plays the button click sound when the Toggle on this object is switched on.
 */
using Assets.AR_RPG.Scripts.Sfx;
using UnityEngine;
using UnityEngine.UI;

public class ToggleSound : MonoBehaviour
{
    void Awake()
    {
        Toggle toggle = GetComponent<Toggle>();

        // Without a Toggle component no listener is added.
        if (toggle)
        {
            toggle.onValueChanged.AddListener((bool on) =>
            {
                // Switching the toggle off makes no sound.
                if (on)
                {
                    Sound.PlayButtonClick();
                }
            });
        }
    }
}
