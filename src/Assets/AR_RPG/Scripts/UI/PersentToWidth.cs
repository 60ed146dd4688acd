/*
 * Every frame, also in the editor, sets this RectTransform's width to work + (screen width /
 * screen height) × multi. For example, 1920×1080 gives a ratio of 1.778, so with multi 100 and
 * work 50 the width is 227.8.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.UI
{
    [ExecuteInEditMode]
    public class PersentToWidth : MonoBehaviour
    {
        public RectTransform rectTransform;

        public float multi;

        public float work;

        public void Update()
        {
            float w = Screen.width;
            float h = Screen.height;

            var ratio = w/h;

            rectTransform.sizeDelta = new Vector2(work + ratio*multi, rectTransform.sizeDelta.y);
        }
    }

}
