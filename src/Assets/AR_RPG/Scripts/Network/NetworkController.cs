using System;
using System.Collections;
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api;
using Assets.NetworkApi.Scripts.Api.Scripts;
using Assets.NetworkApi.Scripts.WebSocket;
using UnityEngine;
using WebSocketSharp;

namespace Assets.AR_RPG.Scripts.Network
{
    /// <summary>
    /// Sends every command through the pool of ApiRequestWWW. A request made while every
    /// connector is busy waits in a queue, so none is lost. A network error or a closed socket
    /// raises OnErrorNetwork and shows the disconnect window; the socket reconnects after
    /// reconnectDelay seconds unless reconnection is off.
    /// </summary>
    public class NetworkController : MonoBehaviour
    {
        public static NetworkController instance { get; private set; }

        /// <summary>
        /// The disconnect window is shown only while this is true (ban and another device's login
        /// turn it off).
        /// </summary>
        public static bool isShowDisconnect = true;

        public static event Action<string> OnErrorNetwork;

        public ApiRequestsPool apiRequestsPool;
        public GameObject disconnectWindow;
        public float reconnectDelay = 2f;

        readonly Queue<Action<ApiRequestWWW>> waitingRequests = new Queue<Action<ApiRequestWWW>>();

        public void Init()
        {
            instance = this;
            apiRequestsPool.OnError = OnErrorRequest;
            WebSocketClient.OnCloseConnection = new ActionThreadSafe<CloseEventArgs>();
            WebSocketClient.OnCloseConnection.SetAction(OnCloseConnection);
        }

        public static void SendBackToReply<T>(CommandApi command, Action<T> OnBackReply) where T : BaseReply, new()
        {
            instance.waitingRequests.Enqueue(request => request.SendBackToReply<T>(command, reply =>
            {
                if (reply.error != -100)
                    instance.HideDiconnectWindowIfNeed();
                if (OnBackReply != null)
                    OnBackReply(reply);
            }));
            instance.SendWaitingRequests();
        }

        /// <summary>
        /// Ends after the reply callback has run.
        /// </summary>
        public static IEnumerator SendBackToReplyByEnumerator<T>(CommandApi command, Action<T> OnBackReply) where T : BaseReply, new()
        {
            bool isEnd = false;
            SendBackToReply<T>(command, reply =>
            {
                isEnd = true;
                if (OnBackReply != null)
                    OnBackReply(reply);
            });
            while (!isEnd)
                yield return null;
        }

        public void HideDiconnectWindowIfNeed()
        {
            if (disconnectWindow != null && disconnectWindow.activeSelf)
                disconnectWindow.SetActive(false);
        }

        void ShowDisconnectWindowIfNeed()
        {
            if (isShowDisconnect && disconnectWindow != null)
                disconnectWindow.SetActive(true);
        }

        void SendWaitingRequests()
        {
            while (waitingRequests.Count > 0)
            {
                var request = apiRequestsPool.FindFreeRequest();
                if (request == null)
                    return;
                waitingRequests.Dequeue()(request);
            }
        }

        private void Update()
        {
            SendWaitingRequests();
        }

        void OnErrorRequest(bool isNetworkError, string reason)
        {
            if (!isNetworkError)
                return;
            if (OnErrorNetwork != null)
                OnErrorNetwork(reason);
            ShowDisconnectWindowIfNeed();
        }

        void OnCloseConnection(CloseEventArgs closeEventArgs)
        {
            if (OnErrorNetwork != null)
                OnErrorNetwork(closeEventArgs.Reason);
            ShowDisconnectWindowIfNeed();
            CancelInvoke("Reconnect");
            Invoke("Reconnect", reconnectDelay);
        }

        /// <summary>
        /// Not while the login has turned reconnection off (WebSocketClient.isReconect).
        /// </summary>
        void Reconnect()
        {
            if (WebSocketClient.isReconect)
                WebSocketClient.Reconnect();
        }
    }
}
