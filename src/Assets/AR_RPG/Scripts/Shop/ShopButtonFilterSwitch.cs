/*
 * Specializes ButtonToggleSwitchBase for ShopItemType values and adds no members of its own.
 */
using Assets.AR_RPG.Scripts.UI;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Shop
{
    public class ShopButtonFilterSwitch : ButtonToggleSwitchBase<ShopItemType>
    {
       
    }
}
