/*
 * A UI Graphic that submits an empty mesh and ignores dirty calls, so it draws nothing yet can
 * still take UI raycasts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class NonDrawingGraphic : Graphic
    {
        public override void SetMaterialDirty() { return; }
        public override void SetVerticesDirty() { return; }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }

        void Update()
        {
        }
    }
}
