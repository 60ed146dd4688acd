/*
 * Applies a single alpha value to every material on the skinned meshes under root. Awake collects
 * the renderers once, and Update rewrites each material's colour every frame with trans as alpha,
 * keeping its red, green and blue.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Objects.Character
{
    public class TransperencyModel : MonoBehaviour
    {
        public SkinnedMeshRenderer[] materials;
        [Range(0f, 1f)] public float trans;
        public Transform root;

        private void Awake()
        {
            Debug.Log("Awake");

            materials = root.GetComponentsInChildren<SkinnedMeshRenderer>();
        }


        private void Update()
        {
            foreach (var child in materials)
            {
                foreach (var material in child.materials)
                {
                    material.color = new Color(material.color.r, material.color.g, material.color.b, trans);
                }
            }
        }
    }
}
