/*
 * Sends API commands through one PostWWW component and turns the raw JSON answers into typed
 * replies. The command's protocol decides whether the request goes over WebSocket or HTTPS.
 * SendBackToReply builds a reply handler, records debug info, and passes the handler to
 * SendToWebSocket or SendToNet. Those methods store the handler on the shared PostWWW and start
 * the send only when no other request is in progress. The coroutine wrapper turns the callback
 * into a wait that a caller can yield on. Network and parse failures are reported twice: through
 * Error, and as a reply with a negative error code passed to the reply callback.
 */
using System;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Scripts;
using static Assets.NetworkApi.Scripts.WebSocket.WebSocketClient;
using static Assets.NetworkApi.Scripts.WebSocket.WebSocketClient.WWWServerCommand;
using Assets.NetworkApi.Scripts.WebSocket;
using System.Collections;
using System.IO;
using UnityEngine;

namespace Assets.NetworkApi.Scripts.Api
{
    public class ApiRequestWWW : MonoBehaviour
    {
        
        /// <summary>
        /// Log file name given to commands. SendToNet passes it unchanged, while the WebSocket path
        /// forces a .txt extension through GetLogFileName.
        /// </summary>
        [Header("Debug")]
        public string _nameLogFile = "logWebApi.txt";
        /// <summary>
        /// Receives only the network flag and the reason. Error raises it after OnErrorRetContext.
        /// </summary>
        public Action<bool, string> OnError;

        /// <summary>
        /// Receives the whole ErrorContext, including the command and, when one was built, the
        /// reply.
        /// </summary>
        public Action<ErrorContext> OnErrorRetContext;
        /// <summary>
        /// Mirrors the shared PostWWW flag. While it is true, SendToNet and SendToWebSocket log a
        /// message and send nothing, so there is only one request at a time per component.
        /// </summary>
        public bool inProcess
        {
            get { return _postWWW.inProcess; }
        }

        public string lastNetworkError
        {
            get { return _postWWW.lastNetworkError; }
        }

        /// <summary>
        /// Passed to Error. baseReply stays null when a send is refused for lack of a token.
        /// </summary>
        public class ErrorContext
        {
            public bool isNetworkError;
            public CommandApi command;
            public BaseReply baseReply;
            public string reason;
        }

        /// <summary>
        /// Created in Awake when it is not assigned in the inspector. Every send of this component
        /// shares it, so its stored handler and in-process flag belong to one request at a time.
        /// </summary>
        public PostWWW _postWWW;

        public void ForceStop()
        {
            _postWWW.FoceStop();
        }

        /// <summary>
        /// Subclasses may override this to change how failures are reported.
        /// </summary>
        protected virtual void Error(ErrorContext error)
        {
            if (OnErrorRetContext != null)
            {
                OnErrorRetContext(error);
            }
            if (OnError != null)
            {
                OnError(error.isNetworkError, error.reason);
            };
            
           
        }

        private string fullUrl;
        /// <summary>
        /// Coroutine wrapper. It waits one frame, then polls every frame and ends when the
        /// reply callback has run, or at once with an error reply (-100) when the request is not sent.
        /// </summary>
        public virtual IEnumerator SendBackToReplyByEnumerator<T>(CommandApi command, Action<T> OnBackReply) where T : BaseReply, new()
        {
            
            // Yielding first means nothing is sent during the frame in which the coroutine starts.
            yield return null;
            bool isEnd = false;
            T reply = null;
            // Matches the two cases in which the send methods do nothing: PostWWW is busy, or a
            // non-WebSocket command needs a token and none is set.
            if (_postWWW.inProcess || (command.TypeProtocol != CommandApi.Protocol.WebSocket && command.IsNeedToken && string.IsNullOrEmpty(GlobalApiValues.token)))
            {
                // Not sent, so the callback below never runs: the caller gets an error reply.
                reply = new T();
                reply.error = -100;
                reply.details = "Request not sent";
                reply.message = "Request not sent";
                isEnd = true;
            }
            // Called even in the not-sent case. In the token case, SendToNet also raises Error
            // with the missing-session reason.
            SendBackToReply<T>(command, (t) =>
            {
                reply = t;
                isEnd = true;

            });

            while (isEnd==false)
            {
                yield return null;
            }

            if (OnBackReply!=null)
            {
                OnBackReply(reply);
            }

        }

