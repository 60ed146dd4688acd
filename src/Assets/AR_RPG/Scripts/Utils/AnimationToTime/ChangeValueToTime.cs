using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Assets.AR_RPG.Scripts.Utils.AnimationToTime {
    public abstract class ChangeValueToTime : ITime {

        /// <summary>
        /// min is initialy 0, set it to smth bigger to start earlier
        /// </summary>
        [HideInInspector]
        public float min = 0f;

        /// <summary>
        /// max is initialy 1, set it to smth smaller to finish earlier
        /// </summary>
        [HideInInspector]
        public float max = 1f;

        public virtual IEnumerator PlayToTime(float duration, ITimeScale ITimeScale = null, bool isReverce = false) {
            ITimeScale iTimeCurrent = ITimeScale ?? this;
            var t = min;
            this.isReverce = isReverce;
            while (t < max) {
                // The step per frame is deltaTime × timeScale / duration: duration 2 at 60 fps
                // gives about 0.0083, so roughly 120 frames. timeScale must be positive or the
                // loop never ends.
                t += Time.deltaTime * iTimeCurrent.timeScale / duration;
                this.time = t;
                yield return null;
            }
            // The final step lands on max; the setter then clamps 1 to 0.999.
            t = max;
            this.time = t;
        }
    }

}
