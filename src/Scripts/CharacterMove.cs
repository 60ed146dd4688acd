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
        /// The camera rig; only its yaw (m_LookAngle) is used, so "up" on the stick walks away from
        /// the camera.
        /// </summary>
        public CameraRotate cameraRotate;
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

            Vector3 move = new Vector3(h, 0f, v);
            if (cameraRotate != null)
            {
                move = Quaternion.Euler(0f, cameraRotate.m_LookAngle, 0f) * move;
            }

            // A diagonal is no faster than a straight line.
            move = Vector3.ClampMagnitude(move, 1.0f);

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
