using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Utils.AnimationToTime
{
    /// <summary>
    /// Set up like the other ChangeValueToTime types, but its bounds are single floats, not
    /// colours.
    /// </summary>
    public class AnimationToTimeChangeImageColor : ChangeValueToTime
    {
        public Image image;
        public float startColor;
        public float endColor;
        public override void ChangeValue(float value)
        {
        }
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
