/*
 * Gold price label: Show writes the count into textCountGold and activates the object, while Hide
 * only deactivates it and leaves the last text in place.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Shop
{
    public class ShopGoldLabelValue : MonoBehaviour
    {
        public Text textCountGold;

        public void Show(int countGold)
        {
            textCountGold.text = countGold.ToString();
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
