using System;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.SwitchMaterials
{
    /// <summary>
    /// One look of a model (normal, transparent, invisible, dead...): the materials each of its
    /// renderers wears in that look. OnSetMaterials puts them on.
    /// </summary>
    public class SwitchMaterialsToModel : MonoBehaviour
    {
        [Serializable]
        public class RendererMaterials
        {
            public Renderer renderer;
            public Material[] materials;
        }

        public RendererMaterials[] renderers;

        public void OnSetMaterials()
        {
            if (renderers == null)
            {
                return;
            }

            foreach (var item in renderers)
            {
                // Shared materials, so switching looks makes no per-renderer copies.
                item.renderer.sharedMaterials = item.materials;
            }
        }
    }
}
