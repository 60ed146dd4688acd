using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace Scripts
{
    /// <summary>
    /// Moves the labyrinth avatar from the "horizontalMove"/"verticalMove" axes, relative to where
    /// the camera rig (CameraRotate) looks, and turns the model the way it walks with the "walk"
    /// flag on.
    /// </summary>
    public class CharacterMove : MonoBehaviour
    {
        /// <summary>
        /// The CameraRotate object; only its yaw is used, so "up" on the stick walks away from the
        /// camera.
        /// </summary>
        public Transform cameraRotate;
        public float speed = 2.0f;

        private const string Walk = "walk";

        private Animator animator;

        /// <summary>
        /// The model's Animator; LabyrinthPlayer sets it each time it creates the model.
        /// </summary>
        public void SetAnimator(Animator animator)
        {
            this.animator = animator;
        }

        void Update()
        {
            float h = CrossPlatformInputManager.GetAxis("horizontalMove");
            float v = CrossPlatformInputManager.GetAxis("verticalMove");

            Vector3 forward = Vector3.forward;
            Vector3 right = Vector3.right;
            if (cameraRotate != null)
            {
                forward = Vector3.Scale(cameraRotate.forward, new Vector3(1, 0, 1)).normalized;
                right = Vector3.Scale(cameraRotate.right, new Vector3(1, 0, 1)).normalized;
            }

            // A diagonal is no faster than a straight line.
            Vector3 move = Vector3.ClampMagnitude(v * forward + h * right, 1.0f);

            bool isMove = move.sqrMagnitude > 0.0001f;
            if (isMove)
            {
                transform.position = transform.position + move * speed * Time.deltaTime;
            }

            if (animator != null)
            {
                if (isMove)
                {
                    animator.transform.rotation = Quaternion.LookRotation(move);
                }
                animator.SetBool(Walk, isMove);
            }
        }
    }
}