        /// <summary>
        /// Parses the answer as T and always gives OnBackReply a T once the handler runs, including
        /// on network or parse failure. Callers must check reply.error.
        /// </summary>
        public virtual void SendBackToReply<T>(CommandApi command, Action<T> OnBackReply) where T : BaseReply, new()
        {
            command.logFile = GetLogFileName();
            

            DebugInfoApiQuery debugInfoApiQuery = CreateDebugInfoApi<T>(command);
            // Three outcomes: a parsed reply, a parse failure with error -101, or a network
            // failure with error -100.
            Action<ErrorContext, string> OnEndSendData = (errorContext, json) =>
            {
                T reply = new T();

                if (errorContext.isNetworkError == false)
                {
                    // Fills reply by ref. False means the json could not be read into T, which
                    // leads to the parser-error branch below.
                    if (command.TryCreateReplyFromJson(ref reply, json))
                    {
                        debugInfoApiQuery.replyJsonString = PrettyJson.FormatJson(json);
                        // A nonzero error is reported by the server. Error runs only when OnError
                        // is assigned, so a listener on OnErrorRetContext alone does not hear
                        // these.
                        if (reply.error != 0 && OnError != null)
                        {


                            ErrorContext ec = new ErrorContext()
                            {
                                isNetworkError = false,
                                baseReply = reply,
                                command = command,
                                reason = reply.message

                            };
                            Error(ec);
                        }

                        // The reply goes to the caller whether or not error is zero.
                        if (OnBackReply != null)
                        {

                                OnBackReply(reply);
                            
                            
                        }

                    }
                    else
                    {
                        // The unparsed text is kept pretty-printed, and the error field of the
                        // debug entry is marked with the ERROR string.
                        debugInfoApiQuery.prettyJsonString = PrettyJson.FormatJson(json);
                        debugInfoApiQuery.errorJsonString = Strings.ERROR;
                        reply.error = -101;
                        reply.details = "Json parser error";
                        reply.message = "Json parser error";
                        ErrorContext ec = new ErrorContext()
                        {
                            isNetworkError = false,
                            baseReply = reply,
                            command = command,
                            reason = Strings.ERROR_PARSER

                        };
                        Error(ec);
                        if (OnBackReply != null)
                        {
                            OnBackReply(reply);
                        }
                    }
                }
                else
                {

                    // Error receives the context supplied by the sender unchanged, while the
                    // caller gets a fresh reply with error -100.
                    debugInfoApiQuery.replyJsonString = "Network error";
                    reply.error = -100;
                    reply.details = "Network error";
                    reply.message = "Network error";
                    ErrorContext ec = new ErrorContext()
                    {
                        isNetworkError = false,
                        baseReply = reply,
                        command = command,
                        reason = reply.message

                    };
                    Error(errorContext);
                    if (OnBackReply != null)
                    {
                        OnBackReply(reply);
                    }
                }



            };

            // Same dispatch rule as Send. The handler above only runs if the chosen path actually
            // starts a send.
            if (command.TypeProtocol == CommandApi.Protocol.WebSocket)
                SendToWebSocket(command, OnEndSendData);
            else
                SendToNet(command, OnEndSendData);
        }

        /// <summary>
        /// The returned entry is logged before sending, and the reply handler later fills in its
        /// reply or error fields on this same object.
        /// </summary>
        private static DebugInfoApiQuery CreateDebugInfoApi<T>(CommandApi command) where T : BaseReply, new()
        {
            DebugInfoApiQuery debugInfoApiQuery = new DebugInfoApiQuery();
            debugInfoApiQuery.apiName = command.GetCommandName();
            debugInfoApiQuery.sendJsonString = PrettyJson.FormatJson(command.GetJsonWithParams());
            ApiDebuger.Log(debugInfoApiQuery);
            
            ApiDebuger.Update(debugInfoApiQuery);
            return debugInfoApiQuery;
        }

        /// <summary>
        /// Raw send without reply parsing. The handler gets the ErrorContext and the json string as
        /// they come, and may be null.
        /// </summary>
        public void Send(CommandApi command, Action<ErrorContext, string> OnEndSendData = null)
        {
            if (command.TypeProtocol == CommandApi.Protocol.WebSocket)
                SendToWebSocket(command, OnEndSendData);
            else
                SendToNet(command, OnEndSendData);

        }

        /// <summary>
        /// Keeps the base name and forces a .txt extension, e.g. "api.log" becomes "api.txt".
        /// </summary>
        private string GetLogFileName()
        {
            string nameWithoutExt = Path.GetFileNameWithoutExtension(_nameLogFile);
            return nameWithoutExt + ".txt";
        }

        /// <summary>
        /// Checks no token. Each call rewrites the static WebSocketClient.connectUrl before
        /// sending.
        /// </summary>
        protected void SendToWebSocket(CommandApi command, Action<ErrorContext, string> OnEndSendData)
        {
            command.logFile = GetLogFileName();
            fullUrl = command.GetJsonParams();

            WebSocketClient.connectUrl = GlobalApiValues.workUrlWebSocket;
            if (_postWWW.inProcess == false)
            {

                // Both branches assign, so a null handler also replaces any handler left from an
                // earlier request.
                if (OnEndSendData != null)
                {
                    _postWWW.OnEndSendData = OnEndSendData;
                }
                else
                {

                    _postWWW.OnEndSendData = OnEndSendData;
                }
                _postWWW.SendToWebSocket(command);

            }
            else
            {
                Debug.Log("WWW work, try  later");
            }
        }

        /// <summary>
        /// HTTPS path. It attaches the token only when the command asks for one; otherwise it sends
        /// an empty string in its place.
        /// </summary>
        protected void SendToNet(CommandApi command, Action<ErrorContext, string> OnEndSendData)
        {
            command.logFile = _nameLogFile;
            fullUrl = command.GetUrlWithCommand(GlobalApiValues.workUrl);
            if (_postWWW.inProcess == false)
            {

                if (OnEndSendData != null)
                {
                    _postWWW.OnEndSendData = OnEndSendData;
                }
                else
                {

                    _postWWW.OnEndSendData = OnEndSendData;
                }

                // Without a token the request is not sent and Error is raised with no baseReply,
                // so a reply callback waiting in the stored handler never runs.
                if (command.IsNeedToken)
                {
                    if (!string.IsNullOrEmpty(GlobalApiValues.token))
                    {
                        _postWWW.SendToHttps(command, GlobalApiValues.token);
                    }
                    else
                    {
                        Debug.Log(Strings.NOSESSIONID);
                        ErrorContext ec = new ErrorContext()
                        {
                            isNetworkError = false,
                            command = command,
                            reason = Strings.NOSESSIONID

                        };
                        Error(ec);
                    }
                }
                else
                {
                    _postWWW.SendToHttps(command, string.Empty);
                }
            }
            else
            {
                Debug.Log("WWW work, try  later");
            }
        }


        /// <summary>
        /// Awake runs before Start, so _postWWW exists before other components begin sending in
        /// their own Start.
        /// </summary>
        private void Awake()
        {
            if (_postWWW == null)
            {
                _postWWW = gameObject.AddComponent<PostWWW>();
            }
        }
    }
}
