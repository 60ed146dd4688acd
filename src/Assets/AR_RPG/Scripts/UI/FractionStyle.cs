/*
 * Sets this object's Image sprite from the player's "fraction" stat, once on enable and again when
 * InitSceneAwake is called. The enum value's name is mapped to a sprite index from 0 to 3. Unknown
 * names are logged and leave the sprite unchanged.
 */
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.UI
{
   public class FractionStyle : AwakeAfterCharInitBase
   {
        public Sprite[] sprites;

        private Image img;

        private void OnEnable()
        {
            img = GetComponent<Image>();

            ChangeStyle();
        }

        private void ChangeStyle()
        {
            // Without player info there is nothing to read, so the current sprite stays.
            if (GlobalGameInfo.currentPlayerCharacterInfo == null) return;

            var currentFraction = GlobalGameInfo.currentPlayerCharacterInfo.stats.GetEnum<GameEnums.Fraction>("fraction");

            var fractionString = currentFraction.ToString();

            // The cases compare against ToString of the enum, so they must match its member names
            // exactly. sprites needs at least four entries.
            switch (fractionString)
            {
                case "hunter":
                    SetStyleImage(0);
                    break;
                case "witch":
                    SetStyleImage(1);
                    break;
                case "vampire":
                    SetStyleImage(2);
                    break;
                case "werewolf":
                    SetStyleImage(3);
                    break;
                default:
                    Debug.Log("Unknown Fraction");
                    break;
            }
        }

        private void SetStyleImage(int id)
        {
           img.sprite = sprites[id];
        }

        /// <summary>
        /// Reuses OnEnable to fetch the Image and apply the style again.
        /// </summary>
        protected override void InitSceneAwake()
        {
            OnEnable();
        }
    }
}
