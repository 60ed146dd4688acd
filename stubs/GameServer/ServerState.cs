// The game server's stand-in: its in-memory state (accounts, characters, tokens), the session a command runs
// in, and the error a command handler throws.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Text.Json.Nodes;
using System.Threading.Channels;

namespace GameServer
{
    /// <summary>Everything the stand-in remembers. Commands run under lock(State); a test that changes it
    /// while clients are connected takes the same lock.</summary>
    public sealed class ServerState
    {
        public readonly Dictionary<long, Account> Accounts = new Dictionary<long, Account>();
        /// <summary>Every token an auth command issued, each valid until the server stops.</summary>
        public readonly Dictionary<string, Account> Tokens = new Dictionary<string, Account>(StringComparer.Ordinal);
        /// <summary>The map's places, stashes and other players (MapCommands).</summary>
        public readonly MapWorld Map = new MapWorld();
        /// <summary>Finished battles by id, as game.get_battle_result answers them (ServerTypes.BattleSnap).</summary>
        public readonly Dictionary<long, System.Text.Json.Nodes.JsonObject> BattleResults = new Dictionary<long, System.Text.Json.Nodes.JsonObject>();
        /// <summary>The chat, the groups and the two other players (ChatCommands, GroupCommands, TradeCommands);
        /// made on first use by Social.Of.</summary>
        public Social Social;
        /// <summary>The arena's battles, running and over (BattleCommands).</summary>
        public readonly List<Battle> Battles = new List<Battle>();
        /// <summary>The open arena offers (ArenaOfferCommands).</summary>
        public readonly List<ArenaOffer> ArenaOffers = new List<ArenaOffer>();
        /// <summary>The characters' runs through the labyrinth, one a character at most (LabyrinthCommands).</summary>
        public readonly List<LabyrinthRun> Labyrinths = new List<LabyrinthRun>();
        /// <summary>The tutorial state new accounts start in (TutorialCommands.NewAccountState; a test may set "none").</summary>
        public string NewAccountTutorialState = TutorialCommands.NewAccountState();
        long lastId;

        /// <summary>One counter for every id the server hands out (accounts, characters, map objects).</summary>
        public long NewId() { return ++lastId; }

        public Account AddAccount(string login = null, string password = null, string deviceId = null)
        {
            var account = new Account { Id = NewId(), Login = login, Password = password, DeviceId = deviceId, TutorialState = NewAccountTutorialState };
            Accounts.Add(account.Id, account);
            return account;
        }

        public Account FindByLogin(string login)
        {
            return login == null ? null : Accounts.Values.FirstOrDefault(a => string.Equals(a.Login, login, StringComparison.OrdinalIgnoreCase));
        }

        public Account FindByDevice(string deviceId)
        {
            return deviceId == null ? null : Accounts.Values.FirstOrDefault(a => a.Login == null && a.DeviceId == deviceId);
        }

        public string IssueToken(Account account)
        {
            string token = Guid.NewGuid().ToString("N");
            Tokens[token] = account;
            return token;
        }

        public Account FindByToken(string token)
        {
            Account account;
            return token != null && Tokens.TryGetValue(token, out account) ? account : null;
        }
    }

    /// <summary>A player's account: by device id (auth.local_device) or by login and password (auth.reg).</summary>
    public sealed class Account
    {
        public long Id;
        public string Login;
        public string Password;
        public string DeviceId;
        public int MaxSlots = 3;
        /// <summary>-1 while no character is chosen, as the client's own default.</summary>
        public long ActiveCharacterId = -1;
        /// <summary>AccountInfoEvent.tutorialState by name: none (not started), activated or completed.</summary>
        public string TutorialState = "none";
        public string PushId;
        public readonly List<Character> Characters = new List<Character>();
        /// <summary>The sign-ins attached to the account (AccountInfoEvent.authList; AuthCommands).</summary>
        public readonly List<AuthLink> Auths = new List<AuthLink>();
        /// <summary>The client's language, as game.set_language last set it.</summary>
        public string Language;
    }

