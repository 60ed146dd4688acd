/*
 * Shows only the cup image that matches a level and hides the rest.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Achiviements
{
    public class AchiviementsImageStars : MonoBehaviour
    {
        public Transform[] imagesCup;

        public void SetInfo(int level)
        {
            SetLevel(level);
        }

        private void SetLevel(int level)
        {
            // Out-of-range levels show the nearest end; for example, level 5 with three images
            // shows index 2.
            level = Mathf.Clamp(level, 0, imagesCup.Length - 1);

            imagesCup.ForEach(x => x.gameObject.SetActive(false));
            imagesCup[level].gameObject.SetActive(true);
        }
    }
}
