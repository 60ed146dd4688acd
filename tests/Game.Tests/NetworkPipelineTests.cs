/*
 * Tests of the client's network layer against the test server: HTTPS and socket commands with
 * typed replies, server error codes, server-pushed events, and recovery after a dropped socket.
 * Each test builds the network with BuildNetwork, usually logs in by device first, and then sends
 * commands through the Send helper. Send pumps the game loop until the reply callback has fired.
 * Tests then compare the reply with what the server recorded through Server.ReceivedNamed.
 */
using System.Linq;
using Assets.AR_RPG.Scripts.Network;
using Assets.NetworkApi.Scripts.Api.Commands.Authorization;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.NetworkApi.Scripts.Api.Commands.User;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using Assets.NetworkApi.Scripts.WebSocket;
using Xunit;

namespace Game.Tests
{
    public class NetworkPipelineTests : GameHarness
    {
        /// <summary>
        /// Sends the command and returns its typed reply. The reply arrives through a callback, so
        /// this pumps the loop with RunUntil until the callback has set it, and fails the test with
        /// the command's name if it never comes. The result is never null.
        /// </summary>
        T Send<T>(Assets.NetworkApi.Scripts.Api.Scripts.CommandApi command) where T : Assets.NetworkApi.Scripts.Api.Scripts.BaseReply, new()
        {
            T reply = null;
            NetworkController.SendBackToReply<T>(command, r => reply = r);
            Assert.True(RunUntil(() => reply != null), "no reply to " + command.GetCommandName());
            return reply;
        }

        /// <summary>
        /// Logs in as the fixed test device and stores the reply's token in GlobalApiValues.token.
        /// The socket tests call this before GetSelf, which then succeeds.
        /// </summary>
        string LoginByDevice()
        {
            var reply = Send<LocalDevice.Reply>(new LocalDevice(new LocalDevice.Params { deviceId = "device-1", md5hash = "x" }));
            GlobalApiValues.token = reply.token;
            return reply.token;
        }

        [Fact]
        public void HttpsCommandReachesTheServerAndItsTypedReplyComesBack()
        {
            // The test body below runs only when Isolated.Run returns false.
            if (Isolated.Run(this)) return;
            BuildNetwork();
            var reply = Send<LocalDevice.Reply>(new LocalDevice(new LocalDevice.Params { deviceId = "device-1", md5hash = "x" }));

            Assert.Equal(0, reply.error);
            Assert.False(string.IsNullOrEmpty(reply.token));
            Assert.True(reply.accountId > 0);
            // Single also checks that the server got exactly one auth.local_device request, and
            // that it carried the device id sent.
            Assert.Equal("device-1", (string)Server.ReceivedNamed("auth.local_device").Single().Data["deviceId"]);
        }

        [Fact]
        public void SocketCommandWithNoSocketOpenOpensOneAndIsAnswered()
        {
            if (Isolated.Run(this)) return;
            BuildNetwork();
            LoginByDevice();
            // Precondition: logging in goes over HTTPS and leaves the socket closed, so the
            // GetSelf below is what has to open it.
            Assert.False(WebSocketClient.IsConnected());

            var reply = Send<GetSelf.Reply>(new GetSelf(new GetSelf.Params()));

            Assert.Equal(0, reply.error);
            // The test server answers GetSelf with a maxCount of 3.
            Assert.Equal(3, reply.maxCount);
            Assert.True(WebSocketClient.IsConnected());
        }

        [Fact]
        public void ServerErrorComesBackAsTheReplysCodeAndMessage()
        {
            if (Isolated.Run(this)) return;
            BuildNetwork();
            // Registers the login with the right password first, so the failed login below is
            // rejected for its password and not for an unknown login.
            Send<Registration.Reply>(new Registration(new Registration.Params { login = "neo", password = "right" }));

            var reply = Send<Login.Reply>(new Login(new Login.Params { login = "neo", password = "wrong" }));

            Assert.Equal(GameServer.ErrorCodes.WrongLogin, reply.error);
            Assert.False(string.IsNullOrEmpty(reply.message));
            Assert.Null(reply.token);
            // A command's own text for a code, also when it was made without parameters.
            Assert.Equal("Пользователь авторизован", new GetSelf().GetErrorFromNumber(0));
        }

        /// <summary>
        /// Each listener receives only the event named by its type: gold_changed fills the first
        /// one, and a second listener added later still gets item_lost.
        /// </summary>
        [Fact]
        public void ServerEventReachesTheListenerAddedWithAddEventListener()
        {
            if (Isolated.Run(this)) return;
            BuildNetwork();
            LoginByDevice();
            // GetSelf opens the socket that the events below arrive on.
            var self = Send<GetSelf.Reply>(new GetSelf(new GetSelf.Params()));
            EventGoldChanged.EventReply received = null;
            WebSocketClient.AddEventListener(new EventGoldChanged(e => received = e));

            Server.SendEvent("event.gold_changed", new { objectId = 7, delta = -15 });

            Assert.True(RunUntil(() => received != null));
            Assert.Equal(7, received.objectId);
            Assert.Equal(-15, received.delta);

            EventItemLost.EventReply lost = null;
            WebSocketClient.AddEventListener(new EventItemLost(e => lost = e));
            Server.SendEvent("event.item_lost", new { objectId = 7, itemId = "iron", count = 2 });
            Assert.True(RunUntil(() => lost != null));
            Assert.Equal(2, lost.count);
        }

        [Fact]
        public void DroppedSocketShowsTheDisconnectWindowThenReconnectsAndANewReplyHidesIt()
        {
            if (Isolated.Run(this)) return;
            var controller = BuildNetwork();
            LoginByDevice();
            Send<GetSelf.Reply>(new GetSelf(new GetSelf.Params()));
            string networkError = null;
            // The handler is attached before the drop, so the assertion further down shows that
            // the drop raised OnErrorNetwork.
            NetworkController.OnErrorNetwork += e => networkError = e;

            Server.Disconnect(null);

            Assert.True(RunUntil(() => controller.disconnectWindow.activeSelf));
            Assert.NotNull(networkError);
            // Reconnecting may take a while, so this waits up to 20 seconds instead of the
            // default.
            Assert.True(RunUntil(() => WebSocketClient.IsConnected(), 20f));
            Send<GetSelf.Reply>(new GetSelf(new GetSelf.Params()));
            // The window is hidden by the new reply, not by the reconnect alone: it is checked
            // only after a reply has come back.
            Assert.False(controller.disconnectWindow.activeSelf);
        }
    }
}
