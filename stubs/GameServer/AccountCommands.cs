// The game server's stand-in: the account area — sign-in over HTTPS (auth.local_device, auth.login, auth.reg)
// the account's own info (game.get_self_info) and its push token (game.set_push_id).
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class AccountCommands
    {
        public static void Register(StandInServer server)
        {
            var state = server.State;

            // SetPushId.Params {pushId}: the device's push token, kept on the account.
            server.Commands["game.set_push_id"] = (session, data) =>
            {
                session.RequireAccount().PushId = data.GetString("pushId");
                return null;
            };

            // LocalDevice.Params {deviceId, md5hash} -> Reply {token, accountId}. One account per device id;
            // the hash is not checked.
            server.Commands["auth.local_device"] = (session, data) =>
            {
                string deviceId = data.GetString("deviceId") ?? session.DeviceId;
                if (string.IsNullOrEmpty(deviceId)) throw new CommandError(ErrorCodes.BadRequest, "Missing parameter: deviceId");
                Account account = state.FindByDevice(deviceId) ?? state.AddAccount(deviceId: deviceId);
                return SignIn(state, session, account, true);
            };

            // Login.Params {login, password} -> Reply {token}.
            server.Commands["auth.login"] = (session, data) =>
            {
                Account account = state.FindByLogin(data.RequireString("login"));
                if (account == null || account.Password != data.GetString("password"))
                    throw new CommandError(ErrorCodes.WrongLogin, "Wrong login or password");
                return SignIn(state, session, account, false);
            };

            // Registration.Params {login, password} -> Reply {token}; a new account.
            server.Commands["auth.reg"] = (session, data) =>
            {
                string login = data.RequireString("login");
                string password = data.RequireString("password");
                if (state.FindByLogin(login) != null)
                    throw new CommandError(ErrorCodes.LoginTaken, "Login already taken");
                return SignIn(state, session, state.AddAccount(login, password, session.DeviceId), false);
            };

            // GetSelf.Reply = SelfInfo {slots:[{index, character:CharInfo}], maxCount, activeCharacterId}; only
            // filled slots are listed (the client reads slot.character of each).
            server.Commands["game.get_self_info"] = (session, data) =>
            {
                Account account = session.RequireAccount();
                return new JsonObject
                {
                    ["slots"] = CharacterCommands.Slots(account), ["maxCount"] = account.MaxSlots, ["activeCharacterId"] = account.ActiveCharacterId,
                };
            };
        }

        /// <summary>A new token for the account; the reply {token} (and accountId for auth.local_device).</summary>
        static JsonObject SignIn(ServerState state, Session session, Account account, bool withAccountId)
        {
            session.Account = account;
            session.Token = state.IssueToken(account);
            var reply = new JsonObject { ["token"] = session.Token };
            if (withAccountId) reply["accountId"] = account.Id;
            return reply;
        }
    }
}
