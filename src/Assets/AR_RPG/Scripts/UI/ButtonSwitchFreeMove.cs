/*
 * Shows an on/off state by swapping sprites. The state is read back from which sprite the image
 * shows, and OnPress flips it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.UI
{
    public class ButtonSwitchFreeMove : MonoBehaviour
    {
        public Sprite active;
        public Sprite inActive;
        public Image image;

        public bool isActive
        {
            get { return image.sprite == active; }
            set { image.sprite = value ? active : inActive; }
        }

        public void OnPress()
        {
            isActive = !isActive;
        }
    }
}
