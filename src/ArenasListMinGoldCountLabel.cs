/*
 * Each time the label is enabled, it fills the localized minimum-arena-rate text with
 * arenaMinRate.
 */
using Assets.AR_RPG.Scripts.Localization;
using UnityEngine;
using UnityEngine.UI;

public class ArenasListMinGoldCountLabel : MonoBehaviour
{
    public Text lable;

    void OnEnable()
    {
        var text = Localization.GetCommon("min_rate_to_arrena");
        lable.text = string.Format(text, Assets.AR_RPG.Scripts.GlobalValues.arenaMinRate);
    }
}
