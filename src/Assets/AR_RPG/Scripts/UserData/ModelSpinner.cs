/*
 * Rotates a model about its vertical axis from a UI handle's horizontal position.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.UserData
{
    public class ModelSpinner : MonoBehaviour
    {
        public Transform person;
        public float speedRotation;

        public void Spine(RectTransform step)
        {
            // Absolute angle: x 10 with speed 2 gives -20 degrees.
            person.rotation = Quaternion.Euler(0, -step.localPosition.x * speedRotation, 0);
        }
    }
}
