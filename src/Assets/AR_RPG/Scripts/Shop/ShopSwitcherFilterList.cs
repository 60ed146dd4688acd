/*
 * Filter toggle switcher over ShopItemType values, with all its behaviour inherited from
 * ToggleSwitcherBase.
 */
using Assets.AR_RPG.Scripts.UI.ScrollItems;

namespace Assets.AR_RPG.Scripts.Shop
{
    public class ShopSwitcherFilterList : ToggleSwitcherBase<ShopItemType>
    {
    }
}
