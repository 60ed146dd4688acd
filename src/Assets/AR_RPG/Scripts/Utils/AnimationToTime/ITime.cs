using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils.AnimationToTime {
    /// <summary>
    /// анимация может управляться врмением. t - Это параметр удобно использовать в аниматор дерефе кода, для аним. движения по кр.
    /// там рассчитываем настоящее время, зная начальное и конечное и вызываем anim.time
    /// </summary>
    public abstract class ITime : MonoBehaviour, ITimeScale {
        /// <summary>
        /// Воспроизведение в обратную сторону
        /// </summary>
        public bool isReverce = false;

        float _time = 0;
        /// <summary>
        /// от 0 до 0.999f
        /// </summary>
        public virtual float time {
            get { return _time; }
            set {
                // Clamped to 0..0.999, so in reverse ChangeValue receives 1 down to 0.001, never
                // 0.
                _time = Mathf.Clamp(value, minValue, maxValue);
                // With isReverce, time 0.25 reaches ChangeValue as 0.75.
                ChangeValue(isReverce ? 1 - _time : _time);
            }
        }

        protected virtual float maxValue {
            get { return 0.999f; }
        }
        protected virtual float minValue {
            get { return 0f; }
        }

        public abstract void ChangeValue(float value);

        float _timeScale = 1;
        /// <summary>
        /// скорость проигрывания
        /// </summary>
        public float timeScale { get { return _timeScale; } set { _timeScale = value; } }
    }
}
