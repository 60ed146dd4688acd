/*
 * Answers whether an item may be shown or bought, using its resource details. An item with no
 * details counts as allowed; only a set dontShow or dontBuy flag blocks it.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameInformation;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils
{
    class ThingsUtils
    {
        public static bool CheckIsShow(string thingId)
        {
            ThingDetails thing = GameResources.GetThingInfo(thingId);
            return (thing != null)?thing.dontShow == false:true;
        }

        public static bool CheckIsBuy(string thingId)
        {
            ThingDetails thing = GameResources.GetThingInfo(thingId);
            return (thing != null) ? thing.dontBuy == false : true;
        }
    }
}
