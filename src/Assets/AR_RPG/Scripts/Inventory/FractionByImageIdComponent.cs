/*
 * Maps fractions to sprite indexes set in the inspector; both lookups scan the array and use the
 * first entry that matches the fraction.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;
using System;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Inventory
{
    public class FractionByImageIdComponent: MonoBehaviour
    {
        [Serializable]
        public class FractionByImageId
        {
            public GameEnums.Fraction fraction;
            public int index;
        }

        public FractionByImageId[] fractionsByImageId;
        public int GetSpriteIndex(GameEnums.Fraction fraction)
        {
            foreach (var item in fractionsByImageId)
            {
                if (fraction == item.fraction)
                {
                    return item.index;
                }
            }
            // A missing fraction returns 0, which cannot be told apart from a fraction mapped to
            // index 0.
            return 0;
        }
        public string GetSpriteImage(GameEnums.Fraction fraction)
        {
            foreach (var item in fractionsByImageId)
            {
                if (fraction == item.fraction)
                {
                    // Example: a fraction mapped to 3 yields "<sprite=3>"; a missing fraction
                    // yields an empty string.
                    return "<sprite=" + item.index + ">";
                }
            }
            return string.Empty;
        }
    }
}
