/*
 * Tells the server which language the I2 localization manager currently uses. On Awake it sends
 * automatically only when isSendAwake is set and a current player character exists. Send can also
 * be called directly, with an optional handler that receives the server's reply.
 */
using Assets.AR_RPG.Scripts.Network;
using Assets.NetworkApi.Scripts.Api.Commands.Localization;
using System;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class SendMesageSetLanguage : MonoBehaviour
    {
        // Use this for initialization
        void Awake()
        {
            if (isSendAwake)
            {
                if (GlobalGameInfo.currentPlayerCharacterInfo != null)
                {
                    Send();
                }
            }
        }

        public bool isSendAwake;

        public void Send(System.Action<SetLanguageCommand.Reply> OnReply = null)
        {
            SetLanguageCommand.Params parameters = new SetLanguageCommand.Params
            {
                language = I2.Loc.LocalizationManager.CurrentLanguage
            };

            SetLanguageCommand command = new SetLanguageCommand(parameters);

            NetworkController.SendBackToReply(command, (SetLanguageCommand.Reply reply) =>
            {
                if (OnReply != null)
                {
                    OnReply(reply);
                }
            });
        }
    }
}
