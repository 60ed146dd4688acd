/*
 * Every frame overwrites the world rotation with the given Euler angles, cancelling any rotation
 * inherited from parents.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.LoadScenes
{
    public class FixingGlobalRotate : MonoBehaviour
    {
        public Vector3 rotate;

        private void Update()
        {
            transform.rotation = Quaternion.Euler(rotate);
        }
    }

}
