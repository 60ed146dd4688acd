using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.UserData;

using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.PushNotification;
using Assets.AR_RPG.Scripts.Utils;
using static Assets.NetworkApi.Scripts.Api.Commands.Game.GetBattleResult;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.GameControllerScripts
{
    public class ShowResultPushBattle : MonoBehaviour
    {
        public Network.NetworkCommands networkCommands;

        private void OnEnable()
        {
            // Marking the push as played happens on every enable, even when there is no battle id
            // to report.
            AccessController<PushNotificationController>.instance.isPlayed = true;
            // -1 is the "no battle pending" marker; any other value is an id taken from a push
            // notification.
            if (GlobalGameInfo.battleIdFromPush != -1)
            {
                GetBattleResult();
            }
        }

        private void GetBattleResult()
        {
            networkCommands.OnGetBattleResult(GlobalGameInfo.battleIdFromPush,reply =>
            {
                // Reset before the reply code is checked, so a failed request is not retried on
                // the next enable.
                GlobalGameInfo.battleIdFromPush = -1;


                if (reply.code == 0) // OK
                {
                }

            });
        }

        private void OnCloseWindowResult()
        {
        
        }
       
    }
}
