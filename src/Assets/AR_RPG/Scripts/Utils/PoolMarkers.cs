/*
 * Keeps reusable marker instances for each GameMarkerBase.Type in a stack per type, instantiating
 * them from the matching prefab. Start fills the pool with initPoolSize copies of every prefab by
 * creating each one and passing it through ReturnObject. GetGameplayObject pops an idle marker, or
 * instantiates a new one when the stack is empty, then stops its coroutines and detaches it from
 * the pool root. ReturnObject clears the marker's press handler, calls its ResetByPool, pushes it
 * back and parks it inactive under rootPool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils
{
    /// <summary>
    /// Пул маркеров
    /// </summary>
    public class PoolMarkers :MonoBehaviour
    {
        /// <summary>
        /// Parent under which idle markers are kept while pooled.
        /// </summary>
        public Transform rootPool;
        public GameMarkerBase[] prefabs;

        /// <summary>
        /// A stack for a type is created on first use by GetStack.
        /// </summary>
        public Dictionary<GameMarkerBase.Type, Stack<GameMarkerBase>> poolDictionary = new Dictionary<GameMarkerBase.Type, Stack<GameMarkerBase>>();
        /// <summary>
        /// Number of instances built per prefab in Start; with 3 prefabs and the default 10, Start
        /// instantiates 30 markers.
        /// </summary>
        public int initPoolSize = 10;

        private void InitPool()
        {
            foreach (GameMarkerBase marker in prefabs)
            {
                for (int i = 0; i < initPoolSize; i++)
                {
                    // Prebuilt instances go through ReturnObject so they are reset, parented and
                    // deactivated exactly like returned ones.
                    ReturnObject(CreateMarker(marker.typeObject));
                }
            }
        }


        /// <summary>
        /// Builds an extra instance of the given marker's type and stacks it under rootPool, but
        /// unlike ReturnObject it neither resets nor deactivates it.
        /// </summary>
        private GameMarkerBase AddObjectToDict(GameMarkerBase marker)
        {
            GameMarkerBase marker2 = CreateMarker(marker.typeObject);
            marker2.transform.SetParent(rootPool);
            GetStack(marker.typeObject).Push(marker2);
            return marker2;
        }

        /// <summary>
        /// Получить префаб по GameObjectType
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public GameMarkerBase GetPrefabByType(GameMarkerBase.Type type)
        {
            // First throws InvalidOperationException when no prefab has this type; with several
            // matches, the earliest in the array wins.
            return prefabs.First(x=>x.typeObject==type);
        }
        private GameMarkerBase CreateMarker(GameMarkerBase.Type type)
        {
            GameMarkerBase prefab = GetPrefabByType(type);
            GameMarkerBase markerInstance = Instantiate(prefab);
            return markerInstance.GetComponent<GameMarkerBase>();
        }

        /// <summary>
        /// Получить стек объектов данного типа
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private Stack<GameMarkerBase> GetStack(GameMarkerBase.Type type)
        {
            if (poolDictionary.ContainsKey(type) == false)
            {
                poolDictionary.Add(type, new Stack<GameMarkerBase>());
            }
            return poolDictionary[type];
        }

    /// <summary>
    /// Вернуть объект с принадлежащий пулу
    /// </summary>
    /// <param name="marker"></param>
        public void ReturnObject(GameMarkerBase marker)
        {
            // Dropping the handler keeps the previous user's callback from firing for the next
            // user of this marker.
            marker.OnPressMarker = null;
            marker.ResetByPool();
            GetStack(marker.typeObject).Push(marker);
            marker.transform.SetParent(rootPool);
            // Pooled markers stay inactive: GetGameplayObject does not reactivate them, whereas
            // newly instantiated ones keep the prefab's active state.
            marker.gameObject.SetActive(false);
        }

        public GameMarkerBase GetGameplayObject(GameMarkerBase.Type type)
        {
            Stack<GameMarkerBase> poolingObjects = GetStack(type);
           GameMarkerBase marker = null;
            if (poolingObjects.Count > 0)
            {
                marker = poolingObjects.Pop();
            }
            else
            {
                marker= CreateMarker(type);
            }
            marker.StopAllCoroutines();/// На всяк пожарный- чтоб небыло старых дангл процессов коруту
            // Detaching moves the marker to the scene root, out from under rootPool.
            marker.transform.SetParent(null);
            return marker;
        }

        void Start()
        {
            // Prefilling runs in Start, so requests made earlier are served by instantiating on
            // demand.
            InitPool();
        }
    }
}
