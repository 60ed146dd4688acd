/*
 * Shows a text bubble by setting its label and activating the object; Hide deactivates it but
 * keeps the last text.
 */
using TMPro;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.ArScene
{
    public class InfoBubble : MonoBehaviour
    {
        public TextMeshProUGUI textLabel;
        public void ShowText(string text)
        {
            textLabel.text = text;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
