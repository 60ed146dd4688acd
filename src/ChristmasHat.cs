/*
 * Switches a character between a normal look and a hat look by toggling a hat object and swapping
 * meshes on skinned renderers. SetHat applies the meshToHat pairs and RemoveHat applies the
 * meshNormal pairs.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;


public class ChristmasHat : MonoBehaviour
{
    [Serializable]
    public class SkinToMash
    {
        public Mesh mesh;
        public SkinnedMeshRenderer skinnedMeshRenderer;
    }

    /// <summary>
    /// Hat object, shown by SetHat and hidden by RemoveHat; may be left unassigned.
    /// </summary>
    public Transform hatMash;

    public SkinToMash[] meshNormal;
    public SkinToMash[] meshToHat;

   
    /// <summary>
    /// Assigning sharedMesh swaps the mesh a renderer draws; pairs missing a mesh or a renderer are
    /// skipped.
    /// </summary>
    public void SetHat()
    {
        if (hatMash != null)
        {
            hatMash.gameObject.SetActive(true);
        }

        if (meshToHat != null)
        {
            foreach (var meshes in meshToHat)
            {
                if (meshes.mesh != null && meshes.skinnedMeshRenderer != null)
                {
                    meshes.skinnedMeshRenderer.sharedMesh = meshes.mesh;
                }
            }
        }
    }

    public void RemoveHat()
    {
        if (hatMash != null)
        {
            hatMash.gameObject.SetActive(false);
        }

        if (meshToHat != null)
        {
            foreach (var meshes in meshNormal)
            {
                if (meshes.mesh != null && meshes.skinnedMeshRenderer != null)
                {
                    meshes.skinnedMeshRenderer.sharedMesh = meshes.mesh;
                }
            }
        }
    }

   
}
