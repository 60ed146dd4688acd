/*
 * Shows the result of a battle named by a push notification when this object is enabled. OnEnable
 * flags the push controller as played and, if GlobalGameInfo holds a battle id other than -1, asks
 * NetworkCommands for that battle's result. The reply clears the stored id and, only on code 0, is
 * shown in BattleController's result window.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.UserData;

using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.PushNotification;
using Assets.AR_RPG.Scripts.Utils;
using static Assets.NetworkApi.Scripts.Api.Commands.Game.GetBattleResult;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.GameControllerScripts
{
    public class ShowResultPushBattle : MonoBehaviour
    {
        public Network.NetworkCommands networkCommands;

        private void OnEnable()
        {
            AccessController<PushNotificationController>.instance.isPlayed = true;
            // -1 marks that no push battle is waiting.
            if (GlobalGameInfo.battleIdFromPush != -1)
            {
                GetBattleResult();
            }
        }

        private void GetBattleResult()
        {
            networkCommands.OnGetBattleResult(GlobalGameInfo.battleIdFromPush,reply =>
            {
                // The id is reset on every reply, success or not, so enabling the object again
                // does not request the same battle twice.
                GlobalGameInfo.battleIdFromPush = -1;


                if (reply.code == 0) // OK
                {
                    ShowResult(reply);
                }

            });
        }

        /// <summary>
        /// Shows the battle in the arena's result window: the player's own entry of the result
        /// (fighters and result share their order) and the winner by character id.
        /// </summary>
        private void ShowResult(Reply reply)
        {
            // Requires the active character to be among the fighters: if it is not, playerIndex is
            // -1 and reply.result[-1] throws. winerIndex may be -1 and is passed on unchanged.
            int playerIndex = System.Array.FindIndex(reply.fighters, x => x.characterId == GlobalGameInfo.activeCharacterId);
            int winerIndex = System.Array.FindIndex(reply.fighters, x => x.characterId == reply.winnerId);
            var result = reply.result[playerIndex];
            // Broken items are always sent as an empty array; gains, losses and experience come
            // from the player's own result entry.
            var battleResultData = new EventBattleInfo.BattleResultData()
            {
                gained = result.gain.items,
                droppedItems = result.loss.items,
                brokenItems = new EventBattleInfo.ItemData[0],
                exp = result.gain.exp
            };
            var windowResultBattle = AccessController<BattleController>.instance.windowResultBattle;
            windowResultBattle.ShowWindow(battleResultData, playerIndex, winerIndex);
            windowResultBattle.OnClose = OnCloseWindowResult;
        }

        private void OnCloseWindowResult()
        {
        
        }
       
    }
}
