/*
 * Keeps a scene-persistent registry of power places, other players and treasure places, each in
 * its own dictionary keyed by id. Each Update method inserts or moves the object with that id
 * through UpdateMarker. It then passes that same object to every non-null registered listener
 * through the matching callback. Listeners are kept in a plain array that grows and shrinks by
 * copying.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Objects.Info
{
    public class MapObjects : MonoBehaviour
    {
        private static MapObjects _instance;
        public static MapObjects instance { get { return _instance; } }
        
        private Dictionary<int, MapObjectBase> powerPlaces = new Dictionary<int, MapObjectBase>();
        private Dictionary<int, MapObjectBase> otherPlayers = new Dictionary<int, MapObjectBase>();
        private Dictionary<int, MapObjectBase> treasurePlaces = new Dictionary<int, MapObjectBase>();

        private IListener[] listeners;

        /// <summary>
        /// Singleton setup: a second instance destroys its own game object at once, while the first
        /// survives scene loads.
        /// </summary>
        private void Awake()
        {
            if (instance != null)
            {
                DestroyImmediate(gameObject);
            }
            else
            {
                _instance = this;
                DontDestroyOnLoad(gameObject);
            }
        }

        public void UpdatePowerPlace(int id, MapCoordinates coordinate)
        {
            var objectBase = UpdateMarker<PowerPlaceObject>(id, coordinate, powerPlaces);

            if (listeners != null)
            {
                for (var x = 0; x < listeners.Length; x++)
                {
                    if (listeners[x] != null)
                    {
                        listeners[x].OnUpdatePowerPlaces(objectBase);
                    }
                }
            }
        }

        public void UpdateOtherPlayer(int id, MapCoordinates coordinate)
        {
            var objectBase = UpdateMarker<OtherPlayerObject>(id, coordinate, otherPlayers);

            if (listeners != null)
            {
                for (var x = 0; x < listeners.Length; x++)
                {
                    if (listeners[x] != null)
                    {
                        listeners[x].OnUpdateOtherPlayers(objectBase);
                    }
                }
            }
        }

        public void UpdateTreasurePlace(int id, MapCoordinates coordinate)
        {
            var objectBase = UpdateMarker<TreasurePlaceObject>(id, coordinate, treasurePlaces);

            if (listeners != null)
            {
                for (var x = 0; x < listeners.Length; x++)
                {
                    if (listeners[x] != null)
                    {
                        listeners[x].OnUpdateTreasurePlaces(objectBase);
                    }
                }
            }
        }

        /// <summary>
        /// Grows the array by one and appends the listener. The same listener can be added twice
        /// and then receives each callback twice.
        /// </summary>
        public void AddListener(IListener listener)
        {
            if (listeners == null)
            {
                listeners = new IListener[0];
            }

            System.Array.Resize(ref listeners, listeners.Length + 1);
            listeners[listeners.Length - 1] = listener;
        }

        /// <summary>
        /// Removes only the first matching entry and copies the remaining listeners into a new
        /// array.
        /// </summary>
        public void RemoveListener(IListener listener)
        {
            var list = new List<IListener>(listeners);
            list.Remove(listener);
            listeners = list.ToArray();
        }

        /// <summary>
        /// Upserts by id: an existing entry keeps its instance and only moves, while a new one is
        /// created as T. For example, UpdatePowerPlace(7, a) creates a PowerPlaceObject with id 7,
        /// and a later UpdatePowerPlace(7, b) moves that same object to b.
        /// </summary>
        private MapObjectBase UpdateMarker<T>(int id, MapCoordinates coordinate,
            Dictionary<int, MapObjectBase> dict) where T : MapObjectBase, new()
        {
            MapObjectBase objectBase = null;

            if (dict.TryGetValue(id, out objectBase))
            {
                objectBase.SetPosition(coordinate);
            }
            else
            {
                objectBase = new T();
                objectBase.SetPosition(coordinate);
                objectBase.SetId(id);

                dict.Add(id, objectBase);
            }

            return objectBase;
        }

        /// <summary>
        /// Callbacks receive only the object just created or moved, not the whole collection.
        /// </summary>
        public interface IListener
        {
            void OnUpdatePowerPlaces(MapObjectBase mapObject);

            void OnUpdateOtherPlayers(MapObjectBase mapObject);

            void OnUpdateTreasurePlaces(MapObjectBase mapObject);
        }
    }
}
