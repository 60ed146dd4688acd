// The game server's stand-in: the host (Kestrel on 127.0.0.1), the HTTPS commands at /api/v1/<name>, the
// websocket at /ws?token=<token> with the client's envelope (method, result, error, event), and the command table.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GameServer
{
    /// <summary>Answers one command: the reply's fields (null means {}), or throws CommandError.</summary>
    public delegate JsonNode CommandHandler(Session session, JsonObject data);

    /// <summary>The running server. Start(port) serves on 127.0.0.1 (0 = a free port); Dispose stops it.</summary>
    public sealed class StandInServer : IDisposable
    {
        /// <summary>How replies and events are written: fields of plain classes included, enums by name.</summary>
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter() },
        };

        public string Url { get; private set; }
        public ServerState State { get; } = new ServerState();
        /// <summary>Command name (e.g. "auth.login") to handler; both transports use the same table.</summary>
        public Dictionary<string, CommandHandler> Commands { get; } = new Dictionary<string, CommandHandler>(StringComparer.Ordinal);
        /// <summary>Raised (under lock(State)) when a websocket is accepted, before its first message is read.</summary>
        public event Action<Session> Connected;

        readonly Action<string> log;
        readonly WebApplication app;
        readonly CancellationTokenSource stopping = new CancellationTokenSource();
        readonly List<Session> sessions = new List<Session>();
        readonly List<ReceivedCommand> received = new List<ReceivedCommand>();
        /// <summary>Events raised while a command runs; they go out after its result.</summary>
        List<KeyValuePair<Session, string>> deferred;
        bool disposed;

        /// <summary>Starts the server on 127.0.0.1:port (0 picks a free port); log gets one line per command.</summary>
        public static StandInServer Start(int port = 0, Action<string> log = null)
        {
            return new StandInServer(port, log);
        }

        StandInServer(int port, Action<string> log)
        {
            this.log = log;
            AccountCommands.Register(this);
            CharacterCommands.Register(this);
            AuthCommands.Register(this);
            ChatCommands.Register(this); GroupCommands.Register(this); TradeCommands.Register(this);
            MetaCommands.Register(this);
            InventoryCommands.Register(this); ShopCommands.Register(this); WorkshopCommands.Register(this);
            BattleCommands.Register(this); ArenaOfferCommands.Register(this);
            LabyrinthCommands.Register(this);
            PlaceCommands.Register(this);
            TutorialCommands.Register(this);

            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions
            {
                ApplicationName = typeof(StandInServer).Assembly.GetName().Name,
                ContentRootPath = AppContext.BaseDirectory,
            });
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port));
            builder.Services.Configure<HostOptions>(h => h.ShutdownTimeout = TimeSpan.FromSeconds(2));
            app = builder.Build();
            app.UseWebSockets();
            app.MapPost("/api/v1/{name}", HandleHttps);
            app.Map("/ws", HandleSocket);
            ResourceFiles.Map(app);
            MapCommands.Register(this, app);
            app.Start();
            Url = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First().TrimEnd('/');
        }

        /// <summary>Blocks until Ctrl+C or Dispose (the command-line start).</summary>
        public void WaitForShutdown() { app.WaitForShutdown(); }

        // ---- what tests look at ----

        /// <summary>Every command received so far, oldest first (a copy).</summary>
        public ReceivedCommand[] Received { get { lock (State) return received.ToArray(); } }

        /// <summary>The commands received under this name, oldest first.</summary>
        public ReceivedCommand[] ReceivedNamed(string name) { lock (State) return received.Where(r => r.Name == name).ToArray(); }

        public void ClearReceived() { lock (State) received.Clear(); }

        /// <summary>The open websocket connections (a copy).</summary>
        public Session[] Sessions { get { lock (State) return sessions.ToArray(); } }

        /// <summary>Sends {"type":"event","name":name,"data":data} to every connection. data: a JsonNode, a string
        /// of JSON text (e.g. LitJson's ToJson of the game's own event class), null for {}, or any object
        /// (serialized with Json).</summary>
        public void SendEvent(string name, object data) { SendEventTo(null, name, data); }

        /// <summary>The same, to every connection of one account.</summary>
        public void SendEvent(long accountId, string name, object data) { SendEventTo(accountId, name, data); }

        /// <summary>Closes the websocket connections (of one account, or all).</summary>
        public void Disconnect(long? accountId = null)
        {
            foreach (var s in Sessions)
                if (accountId == null || s.Account.Id == accountId) s.Close();
        }

        /// <summary>Raises Connected again for a connection, as when it connected (game.repeat_connect_events).</summary>
        public void RepeatConnected(Session session) { Connected?.Invoke(session); }

        public void Stop() { Dispose(); }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            // Close the sockets first, so that clients see a close rather than a dropped connection.
            var sockets = Sessions;
            foreach (var s in sockets) s.Close();
            Task.WaitAll(sockets.Select(s => s.writer ?? Task.CompletedTask).ToArray(), TimeSpan.FromMilliseconds(500));
            stopping.Cancel();
            app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)app).Dispose();
        }

        // ---- the command path shared by both transports ----

        /// <summary>The command's data as an object: missing, empty or null is {}; anything else is a bad request.</summary>
        public static JsonObject ParseData(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return new JsonObject();
            JsonNode node;
            try { node = JsonNode.Parse(json); }
            catch (JsonException e) { throw new CommandError(ErrorCodes.BadRequest, "Bad JSON: " + e.Message); }
            if (node == null) return new JsonObject();
            var data = node as JsonObject;
            if (data == null) throw new CommandError(ErrorCodes.BadRequest, "The command's data must be a JSON object");
            return data;
        }

        /// <summary>Records and runs one command; gives its reply or its error, and the events it raised.</summary>
        JsonNode Run(Session session, string name, string dataJson, out CommandError error, out List<KeyValuePair<Session, string>> events)
        {
            lock (State)
            {
                if (session.Account == null) session.Account = State.FindByToken(session.Token);
                received.Add(new ReceivedCommand { Transport = session.Transport, Name = name, DataJson = dataJson, AccountId = session.Account?.Id });
                deferred = new List<KeyValuePair<Session, string>>();
                error = null;
                JsonNode reply = null;
                try
                {
                    CommandHandler handler;
                    if (!Commands.TryGetValue(name ?? "", out handler))
                        throw new CommandError(ErrorCodes.UnknownCommand, "Unknown command: " + name);
                    reply = handler(session, ParseData(dataJson)) ?? new JsonObject();
                }
                catch (CommandError e) { error = e; }
                catch (Exception e) { error = new CommandError(ErrorCodes.Internal, e.GetType().Name + ": " + e.Message); }
                events = deferred;
                deferred = null;
                log?.Invoke(session.Transport + " " + name + " " + (dataJson ?? "{}") + " -> " +
                    (error == null ? reply.ToJsonString(Json) : "error " + error.ToJson().ToJsonString(Json)));
                return reply;
            }
        }

        static void Flush(List<KeyValuePair<Session, string>> events)
        {
            foreach (var e in events) e.Key.Post(e.Value);
        }

        void SendEventTo(long? accountId, string name, object data)
        {
            string text = new JsonObject { ["type"] = "event", ["name"] = name, ["data"] = ToNode(data) }.ToJsonString(Json);
            lock (State)
            {
                log?.Invoke("event " + name + (accountId == null ? " to all" : " to account " + accountId));
                foreach (var s in sessions)
                {
                    if (accountId != null && s.Account.Id != accountId) continue;
                    if (deferred != null) deferred.Add(new KeyValuePair<Session, string>(s, text));
                    else s.Post(text);
                }
            }
        }

        static JsonNode ToNode(object data)
        {
            if (data == null) return new JsonObject();
            var node = data as JsonNode;
            if (node != null) return node.DeepClone();
            var text = data as string;
            if (text != null) return JsonNode.Parse(text);
            return JsonSerializer.SerializeToNode(data, data.GetType(), Json);
        }

        // ---- HTTPS: POST /api/v1/<name>, body = params, reply = flat JSON ----

        async Task HandleHttps(HttpContext http)
        {
            string name = (string)http.Request.RouteValues["name"];
            string body;
            using (var reader = new StreamReader(http.Request.Body, Encoding.UTF8))
                body = await reader.ReadToEndAsync();
            var session = new Session(this, Session.Https)
            {
                Token = NullIfEmpty(http.Request.Headers["Token"]),
                DeviceId = NullIfEmpty(http.Request.Headers["Device-Id"]),
            };
            CommandError error;
            List<KeyValuePair<Session, string>> events;
            JsonNode reply = Run(session, name, body, out error, out events);
            JsonObject answer;
            if (error == null)
                answer = reply as JsonObject ?? new JsonObject { ["data"] = reply };
            else
            {
                http.Response.StatusCode = HttpStatus(error.Code);
                answer = new JsonObject { ["error"] = error.ToJson() };
            }
            http.Response.ContentType = "application/json; charset=utf-8";
            await http.Response.WriteAsync(answer.ToJsonString(Json));
            Flush(events);
        }

        static int HttpStatus(int code)
        {
            switch (code)
            {
                case ErrorCodes.Internal: return 500;
                case ErrorCodes.UnknownCommand: return 404;
                case ErrorCodes.NotAuthorized: return 401;
                default: return 400;
            }
        }

        static string NullIfEmpty(string s) { return string.IsNullOrEmpty(s) ? null : s; }

        // ---- websocket: /ws?token=<token> ----

        async Task HandleSocket(HttpContext http)
        {
            if (!http.WebSockets.IsWebSocketRequest)
            {
                http.Response.StatusCode = 400;
                return;
            }
            Account account;
            lock (State) account = State.FindByToken(http.Request.Query["token"]);
            if (account == null)
            {
                http.Response.StatusCode = 401;
                http.Response.ContentType = "application/json; charset=utf-8";
                await http.Response.WriteAsync(new JsonObject
                {
                    ["error"] = new CommandError(ErrorCodes.NotAuthorized, "Not authorized: missing or unknown token").ToJson()
                }.ToJsonString(Json));
                return;
            }

            var socket = await http.WebSockets.AcceptWebSocketAsync();
            var session = new Session(this, Session.WebSocket, socket)
            {
                Account = account,
                Token = http.Request.Query["token"],
                DeviceId = NullIfEmpty(http.Request.Headers["Device-Id"]),
            };
            var cancel = CancellationTokenSource.CreateLinkedTokenSource(stopping.Token, http.RequestAborted);
            lock (State)
            {
                sessions.Add(session);
                log?.Invoke("websocket connected: account " + account.Id);
                Connected?.Invoke(session);
            }
            session.writer = WriteLoop(session, cancel.Token);
            try
            {
                string text;
                while ((text = await ReceiveText(socket, cancel.Token)) != null)
                    OnSocketMessage(session, text);
            }
            catch (OperationCanceledException) { }
            catch (WebSocketException) { }
            finally
            {
                lock (State) sessions.Remove(session);
                session.Close();
                await session.writer;
                log?.Invoke("websocket closed: account " + account.Id);
                cancel.Dispose();
                socket.Dispose();
            }
        }

        /// <summary>One whole text message, or null when the client closes.</summary>
        static async Task<string> ReceiveText(System.Net.WebSockets.WebSocket socket, CancellationToken cancel)
        {
            var buffer = new byte[8192];
            var message = new MemoryStream();
            while (true)
            {
                var part = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), cancel);
                if (part.MessageType == WebSocketMessageType.Close) return null;
                message.Write(buffer, 0, part.Count);
                if (part.EndOfMessage) return Encoding.UTF8.GetString(message.ToArray());
            }
        }

        /// <summary>Sends what is posted to the session, in order; when the session is closed, closes the socket.</summary>
        static async Task WriteLoop(Session session, CancellationToken cancel)
        {
            var socket = session.socket;
            try
            {
                await foreach (string text in session.outbox.Reader.ReadAllAsync(cancel))
                    await socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(text)), WebSocketMessageType.Text, true, cancel);
                if (socket.State == WebSocketState.Open || socket.State == WebSocketState.CloseReceived)
                    await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "closed by server", cancel);
            }
            catch (OperationCanceledException) { }
            catch (WebSocketException) { }
        }

        /// <summary>{"type":"method","id":"<n>","name":"<cmd>","data":{...}} gets
        /// {"type":"result","id":"<n>","data":{...}} or {"type":"result","id":"<n>","error":{...}}; other types are ignored.</summary>
        void OnSocketMessage(Session session, string text)
        {
            JsonObject message;
            try { message = JsonNode.Parse(text) as JsonObject; }
            catch (JsonException) { message = null; }
            if (message == null || Str(message["type"]) != "method")
            {
                log?.Invoke("websocket: ignored " + text);
                return;
            }
            CommandError error;
            List<KeyValuePair<Session, string>> events;
            JsonNode reply = Run(session, Str(message["name"]), message["data"]?.ToJsonString(Json), out error, out events);
            var result = new JsonObject { ["type"] = "result", ["id"] = Str(message["id"]) ?? "" };
            if (error == null) result["data"] = reply;
            else result["error"] = error.ToJson();
            session.Post(result.ToJsonString(Json));
            Flush(events);
        }

        /// <summary>A JSON value as text (a string's content, a number's digits), or null.</summary>
        static string Str(JsonNode node)
        {
            var value = node as JsonValue;
            if (value == null) return null;
            string s;
            return value.TryGetValue(out s) ? s : value.ToJsonString();
        }
    }

    /// <summary>Reading a command's parameters.</summary>
    public static class JsonArgs
    {
        /// <summary>The text at key, or null when missing, null or not a string.</summary>
        public static string GetString(this JsonObject data, string key)
        {
            var value = data[key] as JsonValue;
            string s;
            return value != null && value.TryGetValue(out s) ? s : null;
        }

        /// <summary>The text at key, or the "bad request" error when it is missing or empty.</summary>
        public static string RequireString(this JsonObject data, string key)
        {
            string s = data.GetString(key);
            if (string.IsNullOrEmpty(s)) throw new CommandError(ErrorCodes.BadRequest, "Missing parameter: " + key);
            return s;
        }

        /// <summary>The number at key, or fallback.</summary>
        public static long GetLong(this JsonObject data, string key, long fallback = 0)
        {
            var value = data[key] as JsonValue;
            long n;
            if (value == null) return fallback;
            if (value.TryGetValue(out n)) return n;
            double d;
            return value.TryGetValue(out d) ? (long)d : fallback;
        }
    }
}
