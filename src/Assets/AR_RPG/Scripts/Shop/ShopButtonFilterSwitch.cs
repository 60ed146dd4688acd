using Assets.AR_RPG.Scripts.UI;
using Assets.AR_RPG.Scripts.UI.CustomImages;
using Assets.AR_RPG.Scripts.UI.Patchs;
using Assets.AR_RPG.Scripts.UI.Windows;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Shop
{
    /// <summary>
    /// Toggle button group that picks a ShopItemType filter in the shop.
    /// </summary>
    public class ShopButtonFilterSwitch : ButtonToggleSwitchBase<ShopItemType>
    {
       
    }
}
