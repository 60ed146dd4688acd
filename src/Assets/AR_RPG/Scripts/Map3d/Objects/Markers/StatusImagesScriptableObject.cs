/*
 * An inspector-editable asset that pairs status strings with sprites.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Objects.Markers
{

	public class StatusImagesScriptableObject : ScriptableObject
	{
		[System.Serializable]
		public class StatusToSprite
		{
			public string status;
			public Sprite sprite;
		}

		public StatusToSprite[] statusToSprite;
	}
}
