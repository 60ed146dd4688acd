using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Assets.AR_RPG.Scripts.UI;

namespace Assets.AR_RPG.Scripts.Trade
{
    /// <summary>
    /// Toggle switch over MarketFilter values; it adds no members to ButtonToggleSwitchBase.
    /// </summary>
    public class ButtonFilterSwitchMarket : ButtonToggleSwitchBase<MarketFilter>
    {
    }
}
