/*
 * Holds one list entry's avatar, name, level and two buttons, and fits the avatar frame to the
 * sprite's orientation.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Group
{
    public class ListElement : MonoBehaviour
    {
        [SerializeField]
        Image avatar;
        [SerializeField]
        public Text name;
        [SerializeField]
        public Text lvl;
        [SerializeField]
        public Button btnTop;
        [SerializeField]
        public Button btnBottom;
        [SerializeField]
        public RectTransform avatarRoot;

        public void SetAvatarImageSprite(Sprite sprite)
        {
            if (avatarRoot != null)
            {
                avatar.sprite = sprite;
                // A sprite wider than it is tall gives sizeDelta (400, 0), and any other sprite,
                // square included, gives (0, 400); for example, 512x256 yields (400, 0). The
                // sprite is applied only when avatarRoot is set.
                if (sprite.rect.width > sprite.rect.height)
                {
                    avatarRoot.sizeDelta = new Vector2(400, 0);
                }
                else
                {
                    avatarRoot.sizeDelta = new Vector2(0, 400);
                }
            }
        }
    }
}
