/*
 * Runs in the editor as well as in play mode and copies alpha onto the text colour only when it
 * changes by more than 0.001.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Arena
{
    [ExecuteInEditMode()]
    public class ChangeAlphaColor : MonoBehaviour
    {
        public Text text;

        public float alpha;
        
        /// <summary>
        /// Starting at MaxValue forces the first Update to apply alpha. If text is unset at that
        /// point, the value is still recorded and is not applied again until alpha changes.
        /// </summary>
        private float oldAlpha = float.MaxValue;

        private void Update()
        {
            if (Math.Abs(oldAlpha - alpha) > 0.001f)
            {
                oldAlpha = alpha;
                if (text != null)
                {
                    text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
                }
            }
        }
    }
}
