using System;

namespace Assets.AR_RPG.Scripts.Shop
{
    /// <summary>
    /// Kind of a shop offer and the shop's filter tab. Each kind is its own bit, so ShopScroller
    /// matches a filter with &amp;; Other is tested with == and stands for the gold, resource, set
    /// and ad group.
    /// </summary>
    [Flags]
    public enum ShopItemType
    {
        Set = 1 << 0,
        Gold = 1 << 1,
        Ads = 1 << 2,
        Artifact = 1 << 3,
        Resource = 1 << 4,
        Weapon = 1 << 5,
        Other = 1 << 6
    }
}
