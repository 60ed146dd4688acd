/*
 * Sizes a RectTransform to the canvas root's size minus a border margin, clamped between the set
 * minimum and maximum on the chosen axes. It runs in edit mode too. The size is recomputed through
 * SetDirty on enable, disable, parent changes and applied animation properties, and each recompute
 * also marks the layout for rebuild.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.UI
{
    [ExecuteInEditMode]
    public class LayoutMinMaxSize : UIBehaviour
    {
        [System.NonSerialized]
        private RectTransform rootTransform;

        public RectTransform rectTransform;

        public CanvasScaler canvasScaler;

        /// <summary>
        /// None leaves the size alone, and WidthHight applies both axes.
        /// </summary>
        public enum Side
        {
            None,
            Width,
            Hight,
            WidthHight
        }

        public Side size;

        public float maxWidth;

        public float minWidth;

        public float maxHight;

        public float minHight;

        /// <summary>
        /// Margin subtracted from the root size before clamping.
        /// </summary>
        public float minSizeToBord = 40;

        protected void FindComponents()
        {
            if (rectTransform == null)
            {
                rectTransform = GetComponent<RectTransform>();
            }

            if (rootTransform == null)
            {
                // The root size is taken from the CanvasScaler's RectTransform, so canvasScaler
                // must be assigned.
                rootTransform = canvasScaler.GetComponent<RectTransform>();
            }

            base.Awake();
        }
        protected override void OnEnable()
        {
            base.OnEnable();
            SetDirty();
        }

        protected override void OnTransformParentChanged()
        {
            SetDirty();
        }
        protected override void OnDisable()
        {
            SetDirty();
            base.OnDisable();
        }

        protected override void OnDidApplyAnimationProperties()
        {
            SetDirty();
        }

        protected override void OnBeforeTransformParentChanged()
        {
            SetDirty();
        }

        protected void SetDirty()
        {
            Debug.Log("SetDirty");
            if (!IsActive())
                return;

            UpdateSize();

            LayoutRebuilder.MarkLayoutForRebuild(transform as RectTransform);
        }

        private void UpdateSize()
        {
            if (!IsActive()) return;
            // Checked before FindComponents, which reads canvasScaler.
            if (canvasScaler == null) return;

            FindComponents();

            if (size == Side.WidthHight || size == Side.Width)
            {
                // Example: root width 1080 − 40 = 1040; with min 600 and max 900 it is clamped to
                // 900.
                var width = rootTransform.rect.width - minSizeToBord;

                width = Mathf.Clamp(width, minWidth, maxWidth);
                rectTransform.sizeDelta = new Vector2(width, rectTransform.sizeDelta.y);
            }

            if (size == Side.WidthHight || size == Side.Hight)
            {
                // With WidthHight this runs after the width block and keeps the width just set.
                var hight = rootTransform.rect.height - minSizeToBord;

                hight = Mathf.Clamp(hight, minHight, maxHight);
                rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, hight);
            }
        }
    }
}
