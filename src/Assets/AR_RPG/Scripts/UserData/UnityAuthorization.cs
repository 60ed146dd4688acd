/*
 * Sends registration or login with the typed credentials through Authorization. On a zero reply
 * code it stores the returned token in GlobalApiValues and tells AuthorizationController the login
 * succeeded; otherwise it shows the reply error.
 */
using static Assets.NetworkApi.Scripts.Api.Commands.Authorization.Login;
using static Assets.NetworkApi.Scripts.Api.Commands.Authorization.Registration;
using Assets.NetworkApi.Scripts.WebSocket;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.UserData
{
    public class UnityAuthorization : MonoBehaviour
    {
        public Authorization web;
        public InputField login;
        public InputField pass;

        public AuthorizationController authorizationController;

        public void Registry()
        {
            WebSocketClient.isReconect = true;
            web.Registry(login.text, pass.text, (reply) =>
            {
                if (reply.code != 0) { web.modalWindow.ShowReplyErrorWindow(reply); return; }
                GlobalApiValues.token = reply.token;
                authorizationController.SuccessfulLoginToServer();
            });
            // Runs right after the request is sent, before the reply arrives; the credentials were
            // already read from the fields.
            ClearFields();
        }

        public void Login()
        {
            // The reconnect flag is set before either request is sent.
            WebSocketClient.isReconect = true;
            web.Login(login.text, pass.text, (reply) =>
            {
                if (reply.code != 0) { web.modalWindow.ShowReplyErrorWindow(reply); return; }
                GlobalApiValues.token = reply.token;
                authorizationController.SuccessfulLoginToServer();
            });
            ClearFields();
        }

        void ClearFields()
        {
            login.text = string.Empty;
            pass.text = string.Empty;
        }
    }
}
