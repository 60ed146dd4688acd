// The game server's stand-in: the tutorial area — the account's tutorial state (AccountInfoEvent.tutorialState:
// none, activated, completed) with game.activate_tutorial and game.update_tutorial, each answered with the
// account's event.account_info, and game.repeat_connect_events, which sends the connection what it gets on
// connecting (the client asks for it when the tutorial has let go of the real events).
using System;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class TutorialCommands
    {
        /// <summary>The state a new account starts in: "completed" (the map opens without the tutorial), or "none"
        /// (a new player: the client activates the tutorial) with the setting GAME_TUTORIAL=new.</summary>
        public static string NewAccountState()
        {
            return Environment.GetEnvironmentVariable("GAME_TUTORIAL") == "new" ? "none" : "completed";
        }

        public static void Register(StandInServer server)
        {
            var state = server.State;

            // ActivateTutorial.Params {} -> Reply {}: an account that has not started it starts it.
            server.Commands["game.activate_tutorial"] = (session, data) =>
            {
                Account account = session.RequireAccount();
                if (account.TutorialState == "none") account.TutorialState = "activated";
                session.SendEvent("event.account_info", CharacterCommands.AccountInfo(account));
                return null;
            };

            // UpdateTutorial.Params {complete} -> Reply {}: complete ends it, otherwise it runs (again).
            server.Commands["game.update_tutorial"] = (session, data) =>
            {
                Account account = session.RequireAccount();
                account.TutorialState = data["complete"] is JsonValue complete && complete.TryGetValue(out bool done) && done
                    ? "completed" : "activated";
                session.SendEvent("event.account_info", CharacterCommands.AccountInfo(account));
                return null;
            };

            // RepeatConnectEvents.Params {} -> Reply {}: the connection is sent its connect events again, and the
            // map objects in sight are sent again with its next position (game.send_coord), as to a new one.
            server.Commands["game.repeat_connect_events"] = (session, data) =>
            {
                session.RequireAccount();
                state.Map.Sent.Remove(session);
                server.RepeatConnected(session);
                return null;
            };
        }
    }
}
