/*
 * Shows the counter as a plain number and reports it through OnUpdateCount, which may have no
 * listener.
 */
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Sfx;
using Assets.AR_RPG.Scripts.Trade;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.ArenasList
{
    public class ButtonsIncDecMoney : ButtonsIncDec
    {
        protected override void UpdateInfo()
        {
            countText.text = currentCounter.ToString();
            OnUpdateCount?.Invoke(currentCounter);
        }
    }
}
