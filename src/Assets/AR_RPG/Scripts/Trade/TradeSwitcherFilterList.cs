using Assets.AR_RPG.Scripts.UI.ScrollItems;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Trade
{
    //================================================================================
    public class TradeSwitcherFilterList : ToggleSwitcherBase<MarketFilter>
    {
        //================================================================================
    }
    //================================================================================
}
