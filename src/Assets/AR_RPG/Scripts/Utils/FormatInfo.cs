/*
 * Builds localized text for item usage: strength lines from counts, and a one-line note chosen
 * from flags in ThingDetails.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Utils.FrozenUtils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class FormatInfo
    {
        public static string UsingThingString(int countUse)
        {
            return Localization.Localization.GetCommon("strength") + ": " + countUse.ToString();
        }

        public static string UsingThingStringWithSeparator(int currentCount, int countUse)
        {
            // For currentCount 3 and countUse 10 this yields the localized "strength" label
            // followed by ": 3/10".
            return Localization.Localization.GetCommon("strength") + ": " + currentCount.ToString() + "/" + countUse.ToString();
        }

        public static void UsingThingInfo(Text text, ThingDetails thingDetails)
        {
            // destroyOnDeath is checked first and wins if both flags are set; when neither is set
            // the text is left unchanged.
            if(thingDetails.destroyOnDeath == true)
            {
                text.text = Localization.Localization.GetCommon("sprend_if_killed");
                return;
            }
            if(thingDetails.groupCreation == true)
            {
                text.text = Localization.Localization.GetCommon("sprend_if_group");
                return;
            }
        }
    }
}
