/*
 * Shows a random localized loading tip. Awake blanks an assigned text so nothing stale shows;
 * Start falls back to this object's Text component and fills in the tip.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameInformation;
using static Assets.AR_RPG.Scripts.GameInformation.ThingTypes;
using Assets.AR_RPG.Scripts.Localization;
using UnityEngine;
using UnityEngine.UI;

public class TipText : MonoBehaviour
{
    public Text textTip1;

    void Awake()
    {
        if (textTip1 != null)
        {
            textTip1.text = string.Empty;
        }
    }

    void Start()
    {
        if (textTip1 == null)
        {
            textTip1 = GetComponent<Text>();
        }

        textTip1.text = TipsOnLoadingLocalized.GetRandomLocalized();
    }
}
