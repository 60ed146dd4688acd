/*
 * Drives one Animator state by position rather than by playback: Awake hashes the state name and
 * sets the speed to zero, and ChangeValue jumps layer 0 to the given normalized time.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils.AnimationToTime {
    public class AnimationToTime : ChangeValueToTime {
        public string animationName; //animation state name (not clip)
        public Animator animator;

        int heshAnimationName;
        float saveValue;

        public override void ChangeValue(float value) {
            // The clamped value is also what OnEnable replays later.
            value = Mathf.Clamp(value, 0f, 0.99f);
            if (animator != null && animator.gameObject.activeSelf) {
                animator.Play(heshAnimationName, 0, value);//стартовый эффект
                animator.Update(0); //чтобы не ждать следующего фрейма
            }
            saveValue = value;
        }

        /// <summary>
        /// Replays the stored position, because ChangeValue skips Play while the object is
        /// inactive.
        /// </summary>
        void OnEnable() {
            ChangeValue(saveValue);
        }

        void Awake() {
            heshAnimationName = Animator.StringToHash(animationName);
            animator.speed = 0f;
        }
    }
}
