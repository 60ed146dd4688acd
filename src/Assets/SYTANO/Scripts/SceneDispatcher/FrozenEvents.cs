/*
 * Adds the configured WebSocket event names to the freeze list in WebSocketEvents. This happens on
 * Awake when isAwake is set, or whenever Frozen is called. UnfrozenEvents removes names from the
 * same list.
 */
using Assets.NetworkApi.Scripts.WebSocket;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.SceneDispatcher
{
    /// <summary>
    /// Класс для заморозки events 
    /// </summary>
    public class FrozenEvents : MonoBehaviour
    {
        /// <summary>
        /// Имена events для заморозки.
        /// </summary>
        public string[] events;

        public bool isAwake = false;

        private void Awake()
        {
            if (isAwake)
            {
                Frozen();
            }
        }

        public void Frozen()
        {
            if (events != null)
            {
                // Init runs before any name is added, and only when there are names to add.
                WebSocketClient.Init();
                foreach (var e in events)
                {
                    WebSocketEvents.AddFreezeJsonNameEvent(e);
                }
            }
        }
    }
}
