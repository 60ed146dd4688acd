// Replaces websocket-sharp's WebSocket (the game's customised fork), over System.Net.WebSockets.ClientWebSocket.
using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace WebSocketSharp
{
    /// <summary>
    /// A client websocket with the members the game calls. ConnectAsync, SendAsync and Close return at once;
    /// the work and every event run on thread-pool threads. Addresses of the code's own *.example hosts go to
    /// the GAME_SERVER_URL setting (ServerRedirect). Events: OnOpen once open; OnMessage for each complete
    /// text or binary message; OnError on a failure (connect, send, lost connection, a throwing handler);
    /// OnClose exactly once per connection when it ends, by either side or by a failure.
    /// </summary>
    public class WebSocket : IDisposable
    {
        /// <summary>Bytes of message payload sent and received over this object's lifetime.</summary>
        public class CountData
        {
            public long send;
            public long back;
        }

        private const int StateNew = 0;
        private const int StateConnecting = 1;
        private const int StateOpen = 2;
        private const int StateClosing = 3;
        private const int StateClosed = 4;

        private static readonly TimeSpan ConnectTimeout = TimeSpan.FromSeconds(15);
        private static readonly TimeSpan CloseTimeout = TimeSpan.FromSeconds(5);

        /// <summary>One ConnectAsync's socket and its own close bookkeeping.</summary>
        private sealed class Connection
        {
            public readonly ClientWebSocket socket = new ClientWebSocket();
            public readonly CancellationTokenSource connectCancel = new CancellationTokenSource();
            public readonly SemaphoreSlim sendGate = new SemaphoreSlim(1, 1);
            public readonly TaskCompletionSource<bool> ended =
                new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            public bool closeRequested;
            public bool finished;
        }

        private readonly object gate = new object();
        private readonly string url;
        private int state = StateNew;
        private Connection current;

        public readonly CountData sendByte = new CountData();

        public event EventHandler OnOpen;
        public event EventHandler<MessageEventArgs> OnMessage;
        public event EventHandler<ErrorEventArgs> OnError;
        public event EventHandler<CloseEventArgs> OnClose;

        /// <summary>Keeps the address; a bad one is reported by ConnectAsync through OnError and OnClose.</summary>
        public WebSocket(string url)
        {
            this.url = url;
        }

        /// <summary>True only while the connection is open (not while connecting or closing).</summary>
        public bool IsConnected
        {
            get
            {
                lock (gate)
                    return state == StateOpen;
            }
        }

        /// <summary>
        /// Starts connecting on a background task. Ignored while connecting, open or closing; after a close it
        /// connects again.
        /// </summary>
        public void ConnectAsync()
        {
            Connection connection;
            lock (gate)
            {
                if (state == StateConnecting || state == StateOpen || state == StateClosing)
                    return;
                state = StateConnecting;
                connection = new Connection();
                current = connection;
            }

            Task.Run(() => Run(connection));
        }

        /// <summary>
        /// Sends data as one text message. Sends go out one at a time in call order; completed (if not null)
        /// gets true once the message is written, false if it could not be (OnError says why).
        /// </summary>
        public void SendAsync(string data, Action<bool> completed)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            Connection connection;
            lock (gate)
                connection = state == StateOpen ? current : null;

            if (connection == null)
            {
                Task.Run(() =>
                {
                    RaiseError("The connection is not open, the data was not sent.", null);
                    Complete(completed, false);
                });
                return;
            }

            byte[] bytes = Encoding.UTF8.GetBytes(data);
            // Taking the place in the gate's queue here, on the caller's thread, keeps the call order.
            Task turn = connection.sendGate.WaitAsync();
            Task.Run(async () =>
            {
                bool sent = false;
                await turn.ConfigureAwait(false);
                try
                {
                    await connection.socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true,
                        CancellationToken.None).ConfigureAwait(false);
                    Interlocked.Add(ref sendByte.send, bytes.Length);
                    sent = true;
                }
                catch (Exception e)
                {
                    RaiseError("The data could not be sent: " + e.Message, e);
                }
                finally
                {
                    connection.sendGate.Release();
                }

                Complete(completed, sent);
            });
        }

        /// <summary>
        /// Closes gracefully: sends still queued go out, then the close frame, and OnClose follows when the
        /// server answers it (or after a few seconds without an answer). While connecting, the attempt is
        /// dropped and OnClose follows. Returns at once; IsConnected is false from here on.
        /// </summary>
        public void Close()
        {
            Connection connection;
            bool wasOpen;
            lock (gate)
            {
                connection = current;
                if (connection == null || connection.finished || connection.closeRequested)
                    return;
                connection.closeRequested = true;
                wasOpen = state == StateOpen;
                state = StateClosing;
            }

            if (!wasOpen)
            {
                // Run sees closeRequested when the connect attempt ends, either way.
                connection.connectCancel.Cancel();
                return;
            }

            Task.Run(async () =>
            {
                if (!await connection.sendGate.WaitAsync(CloseTimeout).ConfigureAwait(false))
                {
                    // A send that does not finish: drop the socket, the receive loop reports the end.
                    connection.socket.Abort();
                    return;
                }
                try
                {
                    using (var timeout = new CancellationTokenSource(CloseTimeout))
                        await connection.socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty,
                            timeout.Token).ConfigureAwait(false);
                }
                catch (Exception)
                {
                    // Already gone: the receive loop reports how it ended.
                }
                finally
                {
                    connection.sendGate.Release();
                }

                // The receive loop ends on the server's close frame; without one in time the socket is dropped.
                Task first = await Task.WhenAny(connection.ended.Task, Task.Delay(CloseTimeout)).ConfigureAwait(false);
                if (first != connection.ended.Task)
                    connection.socket.Abort();
            });
        }

        void IDisposable.Dispose()
        {
            Close();
        }

        private async Task Run(Connection connection)
        {
            string target = ServerRedirect.Rewrite(url);
            Uri uri;
            if (string.IsNullOrEmpty(target) || !Uri.TryCreate(target, UriKind.Absolute, out uri)
                || (uri.Scheme != "ws" && uri.Scheme != "wss"))
            {
                RaiseError("The address is not a ws:// or wss:// address: " + url, null);
                Finish(connection, 1006, "The address is not a websocket address.", false);
                return;
            }

            try
            {
                using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(connection.connectCancel.Token))
                {
                    timeout.CancelAfter(ConnectTimeout);
                    await connection.socket.ConnectAsync(uri, timeout.Token).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                if (Volatile.Read(ref connection.closeRequested))
                {
                    Finish(connection, 1000, "Closed by the client before the connection opened.", false);
                }
                else
                {
                    string why = e is OperationCanceledException ? "timed out" : BaseMessage(e);
                    RaiseError("Cannot connect to " + uri + ": " + why, e);
                    Finish(connection, 1006, "Cannot connect: " + why, false);
                }
                return;
            }

            bool closedWhileConnecting;
            lock (gate)
            {
                closedWhileConnecting = connection.closeRequested;
                if (!closedWhileConnecting)
                    state = StateOpen;
            }

            if (closedWhileConnecting)
            {
                bool clean = false;
                try
                {
                    using (var timeout = new CancellationTokenSource(CloseTimeout))
                        await connection.socket.CloseAsync(WebSocketCloseStatus.NormalClosure, string.Empty,
                            timeout.Token).ConfigureAwait(false);
                    clean = true;
                }
                catch (Exception)
                {
                }
                Finish(connection, 1000, "Closed by the client.", clean);
                return;
            }

            Raise(OnOpen, EventArgs.Empty, "OnOpen");
            await Receive(connection).ConfigureAwait(false);
        }

        private async Task Receive(Connection connection)
        {
            var buffer = new byte[16 * 1024];
            var message = new MemoryStream();
            try
            {
                while (true)
                {
                    WebSocketReceiveResult result = await connection.socket.ReceiveAsync(
                        new ArraySegment<byte>(buffer), CancellationToken.None).ConfigureAwait(false);

                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        ushort code = (ushort)(result.CloseStatus ?? WebSocketCloseStatus.Empty);
                        string description = result.CloseStatusDescription;
                        bool byClient;
                        lock (gate)
                        {
                            byClient = connection.closeRequested;
                            connection.closeRequested = true;
                            if (current == connection && state == StateOpen)
                                state = StateClosing;
                        }

                        if (!byClient)
                            await AnswerClose(connection, result.CloseStatus).ConfigureAwait(false);

                        string reason = !string.IsNullOrEmpty(description) ? description
                            : byClient ? "Closed by the client." : "Closed by the server.";
                        Finish(connection, code, reason, true);
                        return;
                    }

                    Interlocked.Add(ref sendByte.back, result.Count);
                    message.Write(buffer, 0, result.Count);
                    if (!result.EndOfMessage)
                        continue;

                    byte[] data = message.ToArray();
                    message.SetLength(0);
                    Raise(OnMessage, new MessageEventArgs(result.MessageType == WebSocketMessageType.Text, data),
                        "OnMessage");
                }
            }
            catch (Exception e)
            {
                if (Volatile.Read(ref connection.closeRequested))
                {
                    Finish(connection, 1006, "Closed by the client; the server did not answer the close.", false);
                }
                else
                {
                    RaiseError("The connection was lost: " + BaseMessage(e), e);
                    Finish(connection, 1006, "The connection was lost: " + BaseMessage(e), false);
                }
            }
        }

        /// <summary>Sends the close frame back after the server's, behind any send in progress.</summary>
        private async Task AnswerClose(Connection connection, WebSocketCloseStatus? status)
        {
            if (!await connection.sendGate.WaitAsync(CloseTimeout).ConfigureAwait(false))
                return;
            try
            {
                using (var timeout = new CancellationTokenSource(CloseTimeout))
                    await connection.socket.CloseOutputAsync(status ?? WebSocketCloseStatus.Empty, string.Empty,
                        timeout.Token).ConfigureAwait(false);
            }
            catch (Exception)
            {
            }
            finally
            {
                connection.sendGate.Release();
            }
        }

        /// <summary>Ends a connection once: IsConnected turns false, then OnClose.</summary>
        private void Finish(Connection connection, ushort code, string reason, bool wasClean)
        {
            lock (gate)
            {
                if (connection.finished)
                    return;
                connection.finished = true;
                connection.closeRequested = true;
                if (current == connection)
                    state = StateClosed;
            }

            connection.socket.Dispose();
            connection.ended.TrySetResult(true);
            Raise(OnClose, new CloseEventArgs(code, reason, wasClean), "OnClose");
        }

        private void Raise<T>(EventHandler<T> handler, T args, string name)
        {
            if (handler == null)
                return;
            try
            {
                handler(this, args);
            }
            catch (Exception e)
            {
                RaiseError("An exception has occurred during an " + name + " event: " + e.Message, e);
            }
        }

        private void Raise(EventHandler handler, EventArgs args, string name)
        {
            if (handler == null)
                return;
            try
            {
                handler(this, args);
            }
            catch (Exception e)
            {
                RaiseError("An exception has occurred during an " + name + " event: " + e.Message, e);
            }
        }

        private void RaiseError(string message, Exception exception)
        {
            EventHandler<ErrorEventArgs> handler = OnError;
            if (handler == null)
                return;
            try
            {
                handler(this, new ErrorEventArgs(message, exception));
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("websocket: an OnError handler threw: " + e);
            }
        }

        private void Complete(Action<bool> completed, bool sent)
        {
            if (completed == null)
                return;
            try
            {
                completed(sent);
            }
            catch (Exception e)
            {
                RaiseError("An exception has occurred in a send's completed callback: " + e.Message, e);
            }
        }

        private static string BaseMessage(Exception e)
        {
            Exception inner = e.GetBaseException();
            return inner == e || string.IsNullOrEmpty(inner.Message) ? e.Message : e.Message + " (" + inner.Message + ")";
        }
    }
}
