/*
 * Pairs an item's id name with its ThingTypes type.
 */
using Assets.AR_RPG.Scripts.GameInformation;

namespace Assets.AR_RPG.Scripts.DataFromApi
{
    public class ThingInfo
    {
        public string idName;
        public ThingTypes.Type itemType;
    }
}
