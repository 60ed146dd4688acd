/*
 * Attaches the gyro controller while enabled and detaches it when disabled, and each frame sets
 * the object's position from three slider values.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.ArScene
{
    public class GyroCamera : MonoBehaviour
    {
        public Slider X;
        public Slider Y;
        public Slider Z;

        public GyroController gyroController;

        void OnEnable()
        {
            Debug.Log("OnEnable");
            AttachGyro();
        }

        void OnDisable()
        {
            Debug.Log("OnDisable");
            DetachGyro();
        }

        void AttachGyro()
        {
            gyroController.AttachGyro();
        }

        void DetachGyro()
        {
            gyroController.DetachGyro();
        }

        void Update()
        {
            // Slider values overwrite the position every frame, so any other change to it lasts
            // only until the next frame.
            transform.position = new Vector3(X.value, Y.value, Z.value);
        }
    }
}
