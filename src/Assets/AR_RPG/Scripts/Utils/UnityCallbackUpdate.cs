using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils
{
    /// <summary>
    /// Calls its listeners on the main thread every frame. The object is made on the first
    /// AddListener and lives across scenes; the list is locked, so the socket's thread may add.
    /// </summary>
    public class UnityCallbackUpdate : MonoBehaviour
    {
        static UnityCallbackUpdate instance;
        static readonly object synx = new object();
        static List<Action<UnityCallbackUpdate>> listeners = new List<Action<UnityCallbackUpdate>>();

        public static void AddListener(Action<UnityCallbackUpdate> listener)
        {
            lock (synx)
            {
                listeners.Add(listener);
                if (instance == null)
                {
                    var go = new GameObject("UnityCallbackUpdate");
                    instance = go.AddComponent<UnityCallbackUpdate>();
                    DontDestroyOnLoad(go);
                }
            }
        }

        private void Update()
        {
            Action<UnityCallbackUpdate>[] current;
            lock (synx)
            {
                current = listeners.ToArray();
            }
            foreach (var listener in current)
                listener(this);
        }
    }
}
