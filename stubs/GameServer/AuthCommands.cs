// The game server's stand-in: the account's sign-ins and settings — attaching a phone's game service (or a
// device, or a login) to the signed-in account and signing in through it (auth.attach, auth.gpg,
// auth.game_center, auth.detach, each change sent as event.account_update), logout (game.logout), the language
// (game.set_language) and the character's avatar (game.update_character); the test accounts that the client's
// debug screens sign in with; the account's info sent when a session comes back to its character; and the
// admin console's commands (AdminCommands).
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>One sign-in attached to an account (ServerTypes.IAuth {authType, authId}); Key is who signs in:
    /// the game service's auth code or player id, the device id, or the login.</summary>
    public sealed class AuthLink
    {
        public long Id;
        public string Type;
        public string Key;
    }

    public static class AuthCommands
    {
        /// <summary>The client's code for "this sign-in belongs to another account" (AuthorizationController,
        /// MobileCenter ask whether to switch to it).</summary>
        public const int AttachedElsewhere = 44;

        /// <summary>The test accounts the client's debug screens name (AutoAuthorization, DebugAuthorization,
        /// ConnectToGame, VasaPupkinButtons), with their passwords.</summary>
        static readonly string[,] testAccounts =
        {
            { "TestPlayer", "<password>" }, { "TestPlayer2", "<password>" }, { "TestPlayer3", "<password>" },
            { "PetaPupkin", "<test-password>" }, { "PetaPupkin2", "<test-password>" }, { "PetaPupkin3", "<test-password>" },
            { "VasaPupkin", "<test-password>" }, { "VasaPupkin2", "<test-password>" }, { "SampleUser", "<test-password-2>" },
        };

        public static void Register(StandInServer server)
        {
            var state = server.State;
            for (int i = 0; i < testAccounts.GetLength(0); i++)
                if (state.FindByLogin(testAccounts[i, 0]) == null) state.AddAccount(testAccounts[i, 0], testAccounts[i, 1]);

            // A session that comes back to its character learns its account (sign-ins, tutorial state) when its
            // websocket opens, as one that has just chosen the character does (CharacterCommands).
            server.Connected += session =>
            {
                if (session.Account.ActiveCharacterId != -1)
                    server.SendEvent(session.Account.Id, "event.account_info", CharacterCommands.AccountInfo(session.Account));
            };

            // AuthAttachParams {type, data: AuthLocalDeviceParams} -> Reply {}: the sign-in joins the caller's
            // account, or fails with 44 when it already belongs to another one.
            server.Commands["auth.attach"] = (session, data) =>
            {
                Account account = session.RequireAccount();
                var fields = data["data"] as JsonObject ?? new JsonObject();
                string type = data.RequireString("type");
                string linkType = type == "login_reg" ? "login" : type;
                string key = Identity(type, fields);
                Account owner = Owner(state, linkType, key);
                if (owner == account) return null;
                if (owner != null) throw new CommandError(AttachedElsewhere, "This sign-in belongs to another account");
                if (linkType == "login")
                {
                    account.Login = key;
                    account.Password = fields.GetString("password");
                }
                var link = new AuthLink { Id = state.NewId(), Type = linkType, Key = key };
                account.Auths.Add(link);
                SendAuthChange(session, account, "add", link);
                return null;
            };

            // Gpg.Params {authCode} -> Reply {token}: the account the Play Games user is attached to; a user seen
            // for the first time gets a new account.
            server.Commands["auth.gpg"] = (session, data) =>
                SignInThrough(state, session, "google_play_games", data.RequireString("authCode"));

            // GameCenter.Params {playerId, bundleId, publicKeyUrl, signature, salt, timestamp} -> Reply {token}: the
            // same for a Game Center player (the signature is taken as it comes).
            server.Commands["auth.game_center"] = (session, data) =>
                SignInThrough(state, session, "game_center", data.RequireString("playerId"));

            // AuthDetach.Params {authId} -> Reply {}.
            server.Commands["auth.detach"] = (session, data) =>
            {
                Account account = session.RequireAccount();
                long authId = data.GetLong("authId", -1);
                AuthLink link = account.Auths.FirstOrDefault(l => l.Id == authId);
                if (link == null) throw new CommandError(ErrorCodes.BadRequest, "No sign-in " + authId + " on this account");
                account.Auths.Remove(link);
                SendAuthChange(session, account, "remove", link);
                return null;
            };

            // Logout.Params {} -> Reply {}: the account leaves its character (the client goes to the creator).
            server.Commands["game.logout"] = (session, data) =>
            {
                session.RequireAccount().ActiveCharacterId = -1;
                return null;
            };

            // SetLanguageCommand.Params {language} -> Reply {}.
            server.Commands["game.set_language"] = (session, data) =>
            {
                session.RequireAccount().Language = data.RequireString("language");
                return null;
            };

            // UpdateUserInfo.Params {characterId, avatarUrl} -> Reply {}: the new avatar, sent as event.char_info.
            server.Commands["game.update_character"] = (session, data) =>
            {
                Account account = session.RequireAccount();
                long characterId = data.GetLong("characterId", -1);
                Character character = account.Characters.FirstOrDefault(c => c.CharacterId == characterId);
                if (character == null) throw new CommandError(ErrorCodes.BadRequest, "No character " + characterId + " on this account");
                character.Stats["avatar_url"] = data.RequireString("avatarUrl");
                session.SendEvent("event.char_info", CharacterCommands.CharInfo(character, true));
                return null;
            };

            AdminCommands.Register(server);
        }

        /// <summary>AccountInfoEvent.authList: [{authType, authId}].</summary>
        public static JsonArray AuthList(Account account)
        {
            var list = new JsonArray();
            foreach (var link in account.Auths) list.Add(new JsonObject { ["authType"] = link.Type, ["authId"] = link.Id });
            return list;
        }

        /// <summary>Who signs in, by the attach type: the Play Games auth code, the Game Center player id, the
        /// device id or the login.</summary>
        static string Identity(string type, JsonObject fields)
        {
            switch (type)
            {
                case "google_play_games": return fields.RequireString("authCode");
                case "game_center": return fields.RequireString("playerId");
                case "local_device": return fields.RequireString("deviceId");
                case "login_reg": return fields.RequireString("login");
                default: throw new CommandError(ErrorCodes.BadRequest, "Unknown sign-in type: " + type);
            }
        }

        /// <summary>The account a sign-in belongs to: attached to it, or (a device or a login) its own.</summary>
        static Account Owner(ServerState state, string linkType, string key)
        {
            Account owner = state.Accounts.Values.FirstOrDefault(a => a.Auths.Any(l => l.Type == linkType && l.Key == key));
            if (owner != null) return owner;
            if (linkType == "local_device") return state.FindByDevice(key);
            if (linkType == "login") return state.FindByLogin(key);
            return null;
        }

        static JsonObject SignInThrough(ServerState state, Session session, string linkType, string key)
        {
            Account account = Owner(state, linkType, key);
            if (account == null)
            {
                account = state.AddAccount();
                account.Auths.Add(new AuthLink { Id = state.NewId(), Type = linkType, Key = key });
            }
            session.Account = account;
            session.Token = state.IssueToken(account);
            return new JsonObject { ["token"] = session.Token };
        }

        /// <summary>event.account_update {accountId, authList: [{action, auth: {authType, authId}}]}.</summary>
        static void SendAuthChange(Session session, Account account, string action, AuthLink link)
        {
            session.SendEvent("event.account_update", new JsonObject
            {
                ["accountId"] = account.Id,
                ["authList"] = new JsonArray
                {
                    new JsonObject { ["action"] = action, ["auth"] = new JsonObject { ["authType"] = link.Type, ["authId"] = link.Id } },
                },
            });
        }
    }
}
