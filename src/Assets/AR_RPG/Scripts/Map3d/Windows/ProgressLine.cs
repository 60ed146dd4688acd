/*
 * Shows a progress value as an image fill clamped to 0..1; with revers set the fill is inverted,
 * so progress 0.25 gives a fill of 0.75.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Map3d.Windows
{
    public class ProgressLine : MonoBehaviour
    {
        public Image imageProgress;
        public bool revers;

        public void SetProgress(float progress)
        {
            progress = Mathf.Clamp01(progress);

            if (!revers)
            {
                imageProgress.fillAmount = progress;
            }
            else
            {
                imageProgress.fillAmount = 1.0f - progress;
            }
        }
    }
}
