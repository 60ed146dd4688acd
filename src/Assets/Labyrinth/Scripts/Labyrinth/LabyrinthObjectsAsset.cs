/*
 * A ScriptableObject holding object prefabs. GetAssetByType returns the first prefab whose
 * typeObject equals the requested type, or null if none matches.
 */
using Assets.Labyrinth.Scripts.Labyrinth.Objects;
using System.Linq;
using UnityEngine;

namespace Assets.Labyrinth.Scripts.Labyrinth
{
    public class LabyrinthObjectsAsset : ScriptableObject
    {
        public LabyrinthObject[] labyrinthObjects;

        public LabyrinthObject GetAssetByType(LabyrinthObject.Type selectType)
        {
            return labyrinthObjects.FirstOrDefault(x => x.typeObject == selectType);
        }
    }
}
