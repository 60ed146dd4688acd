/*
 * Exposes two on-screen text flashers, one tracking the player model and one the enemy. SetModels
 * tells each which transform to follow. Awake hides both, and each flash call shows its flasher
 * again before animating.
 */
using Assets.AR_RPG.Scripts.Map3d.Network;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Arena
{
    public class FlashTextCharacter : MonoBehaviour
    {
        [SerializeField]
        private GUIFlashTextCharacter flashTextPlayerCharacter;
        [SerializeField]
        private GUIFlashTextCharacter flashTextEnemyCharacter;

        public void SetModels(Transform player, Transform enemy)
        {
            flashTextPlayerCharacter.modelRoot = player;
            flashTextEnemyCharacter.modelRoot = enemy;
        }

        public void FlashPlayerText(string text, float duration, Color color)
        {
            flashTextPlayerCharacter.FlashText(text, duration, color);
        }

        public void FlashEnemyText(string text, float duration, Color color)
        {
            flashTextEnemyCharacter.FlashText(text, duration, color);
        }

        private void Awake()
        {
            flashTextPlayerCharacter.Hide();
            flashTextEnemyCharacter.Hide();
        }
    }
}
