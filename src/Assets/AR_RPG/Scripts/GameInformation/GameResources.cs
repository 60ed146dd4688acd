/*
 * Static store for the parsed server data: each member is filled by its parser in
 * GameInformationDownloader and replaced as a whole when that parse completes. Members stay null
 * until their file has been parsed. The getters look up one entry through the GetValueOrReturnNull
 * extension.
 */
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.UserData;
using Assets.AR_RPG.Scripts.Utils.Extensions;

namespace Assets.AR_RPG.Scripts.GameInformation
{
    public class GameResources
    {
        public static Dictionary<string, ThingDetails> dictThingsDetails { get; set; }
        public static Dictionary<string, AchievementInfo> dictAchievementDetails { get; set; }
        public static Dictionary<string, ReceiptItem> dictReceiptItems { get; set; }
        public static Dictionary<string, ShopSet> dictShopItems { get; set; }
        public static Dictionary<string, AdsPlacement> dictAdsPlacements { get; set; }
        public static Dictionary<string, InAppProduct> dictInAppProducts { get; set; }
        public static Dictionary<string, ImagesInfo> dictImages { get; set; }
        public static Dictionary<GameEnums.Fraction, FractionJsonInfo> dictFractionsInfo { get; set; }

        public static PlaceCreationInfo placeCreationInfo { get; set; }
        public static ClientInfo clientInfo { get; set; }
        public static CharacterDetails characterDetails { get; set; }

        /// <summary>
        /// Keys are positions as strings, as written by the images parser: "0" is the first image
        /// in the file.
        /// </summary>
        public static ImagesInfo GetImages(string index)
        {
            return dictImages.GetValueOrReturnNull<ImagesInfo>(index);
        }

        public static AdsPlacement GetAdsPlacement(string itemId)
        {
            return dictAdsPlacements.GetValueOrReturnNull<AdsPlacement>(itemId);
        }
        public static InAppProduct GetInAppProduct(string itemId)
        {
            return dictInAppProducts.GetValueOrReturnNull<InAppProduct>(itemId);
        }

        /// <summary>
        /// Keyed by each item's id from the items file.
        /// </summary>
        public static ThingDetails GetThingInfo(string itemId)
        {
            return dictThingsDetails.GetValueOrReturnNull<ThingDetails>(itemId);
        }

        public static AchievementInfo GetAchievementsInfoById(string itemId)
        {
            return dictAchievementDetails.GetValueOrReturnNull<AchievementInfo>(itemId);
        }

        public static ShopSet GetShopSetInfo(string itemId)
        {
            return dictShopItems.GetValueOrReturnNull<ShopSet>(itemId);
        }
    }
}
