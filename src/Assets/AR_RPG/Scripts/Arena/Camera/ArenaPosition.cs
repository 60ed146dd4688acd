/*
 * Places the arena root at a pose chosen at random from a list of saved slots; this happens in
 * Awake. OnFromEditorSaveRotation appends the root's current local position and rotation as a new
 * slot. SetRandomrotation keeps the x and z angles, picks a random yaw and moves the root to the
 * local origin.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Arena.Camera
{
    public class ArenaPosition : MonoBehaviour
    {
        public Transform arenaRoot;
        public System.Collections.Generic.List<SlotPosition> slotPosition;

        private void Awake()
        {
            SetAreanaPositionFromColection();
        }

        public void OnFromEditorSaveRotation()
        {
            var slot = new SlotPosition();
            slot.position = arenaRoot.localPosition;
            slot.rotation = arenaRoot.localRotation.eulerAngles;

            slotPosition.Add(slot);
        }

        [System.Serializable]
        public class SlotPosition
        {
            public Vector3 position;
            public Vector3 rotation;
            public bool isValid = true;
        }

        public void SetRandomrotation()
        {
            // The integer overload excludes the upper bound, so the yaw is a whole degree from 0
            // to 359.
            var y = UnityEngine.Random.Range(0, 360);

            var euler = arenaRoot.localRotation.eulerAngles;
            arenaRoot.localRotation = Quaternion.Euler(euler.x, y, euler.z);
            arenaRoot.localPosition = Vector3.zero;
        }

        public void SetAreanaPositionFromColection()
        {
            // At least one slot must be marked valid; slots with isValid false are never chosen.
            var slots = this.slotPosition.Where((x) => x.isValid).ToArray();

            var slotPosition = slots[UnityEngine.Random.Range(0, slots.Length)];

            arenaRoot.localPosition = slotPosition.position;
            arenaRoot.localRotation = Quaternion.Euler(slotPosition.rotation);
        }
    }
}
