using Assets.Labyrinth.Scripts.Labyrinth.Map;
using Assets.Labyrinth.Scripts.Labyrinth.Objects;
using Assets.Scripts.Editor;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Labyrinth.Scripts.Labyrinth.MapScene
{
    /// <summary>
    /// Rebuilds the scene map from mapText whenever offsetObjects changes.
    /// </summary>
    public class LabyrinthConstructor : MonoBehaviour
    {
        public LabyrinthObjectsAsset labyrinthObjectsAsset;
        public TextAsset mapText;

        public Vector2 offsetObjects;
        Vector2 oldOffset;
        public Transform rootMap;
        readonly List<Transform> objectsInScene = new List<Transform>();

        void Awake()
        {
        }

        void Update()
        {
            // oldOffset starts at zero, so nothing is built while offsetObjects stays zero.
            if (offsetObjects != oldOffset)
            {
                oldOffset = offsetObjects;

                if (objectsInScene != null)
                {
                    // Objects from the previous build are destroyed before reparsing so they do
                    // not pile up.
                    foreach (var go in objectsInScene)
                    {
                        Destroy(go.gameObject);
                    }
                    objectsInScene.Clear();
                }

                // Lines may keep a trailing '\r'. int.Parse accepts trailing whitespace.
                var allLines = mapText.text.Split('\n');
                var mapData = LabyrinthMapSaveLoad.ParseMapText(allLines);

                CreateMap(mapData);
            }
        }

        public void CreateMap(LabyrinthMapData mapData)
        {

        }

        /// <summary>
        /// Returns null when the asset list has no object of this type.
        /// </summary>
        public LabyrinthObject CreateLabyrinthObjectByType(LabyrinthObject.Type type)
        {
            var asset = labyrinthObjectsAsset.GetAssetByType(type);
            if (asset != null)
            {
                return Instantiate(asset);
            }
            return null;
        }
    }
}
