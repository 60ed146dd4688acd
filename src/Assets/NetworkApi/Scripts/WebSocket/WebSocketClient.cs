/*
 * Runs one shared WebSocket connection that sends API commands one at a time and routes replies
 * and server events. Constructing a WWWServerCommand queues it through SendQuery. OnUpdate runs
 * each frame through UnityCallbackUpdate; once the socket is connected and no request is in
 * flight, it sends the front request with a fresh id. Socket callbacks arrive on other threads and
 * go to UpdateMessage, which completes the queued request whose id matches a result or hands
 * events to WebSocketEvents. The static constructor builds the instance and its queue, and
 * syncRoot guards the queue and currentQuery.
 */
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Events;
using Assets.NetworkApi.Scripts.Api.Scripts;
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WebSocketSharp;

namespace Assets.NetworkApi.Scripts.WebSocket
{
    public class WebSocketClient
    {
        /// <summary>
        /// Base address for every connection attempt. ConnectToServerIn appends the token query to
        /// it, so it must be set before the first command is created.
        /// </summary>
        public static string connectUrl;

        /// <summary>
        /// Gates connection attempts: ConnectToServerIn returns at once while this is false, and
        /// ReconnectIn sets it back to true.
        /// </summary>
        public static bool isReconect = true;
        /// <summary>
        /// Optional filter on outgoing JSON. When it returns false, nothing is written to the
        /// socket, though the request has already been marked Processed and stays current.
        /// </summary>
        public static Func<string, bool> OnHookSendJsonToServer;

        /// <summary>
        /// A queued request that coroutines can yield on. keepWaiting stays true until SetDone
        /// runs, either when a result with this request's id arrives or when a non-text message
        /// completes the current request.
        /// </summary>
        public class WWWServerCommand : CustomYieldInstruction, IDisposable
        {
            /// <summary>
            /// Pretty-printed copies of one request and its reply, kept for display; id is filled
            /// in only when the request is sent.
            /// </summary>
            public class DebugInfoApiQuery
            {
                public string apiName;
                public string sendJsonString;
                public string replyJsonString;
                public string prettyJsonString;
                public string errorJsonString;
                public string id;
                public Color color;
                public bool isSelect;
            }

            /// <summary>
            /// Creating the object is what sends it. The constructor captures the command's name,
            /// parameters and priority and builds debugInfo, then calls SendQuery, so every field
            /// must be set before that last call.
            /// </summary>
            public WWWServerCommand(CommandApi command)
            {
                this.command = command;
                this.paremsString = command.GetJsonWithParams();
                this.method = command.GetCommandName();
                this.priority = command.PriorityQueue;

                // sendJsonString is formatted here with the counter's current value, before
                // UpdateId assigns this request's own id, so the id it shows can differ from the
                // one actually sent.
                debugInfo = new DebugInfoApiQuery()
                {
                    apiName = method,
                    sendJsonString = PrettyJson.FormatJson(CreateFormatedString()),
                    prettyJsonString = PrettyJson.FormatJson(command.GetJsonWithParams()),
                };

                ResetTimeStart();
                error = null;

                SendQuery(this);
            }
            public DebugInfoApiQuery debugInfo { get; private set; }
            public string id { get; private set; }
            public string method { get; private set; }
            public string paremsString { get; private set; }

            /// <summary>
            /// Built on each read and embeds the static idCounterQuery rather than id. OnUpdate
            /// reads it straight after UpdateId, when the two are equal.
            /// </summary>
            public string jsonString
            {
                get
                {
                    return CreateFormatedString();
                }
            }

            public bool isDone { get; private set; }

            public string error { get; private set; }

            public string text { get; protected set; }

            public float timeStart { get; set; }

            public CommandApi command { get; private set; }

            public CommandApi.Priority priority { get; protected set; }

            /// <summary>
            /// Lets a coroutine write "yield return" on the command and resume once isDone is set.
            /// </summary>
            public override bool keepWaiting
            {
                get
                {
                    return !isDone;
                }
            }

            public void ResetTimeStart()
            {
                timeStart = Time.time;
            }

            /// <summary>
            /// Called by OnUpdate under syncRoot each time the request is sent, so a request sent
            /// again after a reconnect gets a new id. Example: with the counter at 4, the id
            /// becomes "5".
            /// </summary>
            public void UpdateId()
            {
                WebSocketClient.idCounterQuery += 1;
                id = WebSocketClient.idCounterQuery.ToString();
                debugInfo.id = id;
            }

