/*
 * Picks one term at random from the I2 TipsOnLoading category and returns its translation, or an
 * empty string when the category has no terms.
 */
using Assets.AR_RPG.Scripts.Localization;
using I2.Loc;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Localization {
	public class TipsOnLoadingLocalized {
		
		public static string GetRandomLocalized() {
			var items = LocalizationManager.GetTermsList("TipsOnLoading");
			if (items.Count > 0) {
				// The int overload of Random.Range excludes the maximum, so the index stays within
				// 0..Count-1.
				var index = Random.Range(0, items.Count);
				return ScriptLocalization.Get(items[index]);
			} else {
				return string.Empty;
			}
		}
	}
}
