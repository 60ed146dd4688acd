/*
 * Keeps a TextMesh's alpha equal to alpha every frame, in the editor as well. It writes the colour
 * only when the alpha differs, leaving RGB untouched.
 */
using UnityEngine;
using TMPro;

namespace Assets.AR_RPG.Scripts.Utils
{
    [ExecuteInEditMode]
    public class TextMeshChangeAlpha : MonoBehaviour
    {
        public TextMesh textChangeAlpha;
        public float alpha;
        private void Update()
        {
            if (textChangeAlpha == null)
            {
                return;
            }

            Color color = textChangeAlpha.color;
            if (color.a != alpha)
            {
                textChangeAlpha.color = new Color(color.r, color.g, color.b, alpha);
            }
        }
    }
}