            /// <summary>
            /// A network error takes precedence; otherwise the error is read from the reply's
            /// error.message. error becomes null when neither yields text, so callers test error
            /// for null rather than for empty.
            /// </summary>
            public void SetDone(string errorNetwork, string text)
            {
                debugInfo.replyJsonString = PrettyJson.FormatJson(text);

                if (string.IsNullOrEmpty(errorNetwork))
                {
                    debugInfo.errorJsonString = GetErrorString(text);
                }
                else
                {
                    debugInfo.errorJsonString = errorNetwork;
                }

                isDone = true;
                error = string.IsNullOrEmpty(debugInfo.errorJsonString) ? null : debugInfo.errorJsonString;
                this.text = text;

                command.UpdateStatus(CommandApi.Status.Completed);
            }

            /// <summary>
            /// Doubled braces are literal braces for string.Format. With counter 5, method
            /// "getUser" and params {"a":1}, the result is {"type": "method", "id": "5", "name":
            /// "getUser", "data": {"a":1} }.
            /// </summary>
            private string CreateFormatedString()
            {
                string formatJsonString = "{{\"type\": \"method\",  \"id\": \"{0}\",\"name\": \"{1}\",\"data\":  {2} }}";
                string result = string.Format(formatJsonString, idCounterQuery, this.method, this.paremsString);
                return result;
            }

            public void Dispose()
            {
            }
        }

        /// <summary>
        /// Set once OnUpdate is registered with UnityCallbackUpdate, so CreateUpdaterIfNeed adds
        /// the listener a single time.
        /// </summary>
        bool isInit = false;

        private WebSocketSharp.WebSocket webSocket;
        /// <summary>
        /// The request that was sent and awaits its result. While it is set and not done, OnUpdate
        /// sends nothing else.
        /// </summary>
        private WWWServerCommand currentQuery;

        /// <summary>
        /// Shared counter behind every request id; it only grows, and only UpdateId increments it.
        /// </summary>
        static int idCounterQuery;
        static WebSocketClient instance;

        static WebSocketEvents events = new WebSocketEvents();
        /// <summary>
        /// True from the start of a connection attempt until OnClose, so repeated calls during a
        /// pending ConnectAsync do not open a second socket.
        /// </summary>
        public static bool startConnect = false;


        public static ActionThreadSafe<CloseEventArgs> OnCloseConnection;

        /// <summary>
        /// Runs before any static member is used, so instance and allWorkRequests exist for every
        /// static entry point.
        /// </summary>
        static WebSocketClient()
        {
            if (instance == null)
                instance = new WebSocketClient();

            instance.Clear();
        }

        float timeoutReconnectServer = 1f;
        float oldReconnect = float.MinValue;
        /// <summary>
        /// Holds both pending requests and requests that were sent but not yet answered, front
        /// first; Max priority requests are pushed to the front.
        /// </summary>
        private LinkedList<WWWServerCommand> allWorkRequests;

        private void Clear()
        {
            currentQuery = null;
            allWorkRequests = new LinkedList<WWWServerCommand>();
        }

        #region Api & event

        /// <summary>
        /// Feeds a locally built event JSON through the same queue as server events, marked as
        /// custom. The updater is needed because queued events are only dispatched from OnUpdate.
        /// </summary>
        public static void SendCustomEventMessage(string message)
        {
            instance.CreateUpdaterIfNeed();
            events.OnEventJson(message, true);
        }

        public static void RemoveAllEventListeners()
        {
            events.RemoveAllEventListeners();
        }

        public static void AddEventListener(WebSocketEvent eventListener)
        {
            events.AddListener(eventListener);
        }

        public static void RemoveEventListener(WebSocketEvent eventListener)
        {
            if (events != null && eventListener != null)
            {
                events.RemoveListener(eventListener);
            }
        }

        /// <summary>
        /// Closes the socket only when it is open, and logs it. ForceDisconnect instead closes any
        /// existing socket.
        /// </summary>
        public static void ForceDisconnectWithoutReconnection()
        {
            if (instance != null)
            {
                instance.ForceDisconnectWithoutReconnectionIn();
            }
        }

        public static void ForceDisconnect()
        {
            if (instance != null)
            {
                instance.ForceDisconnectIn();
            }
        }

        public void ForceDisconnectIn()
        {
            if (webSocket != null)
            {
                webSocket.Close();
            }
        }

        private void ForceDisconnectWithoutReconnectionIn()
        {
            if (webSocket != null && webSocket.IsConnected)
            {
                Debug.Log("ForceDisconnect");
                webSocket.Close();
            }
        }

        static void SendQuery(WWWServerCommand request)
        {
            if (instance == null)
                instance = new WebSocketClient();

            instance.SendQueryInternal(request);
        }

