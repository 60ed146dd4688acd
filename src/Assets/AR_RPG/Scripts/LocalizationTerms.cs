/*
 * Collects the category names that Localization joins with an id and a slash to build I2 term
 * keys; the class holds only constants.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts {
	public class LocalizationTerms : MonoBehaviour {
		public const string CaptureSuccessStringInLoc = "CaptureSuccess";
		public const string CacheSuccessStringInLoc = "CacheSuccess";
		public const string ThingsDescriptionTerms = "ThingsDescription";
		public const string ThingsDescriptionTermsNew = "ThingsDescriptionNew";
		public const string ThingsNameTerms = "ThingsNames";
 
		public const string AchievementsDescriptionTerms = "AchievementDescription";
		public const string AchievementsNameTerms = "AchievementsName";

		public const string ShopSetDescriptionTerms = "ShopSetDescription";
		public const string ShopSetNameTerms = "ShopSet";
		
		public const string LeaderboardNameTerms = "Leaderboard";
		
		/// <summary>
		/// Spelled as it stands, and the value has to match the category name in the localization
		/// data exactly, since the whole term string is looked up.
		/// </summary>
		public const string ErorrsFromServer = "ErorrsFromServer";
		public const string Other = "Other";

		public const string QuestName = "QuestName";
		public const string QuestDescription = "QuestDescription";

		public const string Fraction = "Fraction";
		/// <summary>
		/// The constant name and its value differ: the category in the data is Enums.
		/// </summary>
		public const string ByEnum = "Enums";
		public const string Common = "Common";
		public const string Quest = "Quest";
		public const string Notification = "Notification";
		public const string Formats = "Formats";
		public const string ThingsSkillsStats = "ThingsSkillsStats";
		public const string Labyrinths = "Labyrinths";
	}
}
