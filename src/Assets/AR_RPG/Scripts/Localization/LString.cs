using System;

namespace Assets.AR_RPG.Scripts.Localization {
	/// <summary>
	/// A localization term set in the inspector. Wherever a string is wanted it turns into the
	/// term's text in the current language (Localization.Get), so a language switch shows up the
	/// next time it is read. An empty term gives an empty string.
	/// </summary>
	[Serializable]
	public class LString {
		/// <summary>
		/// Full term, "Category/id".
		/// </summary>
		public string term;

		public override string ToString() {
			if (string.IsNullOrEmpty(term)) {
				return string.Empty;
			}
			return Localization.Get(term);
		}

		public static implicit operator string(LString lString) {
			return lString == null ? null : lString.ToString();
		}
	}
}