        /// <summary>
        /// The connection attempt starts before queuing, and the request waits in the list until
        /// OnUpdate sees an open socket.
        /// </summary>
        void SendQueryInternal(WWWServerCommand request)
        {
            CreateUpdaterIfNeed();

            ConnectToServerIn(connectUrl);

            lock (syncRoot)
            {
                // A Max request goes to the front and clears currentQuery, so the next OnUpdate
                // sends it at once. The displaced request stays in the list and, if still not done
                // when it reaches the front, is sent again with a new id.
                if (request.priority == CommandApi.Priority.Max)
                {
                    currentQuery = null;
                    allWorkRequests.AddFirst(request);
                }
                else
                {
                    allWorkRequests.AddLast(request);
                }
            }
            request.command.UpdateStatus(CommandApi.Status.WaitingInQueue);
        }

        /// <summary>
        /// Returns websocket-sharp's send counters, or an empty CountData when no socket exists
        /// yet.
        /// </summary>
        public static WebSocketSharp.WebSocket.CountData GetCountSendBytes()
        {
            if (instance != null && instance.webSocket != null)
                return instance.webSocket.sendByte;
            return new WebSocketSharp.WebSocket.CountData();

        }

        public static void Reconnect()
        {
            instance.ReconnectIn();
        }

        /// <summary>
        /// The in-flight request goes back to WaitingInQueue and is dropped as current, so once
        /// reconnected OnUpdate sends it again with a new id; it stays in the list throughout.
        /// </summary>
        private void ReconnectIn()
        {
            isReconect = true;

            if (currentQuery != null)
            {
                currentQuery.command.UpdateStatus(CommandApi.Status.WaitingInQueue);
            }

            currentQuery = null;

            ConnectToServerIn(connectUrl);
        }

        /// <summary>
        /// Does nothing while reconnection is off or an attempt is pending, and keeps a socket that
        /// is already open.
        /// </summary>
        private void ConnectToServerIn(string url)
        {
            if (!isReconect || startConnect)
                return;

            if (webSocket == null || !webSocket.IsConnected)
            {
                startConnect = true;
                Debug.Log("ConnectToServerIn");
                CreateUpdaterIfNeed();

                if (webSocket != null && webSocket.IsConnected)
                {
                    DisconnectEventsWebSocket(webSocket);
                    webSocket.Close();
                }

                url += "?token=" + GlobalApiValues.token;

                webSocket = new WebSocketSharp.WebSocket(url);

                ConnectEventsWebSocket(webSocket);

                // ConnectAsync returns at once. OnOpen or OnClose report the outcome on a socket
                // thread, and OnClose clears startConnect so a later call can retry.
                webSocket.ConnectAsync();
            }
        }

        /// <summary>
        /// Handlers are attached before connecting so no callback from the new socket is missed.
        /// </summary>
        private void ConnectEventsWebSocket(WebSocketSharp.WebSocket webSocketIn)
        {
            webSocketIn.OnOpen += OnOpen;
            webSocketIn.OnMessage += OnMessage;
            webSocketIn.OnError += OnError;
            webSocketIn.OnClose += OnClose;
        }

        private void DisconnectEventsWebSocket(WebSocketSharp.WebSocket webSocketIn)
        {
            webSocketIn.OnOpen -= OnOpen;
            webSocketIn.OnMessage -= OnMessage;
            webSocketIn.OnError -= OnError;
            webSocketIn.OnClose -= OnClose;
        }

        object syncRoot = new object();
        /// <summary>
        /// Socket callbacks arrive on websocket-sharp's threads. syncRoot serialises them with
        /// OnUpdate, which runs on the Unity main thread.
        /// </summary>
        private void OnClose(object sender, CloseEventArgs closeEventArgs)
        {
            lock (syncRoot)
            {
                Debug.Log("OnClose - " + closeEventArgs.Reason);
                startConnect = false;
                // This throws if OnCloseConnection was never assigned, because it is invoked
                // without a null check.
                OnCloseConnection.Invoke(closeEventArgs);
            }
        }

        /// <summary>
        /// jsonText is empty here, so UpdateMessage returns without touching any request, and the
        /// error completes nothing.
        /// </summary>
        private void OnError(object sender, ErrorEventArgs errorEventArgs)
        {
            lock (syncRoot)
            {
                UpdateMessage(errorEventArgs.Message, string.Empty);
            }
        }

        private void OnMessage(object sender, MessageEventArgs messageEventArgs)
        {
            // A text message is not read under syncRoot: UpdateMessage takes syncRoot for a result only, so
            // an event never waits for the events' lock while holding syncRoot.
            if (messageEventArgs.IsText)
            {
                OnReturnMessage(null, messageEventArgs.Data);
                return;
            }
            // Binary frames complete the current request with an error, since only text JSON is
            // parsed.
            lock (syncRoot)
            {
                currentQuery.SetDone("No text don t support.", string.Empty);
                Debug.LogError("No text don t support.");
            }
        }


        private void OnOpen(object sender, EventArgs eventArgs)
        {
            lock (syncRoot)
            {
                Debug.Log("Open");
            }
        }

