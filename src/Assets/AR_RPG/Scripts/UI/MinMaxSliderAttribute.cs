/*
 * A PropertyAttribute that stores a fixed min and max range for the field it marks.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.UI
{
    public class MinMaxSliderAttribute : PropertyAttribute
    {
        public readonly float max;

        public readonly float min;

        public MinMaxSliderAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
