/*
 * Adds four WebSocket event names to the freeze list of WebSocketEvents for battle and removes
 * them again in two separate groups, so the achievement event can be released at a different time
 * from the stat, timed effect and place events.
 */
using Assets.NetworkApi.Scripts.WebSocket;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils.FrozenUtils
{
    public class FrozeEventsUtils
    {
        public static void FrozeBattleEvents()
        {
            WebSocketEvents.AddFreezeJsonNameEvent("event.achievement_unlocked");
            WebSocketEvents.AddFreezeJsonNameEvent("event.update_stat");
            WebSocketEvents.AddFreezeJsonNameEvent("event.update_timed_effect");
            WebSocketEvents.AddFreezeJsonNameEvent("event.place_update");
        }

        public static void UnfozenStatEvent()
        {
            WebSocketEvents.RemoveFreezeJsonNameEvent("event.update_stat");
            WebSocketEvents.RemoveFreezeJsonNameEvent("event.update_timed_effect");
            WebSocketEvents.RemoveFreezeJsonNameEvent("event.place_update");
        }

        public static void UnfozenAchievementUnlockedEvent()
        {
            WebSocketEvents.RemoveFreezeJsonNameEvent("event.achievement_unlocked");
        }
    }
}