    public sealed class Character
    {
        public long CharacterId;
        /// <summary>The character's id as a map object (CharInfo.objectId).</summary>
        public long ObjectId;
        public int Slot;
        /// <summary>The stats as the client reads them (CharInfo.stats: name, level, fraction, sex, avatar_url,
        /// health, gold, ...), all values as text, in the order they are sent.</summary>
        public readonly Dictionary<string, string> Stats = new Dictionary<string, string>(StringComparer.Ordinal);
        public double Lat;
        public double Lon;
        /// <summary>The character's timed effects (CharInfo.timedEffects; AdminCommands).</summary>
        public readonly List<TimedEffect> TimedEffects = new List<TimedEffect>();
        /// <summary>The character's open trade offers (CharInfo.tradeOffers), with the things put up in them.</summary>
        public readonly List<TradeOffer> TradeOffers = new List<TradeOffer>();
        /// <summary>Progress in the catalogue's achievements by id (CharInfo.achievements); none yet is 0/0.</summary>
        public readonly Dictionary<string, AchievementProgress> Achievements = new Dictionary<string, AchievementProgress>(StringComparer.Ordinal);
        /// <summary>The character's things (CharInfo.inventory.items), in the order they were got.</summary>
        public readonly List<InventoryItem> Inventory = new List<InventoryItem>();
        /// <summary>The character's day tasks (CharInfo.questBook; PlaceCommands), made on first use.</summary>
        public QuestBook Quests;
    }

    /// <summary>One stack of a character's things as the client reads it (DataFromApi.InventoryItem).</summary>
    public sealed class InventoryItem
    {
        public long ObjectId;
        public string ItemId;
        public int Count;
        /// <summary>The paper doll slot it is equipped in, -1 when it is in the bag.</summary>
        public int Slot = -1;
        /// <summary>Seconds it lives, for things with a duration; null for the rest.</summary>
        public long? Duration;
        /// <summary>Uses left, -1 when the thing is not used up.</summary>
        public int UseCount = -1;
    }

    /// <summary>Where a command comes from: one websocket connection, or one HTTPS request.</summary>
    public sealed class Session
    {
        public const string Https = "https";
        public const string WebSocket = "websocket";

        public readonly string Transport;
        /// <summary>The token's account; on HTTPS null until an auth command sets it or when no Token header came.</summary>
        public Account Account;
        public string Token;
        public string DeviceId;

        readonly StandInServer server;
        internal readonly System.Net.WebSockets.WebSocket socket;
        internal readonly Channel<string> outbox = Channel.CreateUnbounded<string>();
        internal System.Threading.Tasks.Task writer;

        internal Session(StandInServer server, string transport, System.Net.WebSockets.WebSocket socket = null)
        {
            this.server = server;
            Transport = transport;
            this.socket = socket;
        }

        public bool IsConnected { get { return socket != null && socket.State == WebSocketState.Open; } }

        /// <summary>The account, or the "not authorized" error for a command that needs one.</summary>
        public Account RequireAccount()
        {
            if (Account == null) throw new CommandError(ErrorCodes.NotAuthorized, "Not authorized: missing or unknown token");
            return Account;
        }

        /// <summary>Sends an event to every connection of this session's account.</summary>
        public void SendEvent(string name, object data)
        {
            server.SendEvent(RequireAccount().Id, name, data);
        }

        /// <summary>Closes this connection (the client sees the socket close).</summary>
        public void Close() { outbox.Writer.TryComplete(); }

        internal void Post(string text) { outbox.Writer.TryWrite(text); }
    }

    /// <summary>A command's failure; the client gets it as {"error":{"code","message","details"}}.</summary>
    public sealed class CommandError : Exception
    {
        public readonly int Code;
        public readonly string Details;

        public CommandError(int code, string message, string details = "") : base(message)
        {
            Code = code;
            Details = details ?? "";
        }

        public JsonObject ToJson()
        {
            return new JsonObject { ["code"] = Code, ["message"] = Message, ["details"] = Details };
        }
    }

    /// <summary>The stand-in's error codes. The client's own tables give meaning only to 0 (ok), 31, 44 and
    /// 102 (Login: "already signed in", taken as success), so these stay clear of them.</summary>
    public static class ErrorCodes
    {
        public const int Internal = 1;
        public const int BadRequest = 2;
        public const int UnknownCommand = 3;
        public const int NotAuthorized = 4;
        public const int WrongLogin = 20;
        public const int LoginTaken = 21;
        public const int NameMissing = 22;
    }

    /// <summary>One command as the server received it, for tests to assert on.</summary>
    public sealed class ReceivedCommand
    {
        public string Transport;
        public string Name;
        /// <summary>The data (websocket) or body (HTTPS) as sent.</summary>
        public string DataJson;
        /// <summary>The sender's account, when its token was known.</summary>
        public long? AccountId;

        public JsonObject Data { get { return StandInServer.ParseData(DataJson); } }

        public override string ToString() { return Transport + " " + Name + " " + DataJson; }
    }
}
