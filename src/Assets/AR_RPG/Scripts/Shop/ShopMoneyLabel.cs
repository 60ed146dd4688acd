/*
 * Writes a money count into a text label and shows or hides the label's object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Shop
{
    public class ShopMoneyLabel : MonoBehaviour
    {
        public Text textCountMoney;
        
        public void Show(int countMoney)
        {
            textCountMoney.text = countMoney.ToString();
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
