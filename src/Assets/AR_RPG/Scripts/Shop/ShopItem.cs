/*
 * Plain data record for one shop entry; ToString joins the type and id with " + ", for example
 * "Gold + abc".
 */
using System;

namespace Assets.AR_RPG.Scripts.Shop
{
    public class ShopItem
    {
        public ShopItemType shopItemType;
        public string itemId;
        public string urlIcon;
        /// <summary>
        /// Nullable, so a missing price stays distinct from zero.
        /// </summary>
        public int? cost;
        public int count;
        public int sortLevel;
        public string realMoney;
        public bool isActive = true;
        public TimeSpan? duration;
        public override string ToString()
        {
            return shopItemType + " + " + itemId;
        }
    }
}
