/*
 * On start, on screens more than twice as tall as wide, sets this RectTransform's width to the
 * width field and keeps its height.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.UI.IphoneXFix
{
    public class ItemBattleIphoneFix : MonoBehaviour
    {
        private RectTransform rectTransform;

        public float width = 150f;

        void Start()
        {
            // Calls OnValidate at runtime as well, so the RectTransform is fetched before it is
            // used.
            OnValidate();

            var ratioScreen = (float)Screen.height / Screen.width;

            if (ratioScreen >  2)
            {
                rectTransform.sizeDelta = new Vector2(width, rectTransform.sizeDelta.y);
            }
        }

        void OnValidate()
        {
            if (rectTransform == null)
            {
                rectTransform = GetComponent<RectTransform>();
            }
        }
    }
}
