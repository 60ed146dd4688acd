/*
 * Fans out character stat updates to registered IListenerCharUpdate objects. Init must be called
 * to subscribe to the API update events. Both handlers pass each listener the character's stats,
 * and they also call OnPlayerCharUpdate when the id matches the current player character.
 * Listeners that ask for it get the current player's info replayed when they register.
 */
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.DataFromApi;
using static Assets.NetworkApi.Scripts.Api.Events.Event.EventUpdateStat;

namespace Assets.AR_RPG.Scripts.UI.UpdateEvents
{
    public static class UpdateStateHandler
    {
        /// <summary>
        /// Kept as a set, so registering the same listener twice has no effect, and AddListener
        /// then returns false.
        /// </summary>
        private static HashSet<IListenerCharUpdate> listeners = new HashSet<IListenerCharUpdate>();

        public static bool AddListener(IListenerCharUpdate listener)
        {
            // Drops a null entry left in the set before adding.
            listeners.Remove(null);
            var isAdded = listeners.Add(listener);
            if (listener.isUpdateStatToInit)
            {
                // The replay goes through OnUpdateCharInfo, so every registered listener is
                // notified again, not just the new one.
                if (GlobalGameInfo.currentPlayerCharacterInfo != null)
                {
                    OnUpdateCharInfo(GlobalGameInfo.currentPlayerCharacterInfo.objectId,
                        GlobalGameInfo.currentPlayerCharacterInfo);
                }
            }

            return isAdded;
        }

        public static bool RemoveListener(IListenerCharUpdate listener)
        {
            return listeners.Remove(listener);
        }

        public static void Init()
        {
            UpdateObjectsFromApiScripts.UpdateObjectsFromApi.OnUpdateCharInfo += OnUpdateCharInfo;
            UpdateObjectsFromApiScripts.UpdateObjectsFromApi.OnUpdateStat += OnUpdateStats;
        }

        private static void OnUpdateStats(CharInfo charInfo, EventReply eventReply)
        {
            foreach (var listener in listeners)
            {
                if (listener == null)
                {
                    continue;
                }

                listener.OnCharUpdate(charInfo.objectId, eventReply.stats);
                if (GlobalGameInfo.currentPlayerCharacterInfo != null)
                {
                    // Stat events compare the character's own id with the player's, while
                    // OnUpdateCharInfo compares its objectId argument.
                    if (charInfo.objectId == GlobalGameInfo.currentPlayerCharacterInfo.objectId)
                    {
                        listener.OnPlayerCharUpdate(charInfo.objectId, eventReply.stats);
                    }
                }
            }
        }

        private static void OnUpdateCharInfo(long objectId, CharInfo charInfo)
        {
            foreach (var listener in listeners)
            {
                if (listener == null)
                {
                    continue;
                }

                listener.OnCharUpdate(charInfo.objectId, charInfo.stats);
                if (GlobalGameInfo.currentPlayerCharacterInfo != null)
                {
                    if (objectId == GlobalGameInfo.currentPlayerCharacterInfo.objectId)
                    {
                        listener.OnPlayerCharUpdate(charInfo.objectId, charInfo.stats);
                    }
                }
            }
        }
    }
}
