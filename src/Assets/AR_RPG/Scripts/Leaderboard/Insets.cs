/*
 * Keeps one of several tab images highlighted: SwitchTab gives the chosen index the active sprite
 * and every other tab the inactive one, and Start applies the inspector's activeTab.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Leaderboard
{
    public class Insets : MonoBehaviour
    {
        public int activeTab;
        public Tab[] inset;

        void Start()
        {
            if (inset.Length > 0)
            {
                SwitchTab(activeTab);
            }
        }

        /// <summary>
        /// An id outside the array leaves every tab inactive, but it is still stored in activeTab.
        /// </summary>
        public void SwitchTab(int id)
        {
            for (int i = 0; i < inset.Length; i++)
            {
                if (i == id)
                {
                    inset[i].SetActive();
                }
                else
                {
                    inset[i].SetNonActive();
                }
            }
            activeTab = id;
        }
    }
}
