/*
 * Shows progress by setting scaleLine's x scale to the value clamped to 0..1 while keeping y and
 * z; with revers set it uses 1 minus that value, so 0.25 gives an x scale of 0.75.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Map3d.Windows
{
    public class ProgressLineScale : MonoBehaviour
    {
        public Transform scaleLine;
        public bool revers;

        public void SetProgress(float progress)
        {
            Vector3 scale = scaleLine.transform.localScale;

            progress = Mathf.Clamp01(progress);

            scale = new Vector3(progress, scale.y, scale.z);

            if (revers)
            {
                scale = new Vector3(1.0f - progress, scale.y, scale.z);
            }

            scaleLine.localScale = scale;
        }
    }
}
