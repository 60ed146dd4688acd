/*
 * Builds labyrinth objects in the scene from a map text asset. Whenever offsetObjects differs from
 * the last applied value, Update destroys the objects it made before. It then re-parses the text
 * through LabyrinthMapSaveLoad.ParseMapText and calls CreateMap. CreateMap instantiates a prefab
 * from labyrinthObjectsAsset for each non-empty cell and records its transform for the next
 * rebuild.
 */
using Assets.Labyrinth.Scripts.Labyrinth.Map;
using Assets.Labyrinth.Scripts.Labyrinth.Objects;
using Assets.Scripts.Editor;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Labyrinth.Scripts.Labyrinth.MapScene
{
    public class LabyrinthConstructor : MonoBehaviour
    {
        public LabyrinthObjectsAsset labyrinthObjectsAsset;
        public TextAsset mapText;

        public Vector2 offsetObjects;
        /// <summary>
        /// The last offset applied. It starts at (0,0), so an offsetObjects of (0,0) builds nothing
        /// until the value changes.
        /// </summary>
        Vector2 oldOffset;
        public Transform rootMap;
        /// <summary>
        /// Transforms created by CreateMap. The list is emptied once their GameObjects have been
        /// passed to Destroy.
        /// </summary>
        readonly List<Transform> objectsInScene = new List<Transform>();

        void Awake()
        {
        }

        void Update()
        {
            if (offsetObjects != oldOffset)
            {
                oldOffset = offsetObjects;

                if (objectsInScene != null)
                {
                    foreach (var go in objectsInScene)
                    {
                        // Unity runs Destroy at the end of the frame, so the old objects still
                        // exist alongside the new ones for that frame.
                        Destroy(go.gameObject);
                    }
                    objectsInScene.Clear();
                }

                // Lines are split on '\n' only. Marker lines are found with Contains, so a
                // trailing '\r' on them does no harm.
                var allLines = mapText.text.Split('\n');
                var mapData = LabyrinthMapSaveLoad.ParseMapText(allLines);

                CreateMap(mapData);
            }
        }

        /// <summary>
        /// One object per cell with an id of 0 or more: the cell (x, y) lies at (x, 0, y) under
        /// rootMap, shifted by offsetObjects and turned by its rotateAngle about the vertical.
        /// </summary>
        public void CreateMap(LabyrinthMapData mapData)
        {
            for (var y = 0; y < mapData.hight; y++)
            {
                for (var x = 0; x < mapData.width; x++)
                {
                    var cell = mapData.GetCell(x, y);
                    // An id below 0 marks an empty cell. Other ids are cast straight to
                    // LabyrinthObject.Type, so 4 is Chest.
                    if (cell.idPattern < 0)
                    {
                        continue;
                    }

                    var labyrinthObject = CreateLabyrinthObjectByType((LabyrinthObject.Type)cell.idPattern);
                    // Null when the asset has no prefab of that type, and such cells are skipped.
                    if (labyrinthObject != null)
                    {
                        var objectTransform = labyrinthObject.transform;
                        objectTransform.SetParent(rootMap, false);
                        objectTransform.localPosition = new Vector3(x + offsetObjects.x, 0f, y + offsetObjects.y);
                        // rotateAngle is in degrees about the vertical axis. For example, 90 gives
                        // a quarter turn.
                        objectTransform.localRotation = Quaternion.Euler(0f, cell.rotateAngle, 0f);
                        objectsInScene.Add(objectTransform);
                    }
                }
            }
        }

        /// <summary>
        /// Returns an unparented copy of the first prefab of the given type, which CreateMap then
        /// positions, or null if none matches.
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
