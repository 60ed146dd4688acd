/*
 * Plays the click sound when the Button on this object is clicked and this component is enabled.
 * It subscribes in Awake and unsubscribes in OnDestroy. In Start it destroys any other ButtonSound
 * on the object, so duplicates give a single click.
 */
using Assets.AR_RPG.Scripts.Sfx;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ButtonSound : MonoBehaviour
{
    private Button button;

    void Awake()
    {
        button = GetComponent<Button>();
        if (button)
        {
            button.onClick.AddListener(OnPressButton);
        }
    }

    void Start()
    {
        this.RemoveOther();
    }

    void OnPressButton()
    {
        if (enabled) {
            Sound.PlayButtonClick();
        }
    }

    void OnDestroy()
    {
        if (button != null)
        {
            button.onClick.RemoveListener(OnPressButton);
        }
    }

    private void RemoveOther()
    {
        ButtonSound[] buttonsSounds = GetComponents<ButtonSound>().ToArray();
        foreach (var item in buttonsSounds)
        {
            if (item != this)
            {
                Destroy(item);
            }
        }
    }
}
