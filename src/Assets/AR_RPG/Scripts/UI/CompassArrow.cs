/*
 * On awake, turns on the device compass and sets this object's rotation to defaultAngle degrees
 * about the z axis.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.UI
{
    public class CompassArrow : MonoBehaviour
    {
        public float defaultAngle = -35f;

        private void Awake()
        {
            Input.compass.enabled = true;
            transform.rotation = Quaternion.Euler(0, 0, defaultAngle);
        }

        private void Update()
        {
        }
    }
}
