using UnityEngine;

namespace Assets.AR_RPG.Scripts.ArScene
{
    /// <summary>
    /// Turns the AR camera with the device: while attached, each frame this transform takes the
    /// gyroscope's attitude, eased by lowPassFilterFactor. The behaviour attaches the gyroscope
    /// when it is enabled and detaches it when it is disabled.
    /// </summary>
    public class GyroController : MonoBehaviour
    {
        /// <summary>
        /// Share of the way to the device's rotation taken each frame; 1 follows it at once.
        /// </summary>
        [Range(0.01f, 1f)]
        public float lowPassFilterFactor = 0.2f;

        /// <summary>
        /// The gyroscope's frame is right-handed with z up out of the screen; turned by 90 degrees
        /// about x, a phone held upright looks along Unity's forward.
        /// </summary>
        private readonly Quaternion baseIdentity = Quaternion.Euler(90, 0, 0);

        private bool gyroEnabled;

        private void OnEnable()
        {
            AttachGyro();
        }

        private void OnDisable()
        {
            DetachGyro();
        }

        private void Update()
        {
            if (!gyroEnabled)
            {
                return;
            }

            var rotation = baseIdentity * ConvertRotation(Input.gyro.attitude);
            transform.localRotation = Quaternion.Slerp(transform.localRotation, rotation, lowPassFilterFactor);
        }

        public void AttachGyro()
        {
            Input.gyro.enabled = true;
            gyroEnabled = true;
        }

        public void DetachGyro()
        {
            gyroEnabled = false;
        }

        /// <summary>
        /// Right-handed device rotation to Unity's left-handed one.
        /// </summary>
        private static Quaternion ConvertRotation(Quaternion q)
        {
            return new Quaternion(q.x, q.y, -q.z, -q.w);
        }
    }
}
