/*
 * Holds term ids for the Other category, read through Localization.GetOtherString.
 */
namespace Assets.AR_RPG.Scripts.Localization {
	public class OtherStrings {
		public const string have_captured_this_place = "have_captured_this_place";
	}
}
