/*
 * Keeps one map marker per server object id. Markers are taken from pools when data for a new id
 * arrives, moved when its position changes, and handed back to their pools on delete. Every frame,
 * Update reads the GPS position into currentPlayerPosition and works out each marker's distance to
 * the player. It then lays each marker out either in AR space around the player or on the 3D map,
 * and runs CustomUpdate on the active ones. New markers are parented under rootMarkers and take
 * its layer. Their press, capture and attack callbacks are routed through this class to the public
 * actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.AR_RPG.Scripts.Map3d.Objects.Character;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.Map3d.PoolObjects;
using Assets.AR_RPG.Scripts.Map3d.Utils;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d
{
    public class MapMarkers : MonoBehaviour
    {
        public Camera mapCamera;
        bool _isArMode;
        public Transform rootMarkers;
        public PoolPowerPlaceMarker poolMarkers;
        public PoolModels poolModels;
        public PoolStash poolStash;
        /// <summary>
        /// Only the press callback is an event. The capture and attack handlers are plain delegate
        /// fields, so assigning one replaces any handler set before.
        /// </summary>
        public event Action<GameMarkerBase> OnPressMarkerAction;
        public Action<GameMarkerBase> OnCaptureMarkerAction;
        public Action<GameMarkerBase> OnAttackMarkerAction;
        public GameMarkerBase playerMarker;


        /// <summary>
        /// Keyed by server objectId. Callers check TryGetValue or ContainsKey first, so Add never
        /// meets a duplicate id.
        /// </summary>
        readonly Dictionary<long, GameMarkerBase> dictObjects = new Dictionary<long, GameMarkerBase>();
        /// <summary>
        /// Refreshed from dictObjects.Count each time UpdateObjectsToMap runs.
        /// </summary>
        public int countObjectsInDict; //для отображения в дебаге - сколько объектов сейчас на карте

        public bool isArMode
        {
            get { return _isArMode; }
            // The setter re-lays out every marker even when the value is unchanged.
            set
            {
                _isArMode = value;
                SwitchMode(_isArMode);
            }
        }

        public MapCoordinates currentPlayerPosition;
        /// <summary>
        /// The distance factor passed to UpdatePositionToAr in AR mode. UpdateScale replaces it.
        /// </summary>
        float offset = 0.14f;
        /// <summary>
        /// Used only in AR mode. In map mode, markers are always scaled by 1.
        /// </summary>
        float scaleModel = 1;


        public Dictionary<long, GameMarkerBase> GetDictObjects()
        {
            return dictObjects;
        }

        /// <summary>
        /// Marker layout follows the stored isArMode, not the argument. Only the player marker is
        /// switched by isAr, so the property setter is the way to keep both in step.
        /// </summary>
        public void SwitchMode(bool isAr)
        {
            UpdateObjectsToMap();
            playerMarker.ToggleSwitchAir(isAr);
        }

        /// <summary>
        /// Returns null when no marker exists for the id.
        /// </summary>
        public GameMarkerBase GetMarkerToId(long id)
        {
            GameMarkerBase mapMarkerBase = null;
            dictObjects.TryGetValue(id, out mapMarkerBase);
            return mapMarkerBase;
        }

        /// <summary>
        /// Takes the first collider hit by the camera ray. Returns null when nothing is hit or the
        /// hit transform has no GameMarkerBase.
        /// </summary>
        public GameMarkerBase GetMarkerFromScreen(Vector2 screenPosition)
        {
            GameMarkerBase mapMarkerBase = null;

            RaycastHit hit;
            Ray ray = mapCamera.ScreenPointToRay(screenPosition);
            if (Physics.Raycast(ray, out hit))
            {
                mapMarkerBase = hit.transform.GetComponent<GameMarkerBase>();
            }
            return mapMarkerBase;
        }


        public void DeleteObjectById(long id)
        {
            DeleteMarkerFromMap(id,dictObjects);
        }
        /// <summary>
        /// Type.None makes UpdateMarker only move a marker that already exists. A position for an
        /// unknown id creates nothing.
        /// </summary>
        public void UpdateObjectPosition(long id, MapCoordinates coordinate)
        {
            UpdateMarker(id, coordinate, GameMarkerBase.Type.None);
        }

        public void DeleteAllObjects()
        {
            // Values are copied to an array so the loop does not walk the live dictionary. The
            // dictionary is cleared once after the loop.
            var arrayObj = dictObjects.Values.ToArray();
            foreach (var gameMarkerBase in arrayObj)
            {
                ReturnObjectToPool(gameMarkerBase);
            }
            dictObjects.Clear();
        }

        void DeleteMarkerFromMap(long id, Dictionary<long, GameMarkerBase> dict)
        {
            // An unknown id is a no-op.
            if (dict.ContainsKey(id))
            {
                GameMarkerBase existingObjectMap = dict[id];
                ReturnObjectToPool(existingObjectMap);
                dict.Remove(id);

            }
        }

        /// <summary>
        /// The marker is reset for its next occupant first. Other players go back to the pool as their
        /// character model, not as the marker itself. A marker of any other type is not returned to a
        /// pool.
        /// </summary>
        void ReturnObjectToPool(GameMarkerBase gameMarkerBase)
        {
            gameMarkerBase.ResetByPool();
            switch (gameMarkerBase.typeObject)
            {
                case GameMarkerBase.Type.OtherPlayer:
                    poolModels.ReturnObject(gameMarkerBase.model);
                    break;
                case GameMarkerBase.Type.PowerPlace:
                    poolMarkers.ReturnObject((PowerPlaceMarker)gameMarkerBase);
                    break;
                case GameMarkerBase.Type.Stash:
                    poolStash.ReturnObject((StashMarker)gameMarkerBase);
                    break;
            }
        }

        /// <summary>
        /// An existing marker is moved with false as the second argument, whereas first placement
        /// in SetInfoToGameMarker passes true. A new marker is made only when a concrete type is
        /// given, and nothing is stored if the pool has none.
        /// </summary>
        void UpdateMarker(long id, MapCoordinates coordinate, GameMarkerBase.Type type)
        {
            GameMarkerBase existingObjectMap = null;
            if (dictObjects.TryGetValue(id, out existingObjectMap))
            {
                existingObjectMap.SetPosition(coordinate, false);
            }
            else if (type != GameMarkerBase.Type.None)
            {
                existingObjectMap = CreateMarker(id, coordinate, type);
                if (existingObjectMap != null)
                {
                    dictObjects.Add(id, existingObjectMap);
                }
            }
        }

        /// <summary>
        /// The pool is looked up by the stash subType's name. A new marker is added to the
        /// dictionary before it is wired and placed. If the pool has no marker for that name, the
        /// error is logged and the stash stays off the map.
        /// </summary>
        public void UpdateStashPlace(DataFromApi.StashInfo stashInfo)
        {
            GameMarkerBase existingObjectMap = null;
            var newCoord = new MapCoordinates(stashInfo.position.lat, stashInfo.position.lon);
            if (dictObjects.TryGetValue(stashInfo.objectId, out existingObjectMap))
            {
                existingObjectMap.SetPosition(newCoord, false);
            }
            else
            {
                var newObject = poolStash.GetObjectFromPool(stashInfo.subType.ToString());
                if (newObject)
                {
                    var mapObject = newObject.GetComponent<StashMarker>();
                    dictObjects.Add(stashInfo.objectId, mapObject);
                    SetInfoToGameMarker(mapObject, stashInfo.objectId, newCoord, GameMarkerBase.Type.Stash);
                }
                else
                {
                    Debug.LogError("Dont find marker in pool - " + stashInfo.subType);
                }
            }
        }

        /// <summary>
        /// An existing marker is moved. If no marker exists and the id is the local player's own
        /// character, the method returns without making one. UpdateInfo runs for both moved and new
        /// markers. OnAfterCreate runs only on creation, after that first UpdateInfo.
        /// </summary>
        void UpdateOtherPlayerInfo(DataFromApi.CharInfo charInfo)
        {
            GameMarkerBase newObjectMap = null;
            var isCreateNewObj = false;
            if (dictObjects.TryGetValue(charInfo.objectId, out newObjectMap))
            {
                newObjectMap.SetPosition(charInfo.position.lat, charInfo.position.lon, false);

            }
            else
            {
                if (GlobalGameInfo.currentPlayerCharacterInfo != null && charInfo.objectId == GlobalGameInfo.currentPlayerCharacterInfo.objectId)
                {
                    return;
                }

                newObjectMap = CreateOtherPlayer(charInfo);
                if (newObjectMap != null)
                {
                    dictObjects.Add(charInfo.objectId, newObjectMap);
                    isCreateNewObj = true;
                }
            }
            if (newObjectMap != null)
            {
                newObjectMap.UpdateInfo();
            }
            if (isCreateNewObj)
            {
                newObjectMap.OnAfterCreate();
            }
        }

        /// <summary>
        /// Always draws from the power place pool, keyed by the type's name. Returns null when the
        /// pool has nothing for it.
        /// </summary>
        GameMarkerBase CreateMarker(long id, MapCoordinates coordinate, GameMarkerBase.Type type)
        {
            PowerPlaceMarker newObject = poolMarkers.GetObjectFromPool(type.ToString());
            if (newObject == null)
                return null;
            newObject.gameObject.SetActive(true);
            // The layer is set here and again in SetInfoToGameMarker.
            newObject.gameObject.layer = rootMarkers.gameObject.layer;
            return SetInfoToGameMarker(newObject, id, coordinate, type);
        }

        /// <summary>
        /// The model is picked by the "fraction" and "sex" stats. The marker returned is the
        /// model's own marker component, which is why ReturnObjectToPool gives back the model for
        /// other players.
        /// </summary>
        GameMarkerBase CreateOtherPlayer(DataFromApi.CharInfo charInfo)
        {
            var sex = charInfo.stats.GetEnum<GameEnums.Sex>("sex");
            var fraction = charInfo.stats.GetEnum<GameEnums.Fraction>("fraction");
            var characterModel = poolModels.GetObjectFractionAndSex(fraction, sex);
            if (characterModel == null)
                return null;
            characterModel.DisableRadiusAttackEffect();
            GameMarkerBase baseMarker = SetInfoToGameMarker(characterModel.marker, charInfo.objectId,new MapCoordinates(charInfo.position.lat, charInfo.position.lon), GameMarkerBase.Type.OtherPlayer);
            return baseMarker;
        }

        /// <summary>
        /// The same set-up runs for every marker type. Local rotation is reset only in AR mode, and
        /// the marker is switched to the current mode before it is returned.
        /// </summary>
        GameMarkerBase SetInfoToGameMarker(GameMarkerBase newObject, long id, MapCoordinates coordinate, GameMarkerBase.Type type)
        {
            newObject.transform.SetParent(rootMarkers);
            newObject.gameObject.layer = rootMarkers.gameObject.layer;
            newObject.OnAttackMarker = OnAttackMarker;
            newObject.OnCaptureMarker = OnCaptureMarker;
            if (isArMode)
            {
                newObject.transform.localRotation = Quaternion.identity;
            }
            newObject.OnPressMarker = OnPressMarker;
            newObject.SetPosition(coordinate, true);
            newObject.mapMarkers = this;
            newObject.objectId = id;
            newObject.SwitchAr(isArMode);
            return newObject;
        }

        void OnCaptureMarker(GameMarkerBase gameMarkerBase)
        {
            if (OnCaptureMarkerAction != null)
            {
                OnCaptureMarkerAction.Invoke(gameMarkerBase);
            }
        }

        void OnAttackMarker(GameMarkerBase gameMarkerBase)
        {
            if (OnAttackMarkerAction != null)
            {
                OnAttackMarkerAction.Invoke(gameMarkerBase);
            }
        }


        /// <summary>
        /// Each press is also written to the log with the marker's object name.
        /// </summary>
        void OnPressMarker(GameMarkerBase mapMarkerBase)
        {
            if (OnPressMarkerAction != null)
            {
                OnPressMarkerAction.Invoke(mapMarkerBase);
            }
            Debug.Log(mapMarkerBase.name);

        }


        public void UpdateObjectsToMap()
        {
            UpdatePositions(dictObjects);
            countObjectsInDict = dictObjects.Count;
        }

        /// <summary>
        /// Takes effect at once, because the layout is recomputed right away.
        /// </summary>
        public void UpdateScale(float value)
        {
            offset = value;
            UpdateObjectsToMap();
        }

        /// <summary>
        /// Only stores the value. It is applied in AR mode at the next UpdatePositions, which
        /// Update runs each frame. For example, after UpdateModelScale(2), AR markers get scale 2
        /// while map markers stay at 1.
        /// </summary>
        public void UpdateModelScale(float value)
        {
            scaleModel = value;
        }

        void UpdatePositions(Dictionary<long, GameMarkerBase> dict)
        {
            var arrayObj = dict.Values.ToArray();
            GameMarkerBase marker = null;
            for (int i = 0; i < arrayObj.Length; i++)
            {
               marker = arrayObj[i];
                // The distance is worked out before the layout step, in both modes.
                marker.distanceToPlayerKm = MapUtils.DistanceBetweenPointsKm(currentPlayerPosition,
                    marker.GetPosition());
                if (isArMode)
                {
                    marker.SwitchAr(true);
                    marker.UpdateScaleModel(scaleModel);
                    marker.UpdatePositionToAr(currentPlayerPosition, offset);
                }
                else
                {
                    marker.SwitchAr(false);
                    marker.UpdateScaleModel(1);
                    marker.UpdatePositionTo3dMap();
                }
            }
        }


        void Update()
        {
            CustomUpdate();
        }

        void CustomUpdate()
        {
            // The result of GetLocation is not checked here. The layout uses whatever
            // currentPlayerPosition holds after the call.
            AccessController<PositionGPSController>.instance.GetLocation(ref currentPlayerPosition);
            UpdateObjectsToMap();
            CustomUpdateAllMarkers();
        }

        /// <summary>
        /// The player marker is updated first, then every other marker. Markers that are inactive
        /// in the hierarchy are skipped.
        /// </summary>
        void CustomUpdateAllMarkers()
        {
            if (playerMarker != null && playerMarker.gameObject.activeInHierarchy) playerMarker.CustomUpdate();
            var arrayObj = dictObjects.Values.ToArray();
            for (int i = 0; i < arrayObj.Length; i++)
            {
                if (arrayObj[i].gameObject.activeInHierarchy) arrayObj[i].CustomUpdate();
            }
        }

        /// <summary>
        /// UpdateMarker creates or moves the marker. UpdateInfo is then called only if a marker for
        /// the id exists, which it does not when the pool had none.
        /// </summary>
        public void UpdatePowerPlace(DataFromApi.PlaceInfo placeInfo)
        {
            UpdateMarker(placeInfo.objectId, new MapCoordinates(placeInfo.position.lat, placeInfo.position.lon), GameMarkerBase.Type.PowerPlace);
            GameMarkerBase existingObjectMap = null;
            if (dictObjects.TryGetValue(placeInfo.objectId, out existingObjectMap))
            {
                existingObjectMap.UpdateInfo();
            }
        }

        public void UpdateOtherPlayer(DataFromApi.CharInfo charInfo)
        {
            // Ignores a null record or one with no position, since a marker cannot be placed
            // without coordinates.
            if (charInfo == null || charInfo.position == null)
            {
                return;
            }

            UpdateOtherPlayerInfo(charInfo);
        }

        /// <summary>
        /// Passes only charInfo on, and without the null checks that UpdateOtherPlayer makes.
        /// </summary>
        public void UpdateStateIndo(DataFromApi.CharInfo charInfo, EventUpdateStat.EventReply eventReply)
        {
            UpdateOtherPlayerInfo(charInfo);
        }

        /// <summary>
        /// Requires playerMarker to be assigned.
        /// </summary>
        public void UpdatePlayer()
        {
            playerMarker.UpdateInfo();
        }
    }
}
