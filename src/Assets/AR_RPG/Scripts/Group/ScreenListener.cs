/*
 * Shows exactly one screen at a time: SwitchScreen activates the entry at id and deactivates all
 * the others, and an id outside the array leaves every screen inactive.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Group
{
    public class ScreenListener :MonoBehaviour
    {
        [SerializeField]
        public GameObject[] screen;
       
        public void SwitchScreen(int id)
        {
            for (int i = 0; i < screen.Length; i++)
            {
                if (i == id)
                {
                    screen[i].SetActive(true);
                }
                else
                {
                    screen[i].SetActive(false);
                }
            }
           
        }
    }
}
