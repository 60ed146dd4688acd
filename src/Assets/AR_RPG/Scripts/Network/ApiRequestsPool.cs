using System;
using System.Collections.Generic;
using System.Linq;
using Assets.NetworkApi.Scripts.Api;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Network
{
    /// <summary>
    /// Пул коннекторов
    /// </summary>
    public class ApiRequestsPool : MonoBehaviour
    {
        /// <summary>
        /// Префаб коннектора
        /// </summary>
        public Transform apiRequestPref;

        /// <summary>
        /// Массив коннекторов
        /// </summary>
        public List<ApiRequestWWW> listApis = new List<ApiRequestWWW>();
        
        /// <summary>
        /// Сколько создавать коннекторов в пуле
        /// </summary>
        public int initSize = 10;

        public Action<bool, string> OnError;

        /// <summary>
        /// Пулл запросов
        /// </summary>
        void CreateArrayRequests()
        {
            // Runs once from Awake; the pool never grows later, so at most initSize requests run
            // at once, and zero or less leaves it empty.
            for (int i = 0; i < initSize; i++)
            {
                var requestTransform = Instantiate(apiRequestPref);
                var request = requestTransform.GetComponent<ApiRequestWWW>();
                // Every pooled request reports errors through this pool's single OnError.
                request.OnError = OnErrorEvent;
                listApis.Add(request);
                requestTransform.parent = transform;
            }
        }

        private void OnErrorEvent(bool isNetwork, string reason)
        {
            // Errors raised while no handler is subscribed are dropped.
            if (OnError != null)
            {
                OnError(isNetwork,reason);
            }
        }

        /// <summary>
        /// Закончены ли все запросы
        /// </summary>
        /// <returns></returns>
        public bool IsAllRequestsFinished()
        {
            // True for an empty pool.
            return listApis.All(x => !x.inProcess);
        }

        /// <summary>
        /// В пуле есть свободный запрос
        /// </summary>
        /// <returns></returns>
        public bool IsAllRequestsUsing()
        {
            // Despite the name, returns true when at least one request is free, and false for an
            // empty pool.
            return listApis.Any(x => x.inProcess == false);
        }

        /// <summary>
        /// Найти свободный запрос
        /// </summary>
        /// <returns></returns>
        public ApiRequestWWW FindFreeRequest()
        {
            // Returns null when every request is busy or the pool is empty; callers must check.
            return listApis.FirstOrDefault(x => x.inProcess == false);
        }

        private void Awake()
        {
            CreateArrayRequests();
        }
    }
}
