/*
 * Runs one request at a time on a Unity component and reports the outcome through OnEndSendData.
 * HTTPS requests go through WWW and socket requests through a WWWServerCommand. Each send first
 * stops every coroutine on the component, which drops any request or timer still running. For
 * HTTPS, a parallel timer abandons the request if it has not finished within the command's
 * timeout, and whichever finishes first stops the other. Both paths end in OnAction, which records
 * the error and decides whether it counts as a network error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.NetworkApi.Scripts.Api.Scripts;
using static Assets.NetworkApi.Scripts.WebSocket.WebSocketClient;
using LitJson;
using UnityEngine;

namespace Assets.NetworkApi.Scripts.Api
{
    public class PostWWW : MonoBehaviour
    {
        public Action<ApiRequestWWW.ErrorContext, string> OnEndSendData;
        WWW www;
        CommandApi commandApi;
        WWWServerCommand webSocketCommand;
        string _lastNetworkError;
        bool isNetError;
        /// <summary>
        /// True while an HTTPS or socket request is outstanding. Both references are cleared when
        /// their request ends.
        /// </summary>
        public bool inProcess => www != null || webSocketCommand != null;
        /// <summary>
        /// When the last failure was a network error, a fixed message replaces the raw error text.
        /// </summary>
        public string lastNetworkError => isNetError ? "Ошибка сети, проверьте соединение" : _lastNetworkError;

        /// <summary>
        /// Seconds TimeoutCheck waits before giving up. Each HTTPS command overwrites it with its
        /// own TimeoutDisconnect.
        /// </summary>
        public float timeoutDisconnect = 10;

        public void SendToHttps(CommandApi command, string token = "")
        {
            StopAllCoroutines();
            StartCoroutine(ISendToHttps(command, token));
        }

        public void SendToWebSocket(CommandApi command)
        {
            StopAllCoroutines();
            StartCoroutine(ISendWebSocket(command));
        }

        public IEnumerator ISendWebSocket(CommandApi commandApi)
        {
            webSocketCommand = new WWWServerCommand(commandApi);
            // Waits on the server command as a yield instruction, then reports its error and text.
            yield return webSocketCommand;
            OnAction(webSocketCommand.error, webSocketCommand.text);
            webSocketCommand = null;
        }

        public IEnumerator ISendToHttps(CommandApi command, string token)
        {
            this.commandApi = command;
            // Status moves to WaitingInQueue, then to Processed just before the request starts,
            // then to Completed when it ends or times out.
            command.UpdateStatus(CommandApi.Status.WaitingInQueue);
            var jsonFromClass = command.GetJsonParams();
            var fullUrl = command.GetUrlWithCommand("https://game.example/api/v1");
            Debug.Log(fullUrl);
            timeoutDisconnect = command.TimeoutDisconnect;
            var headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json;charset=\"utf-8\"");
            headers.Add("Device-Id", GlobalApiValues.device_id);
            if (!string.IsNullOrEmpty(token))
                headers.Add("Token", token);
            if (string.IsNullOrEmpty(jsonFromClass))
                jsonFromClass = "{}";
            Debug.Log(jsonFromClass);
            var formData = System.Text.Encoding.UTF8.GetBytes(jsonFromClass);
            // The timer starts before www is assigned. It reads www only after its wait.
            StartCoroutine(TimeoutCheck());
            command.UpdateStatus(CommandApi.Status.Processed);
            if (string.IsNullOrEmpty(jsonFromClass))
                www = new WWW(fullUrl, null, headers);
            else
                www = new WWW(fullUrl, formData, headers);
            yield return www;
            // www is null here when TimeoutCheck or FoceStop cleared it first, and the late result
            // is then dropped.
            if (www != null)
            {
                Debug.Log(www.text);
                Debug.Log(www.error);
                string err = www.error, text = www.text;
                www = null;
                // Stops TimeoutCheck so it cannot report this request a second time.
                StopAllCoroutines();
                command.UpdateStatus(CommandApi.Status.Completed);
                OnAction(err, text);
            }
        }

        IEnumerator TimeoutCheck()
        {
            yield return new WaitForSeconds(timeoutDisconnect);

            if (www != null && www.progress < 1f)
            {
                StopAllCoroutines();
                www = null;
                commandApi.UpdateStatus(CommandApi.Status.Completed);
                // Text is empty here, so the timeout is reported as a network error.
                OnAction("Disconnect timeout", string.Empty);
            }
        }

        void OnAction(string error, string text)
        {
            _lastNetworkError = error;
            // A network error is an error with no body, as with ("Disconnect timeout", ""). An
            // error that arrives with response text is passed on as a server reply.
            isNetError = !string.IsNullOrEmpty(error) && string.IsNullOrEmpty(text);
            if (OnEndSendData != null)
            {
                ApiRequestWWW.ErrorContext err = new ApiRequestWWW.ErrorContext();
                err.isNetworkError = isNetError;
                err.command = commandApi;
                err.reason = error;
                OnEndSendData(err, text);
            }
        }

        /// <summary>
        /// Reports the text as a success with an empty error, so isNetError becomes false.
        /// </summary>
        public void OnActionFake(string text)
        {
            OnAction(string.Empty, text);
        }

        /// <summary>
        /// Abandons the current HTTPS request and its timer without calling OnEndSendData.
        /// </summary>
        public void FoceStop()
        {
            StopAllCoroutines();
            www = null;
        }
    }
}
