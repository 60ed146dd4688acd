/*
 * Reports to the server which screen the player is on. When sendAwake is set, the InitSceneAwake
 * override sends statusString automatically. Send does the same on demand, and OnSendSetScreen
 * sends any screen name and passes the reply to an optional handler.
 */
using UnityEngine;
using Assets.AR_RPG.Scripts.Network;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.AR_RPG.Scripts.Utils;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class SendStatusPlayer : AwakeAfterCharInitBase
    {
        public bool sendAwake;

        public string statusString;

        protected override void InitSceneAwake()
        {
            if (sendAwake)
            {
                this.Send();
            }
        }

        public void Send()
        {
            this.OnSendSetScreen(statusString, reply => { });
        }

        public void OnSendSetScreen(string screenSend, System.Action<SetScreen.Reply> OnReply)
        {
            NetworkController.SendBackToReply(new SetScreen(new SetScreen.Params() { screen = screenSend }), (SetScreen.Reply reply) =>
            {
                if (OnReply != null)
                {
                    OnReply(reply);
                }
            });
        }
    }
}
