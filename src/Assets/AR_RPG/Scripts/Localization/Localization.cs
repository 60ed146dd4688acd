/*
 * Resolves localized strings through I2 Localization. Each typed getter puts a category constant
 * from LocalizationTerms and a slash in front of the given id, then passes the full term to Get.
 * Get does the lookup and handles missing entries. No state is kept, and every call goes straight
 * to ScriptLocalization.
 */
using UnityEngine;
using I2.Loc;
using static ServerTypes;

namespace Assets.AR_RPG.Scripts.Localization {
	public class Localization {
 
		/// <summary>
		/// Looks up enumString as a full term with no category in front, with the same logging and
		/// fallback as Get.
		/// </summary>
		public static string GetByDefault(string enumString) {
			return Get(enumString, false);
		}
		
		public static string GetFormats(string id) {
			return Get(LocalizationTerms.Formats + "/" + id);
		}
		public static string GetQuest(string id) {
			return Get(LocalizationTerms.Quest + "/" + id);
		}
		public static string GetCommon(string id) {
			return Get(LocalizationTerms.Common + "/" + id);
		} 
		public static string GetNotification(string id) {
			return Get(LocalizationTerms.Notification + "/" + id);
		}
		public static string GetFraction(string id) {
			return Get(LocalizationTerms.Fraction + "/" + id);
		}
		 
		public static string GetQuestName(string id) {
			return Get(LocalizationTerms.QuestName + "/" + id);
		}


		public static string GetQuestDescription(string id) {
			return Get(LocalizationTerms.QuestDescription + "/" + id);
		}

		/// <summary>
		/// Reads from the same ThingsDescription category as GetThingDescription, so in-app product
		/// ids and thing ids share one set of terms.
		/// </summary>
		public static string GetInAppProductsDescription(string id) {
			return Get(LocalizationTerms.ThingsDescriptionTerms + "/" + id);
		}

		public static string GetLabyrinths(string id) {
			return Get(LocalizationTerms.Labyrinths + "/" + id);
		}

		public static string GetThingDescription(string id) {
			return Get(LocalizationTerms.ThingsDescriptionTerms + "/" + id);
		}

		/// <summary>
		/// With noIfNotFind set to true, no error is logged and the raw lookup result is returned,
		/// which may be null or empty, instead of the term.
		/// </summary>
		public static string GetThingDescriptionNew(string id, bool noIfNotFind = false) {
			return Get(LocalizationTerms.ThingsDescriptionTermsNew + "/" + id, noIfNotFind);
		}

		public static string GetThingsSkillsStats(string id) {
			return Get(LocalizationTerms.ThingsSkillsStats + "/" + id);
		}

		public static string GetThingName(string id) {
			return Get(LocalizationTerms.ThingsNameTerms + "/" + id);
		}
		
		public static string GetShopSetDescription(string id) {
			return Get(LocalizationTerms.ShopSetDescriptionTerms + "/" + id);
		}

		public static string GetShopSetName(string id) {
			return Get(LocalizationTerms.ShopSetNameTerms + "/" + id);
		}

		public static string GetLeaderboardName(string id) {
			return Get(LocalizationTerms.LeaderboardNameTerms + "/" + id);
		}
		
		public static string GetAchievementName(string id) {	 
			return Get(LocalizationTerms.AchievementsNameTerms + "/" + id);
		}

		public static string GetAchievementDescription(string id) {		 
			return Get(LocalizationTerms.AchievementsDescriptionTerms + "/" + id);
		}

		/// <summary>
		/// The number is appended in decimal form, so 31 becomes the term ErorrsFromServer/31.
		/// </summary>
		public static string GetErrorByNumber(int number) {		 
			return Get(LocalizationTerms.ErorrsFromServer + "/" + number);
		}

		public static string GetOtherString(string id)
		{
			return Get(LocalizationTerms.Other + "/" + id);
		}
		public static string GetByEnum(string enumString) {
			return Get(LocalizationTerms.ByEnum + "/" + enumString);
		}


		/// <summary>
		/// A null or empty translation counts as missing. Unless noIfNotFind is set, the term is
		/// logged and returned itself, so GetQuest("intro") with no entry returns "Quest/intro"
		/// rather than a blank.
		/// </summary>
		public static string Get(string Term, bool noIfNotFind = false) {
			
			string loc = I2.Loc.ScriptLocalization.Get(Term);
			if (string.IsNullOrEmpty(loc) && noIfNotFind == false) {
				Debug.LogError("Loc errror - <b>" + Term + "</b> ");
				
				return Term;
			} else { 
				return loc;
			}
		}
	}
}
