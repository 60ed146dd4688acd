/*
 * Swaps the sprite of this object's Image between an active and an inactive version, and does
 * nothing if there is no Image component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Leaderboard
{
    public class Tab : MonoBehaviour
    {
        public Sprite active;
        public Sprite nonActive;

        Image img;
        /// <summary>
        /// Changed only by SwitchImage; SetActive and SetNonActive leave it as it is, so the two
        /// kinds of call don't share state.
        /// </summary>
        bool isActive;

        void Awake()
        {
            img = GetComponent<Image>();
        }

        public void SetActive()
        {
            if (img)
            {
                img.sprite = active;
            }
        }
        public void SetNonActive()
        {
            if (img)
            {
                img.sprite = nonActive;
            }
        }
        public void SwitchImage()
        {
            if (isActive)
            {
                SetNonActive();
            }
            else
            {
                SetActive();
            }
            isActive = !isActive;
        }

    }
}