        private void CreateUpdaterIfNeed()
        {
            if (!isInit)
            {
                isInit = true;
                UnityCallbackUpdate.AddListener(OnUpdate);
            }
        }

        /// <summary>
        /// Parses a message and acts on its type. "result" completes the queued request with the
        /// same id: {"type":"result","id":"5",...} completes the request sent as id 5. "event" goes
        /// to WebSocketEvents. Empty text, or a message with no type or another type, is ignored.
        /// </summary>
        private void UpdateMessage(string error, string jsonText)
        {
            if (!string.IsNullOrEmpty(jsonText))
            {
                JsonData jd = JsonMapper.ToObject(jsonText);

                if (jd.Keys.Contains("type"))
                {
                    string type = jd["type"].GetString();

                    if (type == "result")
                    {
                        string id = jd["id"].GetString();

                        lock (syncRoot)
                        {
                            // Searches the whole list, not only currentQuery, so a late reply to a
                            // displaced request still completes it.
                            WWWServerCommand serverCommand = allWorkRequests.FirstOrDefault(x => x.id == id);

                            if (serverCommand != null)
                            {
                                serverCommand.SetDone(error, jsonText);
                                if (currentQuery == serverCommand)
                                    currentQuery = null;
                                allWorkRequests.Remove(serverCommand);
                            }
                            else
                                Debug.LogError("Error find id in Querys array.");
                        }
                    }
                    else if (type == "event")
                    {
                        events.OnEventJson(jsonText);
                    }
                }
            }
        }

        /// <summary>
        /// Returns error.message from a reply, or empty when there is none; a failure while reading
        /// the error object is logged and also yields empty.
        /// </summary>
        private static string GetErrorString(string jsonString)
        {
            JsonData jd = JsonMapper.ToObject(jsonString);
            try
            {
                if (jd.Keys.Contains("error"))
                {
                    JsonData data = jd["error"];
                    string message = data["message"].GetString();
                    return message;
                }

            }
            catch (Exception e)
            {
                Debug.LogWarning(e.Message);
            }

            return string.Empty;
        }

        /// <summary>
        /// Entry point for text frames from OnMessage; it can also be called from outside with a
        /// reply or event JSON.
        /// </summary>
        public static void OnReturnMessage(string error, string jsonText)
        {
            instance.UpdateMessage(error, jsonText);
        }

        /// <summary>
        /// webSocket is expected to be open here; OnUpdate calls this only after checking
        /// IsConnected.
        /// </summary>
        private void SendJsonToServer(string json)
        {
            if (OnHookSendJsonToServer == null || OnHookSendJsonToServer(json))
            {
                webSocket.SendAsync(json, null);
            }
        }

        /// <summary>
        /// Runs each frame on the main thread. A request is sent only when the socket is connected
        /// and none is in flight, so at most one request awaits a result at a time.
        /// </summary>
        private void OnUpdate(UnityCallbackUpdate unityCallbackUpdate)
        {
            ApiDebuger.UpdateCountQuery(this.allWorkRequests.Count);
            lock (syncRoot)
            {
                if (webSocket != null && webSocket.IsConnected)
                {
                    if (null == currentQuery || currentQuery.isDone)
                    {
                        // When no request is current, removing null finds nothing, so this only
                        // drops a finished request.
                        allWorkRequests.Remove(currentQuery);

                        if (allWorkRequests.Count > 0)
                        {
                            currentQuery = allWorkRequests.FirstOrDefault(x => x != null);

                            if (currentQuery != null)
                            {
                                currentQuery.UpdateId();
                                currentQuery.command.UpdateStatus(CommandApi.Status.Processed);
                                SendJsonToServer(currentQuery.jsonString);
                            }
                        }
                    }
                }

                // Finished requests are purged even while disconnected.
                if (allWorkRequests.Count > 0)
                {
                    // A copy is iterated because removing from the LinkedList while enumerating it
                    // would throw.
                    WWWServerCommand[] requestsSnapshot = allWorkRequests.ToArray();
                    foreach (WWWServerCommand check in requestsSnapshot)
                    {
                        if (check.isDone)
                        {
                            allWorkRequests.Remove(check);
                        }
                    }
                }
            }

            // Events are dispatched outside syncRoot. They rely on WebSocketEvents' own lock instead.
            events.UpdateCustom();
        }

        /// <summary>
        /// Makes sure the instance exists; the static constructor normally creates it already.
        /// </summary>
        public static void Init()
        {
            if (instance == null)
                instance = new WebSocketClient();
        }

        public static bool IsConnected()
        {
            if (instance == null)
                instance = new WebSocketClient();

            return instance.webSocket != null && instance.webSocket.IsConnected;
        }
        #endregion
    }
}
