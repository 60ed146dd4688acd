/*
 * Removes the configured WebSocket event names from the WebSocketEvents freeze list, undoing what
 * FrozenEvents added. This runs on Awake when isAwake is set, or whenever UnFrozen is called.
 */
using Assets.NetworkApi.Scripts.WebSocket;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.SceneDispatcher
{
    /// <summary>
    /// Класс для разморозки events 
    /// </summary>
    public class UnfrozenEvents : MonoBehaviour
    {
        /// <summary>
        /// Имена events для разморозки.
        /// </summary>
        public string[] events;
        public bool isAwake = false;
        
        private void Awake()
        {
            if (isAwake)
            {
                UnFrozen();
            }
        }

        public void UnFrozen()
        {
            // A null list does nothing; unlike FrozenEvents, this does not call
            // WebSocketClient.Init.
            if (events != null)
            {
                foreach (var e in events)
                {
                    WebSocketEvents.RemoveFreezeJsonNameEvent(e);
                }
            }
        }
    }
}
