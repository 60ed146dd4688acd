/*
 * End-to-end tests of chat, groups and trade, driven through the client's UI, with checks on both
 * the screen text and the server's recorded requests and state. Helpers set the scene up in three
 * ways. Give changes the server state and pushes an inventory event to the client. As sends a
 * command over HTTPS as another account, standing in for the other players. Open and See tap the
 * UI and wait for the result. All reads and writes of Server.State happen inside lock
 * (Server.State).
 */
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.SavePrefs;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Chat, groups and trade, each opened from the map's buttons, against the server's two other players
    /// (Morgana, who leads "Night Watch", and Van Helsing, its member).</summary>
    public class SocialTests : GameHarness
    {
        /// <summary>A new device past the agreement: a witch on the map.</summary>
        void NewWitchOnTheMap()
        {
            NewPlayerOnTheMap("Neo", "Witch");
        }

        /// <summary>
        /// Finds the logged-in account by the client's current token and returns its only
        /// character; Single fails if the account has none or more than one.
        /// </summary>
        Character Me()
        {
            lock (Server.State) return Server.State.FindByToken(GlobalApiValues.token).Characters.Single();
        }

        /// <summary>
        /// Returns the server's social data (groups, leader, member) built from the current state,
        /// read under the state lock.
        /// </summary>
        GameServer.Social Social()
        {
            lock (Server.State) return GameServer.Social.Of(Server.State);
        }

        /// <summary>The server puts things into the character's bag and tells the client.</summary>
        void Give(string itemId, int count)
        {
            // Me takes the state lock itself, so it is called before the lock block below.
            var me = Me();
            lock (Server.State)
            {
                // The item is given and the event is sent under one lock, so the server state
                // already holds the item when the client hears about it.
                var change = InventoryCommands.Give(Server.State, me, itemId, count);
                Server.SendEvent("event.inventory_update", new JsonObject { ["objectId"] = me.ObjectId, ["changes"] = new JsonArray { change } });
            }
            // Returns only once the client's own inventory lists the item, so later steps can rely
            // on it being there.
            Assert.True(RunUntil(() => GlobalGameInfo.currentPlayerCharacterInfo.inventory.items.Any(i => i.itemId == itemId)));
        }

        /// <summary>Another player's command, sent from that player's own device (HTTPS with its token).</summary>
        void As(Character who, string command, JsonObject data)
        {
            string token;
            // Issues a fresh token for the account that owns the character, so the request is made
            // with that player's rights and not the client's.
            lock (Server.State) token = Server.State.IssueToken(GroupCommands.AccountOf(Server.State, who));
            using (var http = new HttpClient())
            {
                var request = new HttpRequestMessage(HttpMethod.Post, Server.Url + "/api/v1/" + command)
                {
                    Content = new StringContent(data.ToJsonString(), Encoding.UTF8, "application/json"),
                };
                request.Headers.Add("Token", token);
                // A non-success HTTP status fails the test, and the failure message is the
                // command's name.
                Assert.True(http.Send(request).IsSuccessStatusCode, command);
            }
        }

        /// <summary>Taps the map's button of the scene and waits for the scene.</summary>
        void Open(string scene)
        {
            Assert.True(Click(scene));
            // A scene counts as open once a root object with the scene's name is active in the
            // hierarchy; loading may take up to 20 seconds.
            Assert.True(RunUntil(() => Object.FindObjectsOfType<Transform>().Any(t => t.parent == null && t.name == scene && t.gameObject.activeInHierarchy), 20f));
        }

        /// <summary>
        /// Waits for the text to appear and, on timeout, fails with the whole screen in the
        /// message.
        /// </summary>
        void See(string text, float seconds = 5f) { Assert.True(RunUntil(() => Screen.Contains(text), seconds), "Not on screen: " + text + "\n" + Screen); }

        [Fact]
        public void AMessageSentInPublicComesBackAndShowsInPublicNotInGroup()
        {
            if (Isolated.Run(this)) return;
            NewWitchOnTheMap();
            Open(Scenes.Chat);
            See("Good evening, hunters and witches!");

            // Enter in the message field sends it.
            Input.SetKey(KeyCode.Return, true);
            // One frame passes with Return held before typing, so the held key is seen while the
            // message is being entered.
            PlayerLoop.Frame();
            Player.Touchscreen.Type("Message", "Hello all");
            Input.SetKey(KeyCode.Return, false);

            See("Text: Hello all");
            // Single also proves the message was sent exactly once.
            var sent = Server.ReceivedNamed("game.send_chat_message").Single().Data;
            Assert.Equal("Public", (string)sent["type"]);
            Assert.Equal("Hello all", (string)sent["payload"]);
            // The message field is empty again after sending.
            Assert.Contains("[Message: ]", Screen);

            Assert.True(Click("GroupTab"));
            See("NoGroup: You are in no group yet");
            // The public message must not leak into the group channel's view.
            Assert.DoesNotContain("Hello all", Screen);
        }

        [Fact]
        public void TheHistoryListsTheServersMessagesOldestFirst()
        {
            if (Isolated.Run(this)) return;
            NewWitchOnTheMap();
            Open(Scenes.Chat);

            See("Text: Anyone has wood to trade?");
            string screen = Screen;
            // Each text's index in the screen dump gives its place in the list. The assertion
            // below requires the order welcome, then evening, then wood.
            int welcome = screen.IndexOf("Welcome to the chat!"), evening = screen.IndexOf("Good evening"), wood = screen.IndexOf("Anyone has wood");
            Assert.True(welcome >= 0 && welcome < evening && evening < wood, screen);
            Assert.Contains("Sender: Morgana", screen);
            Assert.DoesNotContain("old mill", screen);
            // Opening the chat asks for the history of three channels, in the order Public, Group,
            // System.
            Assert.Equal(new[] { "Public", "Group", "System" },
                Server.ReceivedNamed("game.get_chat_messages").Select(c => (string)c.Data["channel"]).ToArray());
        }

        [Fact]
        public void AGroupCreatedWithANameShowsTheOwnerView()
        {
            if (Isolated.Run(this)) return;
            NewWitchOnTheMap();
            // Creating a group uses up this banner; the creation screen names it as the thing
            // needed, and the inventory is empty afterwards.
            Give("witch_banner", 1);
            Open(Scenes.Group);
            See("<Night Watch");

            Assert.True(Click("NewGroup"));
            See("<NeededThing: Witch's banner>");
            Assert.True(Click("Next"));
            // Choosing the first emblem is what makes the request's iconUrl end in
            // witch_gerb_1.png.
            Assert.True(Click("NewEmblem1"));
            Player.Touchscreen.Type("NewGroupName", "Wolves");
            Player.Touchscreen.Type("NewGroupDescription", "We hunt at night");
            Assert.True(Click("CreateGroup"));

            See("\n  Name: Wolves");
            var create = Server.ReceivedNamed("game.create_group").Single().Data;
            Assert.Equal("Wolves", (string)create["name"]);
            Assert.Equal("images/groups/witch_gerb_1.png", (string)create["iconUrl"]);
            // The owner's view has Edit and Requests but no Leave button.
            Assert.Contains("<EditGroup: Edit>", Screen);
            Assert.Contains("<RequestsTab: Requests>", Screen);
            Assert.DoesNotContain("<LeaveGroup", Screen);
            Assert.Empty(Me().Inventory);
        }

        [Fact]
        public void ARequestToAnotherAccountsGroupSendsItsIdAndTheOwnersAcceptMakesUsAMember()
        {
            if (Isolated.Run(this)) return;
            NewWitchOnTheMap();
            Open(Scenes.Group);
            Assert.True(Click("Night Watch"));
            See("<Apply: Ask to join>");
            Assert.True(Click("Apply"));

            Assert.True(RunUntil(() => Server.ReceivedNamed("game.group_request").Length == 1));
            // The request must carry the id of the server's first group, the one listed as Night
            // Watch.
            Assert.Equal(Social().Groups[0].Id, (long)Server.ReceivedNamed("game.group_request")[0].Data["groupId"]);
            // After the request the client fetches the group list a second time; waiting for that,
            // and for the wait notice to go, means the list shown is the refreshed one.
            Assert.True(RunUntil(() => Server.ReceivedNamed("game.get_group_list").Length == 2 && !Screen.Contains("Please wait")));
            Assert.True(Click("Night Watch"));
            See("<Apply: Take the request back>");

            // The leader accepts by the applicant's character id, sent from the leader's own
            // account through As.
            As(Social().Leader, "game.group_response", new JsonObject { ["characterId"] = Me().CharacterId, ["accept"] = true });
            // The client learns that it joined from the group_name stat, not from a reply to its
            // own request.
            Assert.True(RunUntil(() => GlobalGameInfo.currentPlayerCharacterInfo.stats.GetString("group_name") == "Night Watch"));
            Assert.True(Click("Back"));
            Open(Scenes.Group);
            See("Leader: Morgana");
            Assert.Contains("<LeaveGroup: Leave>", Screen);
            Assert.Contains("Name: Van Helsing", Screen);
            // A plain member sees Leave but no Exclude buttons, which are only for the owner.
            Assert.DoesNotContain("<Exclude", Screen);
        }

        [Fact]
        public void TheOwnerAcceptsARequestAndTheApplicantJoinsTheMembers()
        {
            if (Isolated.Run(this)) return;
            NewWitchOnTheMap();
            Give("witch_banner", 1);
            // The client's player creates the group directly over HTTPS, using the banner's object
            // id, so the UI part of the test starts with Neo as an owner.
            As(Me(), "game.create_group", new JsonObject { ["itemObjectId"] = Me().Inventory.Single().ObjectId, ["name"] = "Wolves" });
            var helsing = Social().Member;
            // The member first leaves Night Watch so that a request to the new group can be made.
            As(helsing, "game.group_leave", new JsonObject());
            As(helsing, "game.group_request", new JsonObject { ["groupId"] = Social().GroupOf(Me()).Id });
            // Waiting for the owner stat makes sure the client knows it owns the group before the
            // group scene is opened.
            Assert.True(RunUntil(() => GlobalGameInfo.currentPlayerCharacterInfo.stats.GetBool("is_group_owner") == true));

            Open(Scenes.Group);
            Assert.True(Click("RequestsTab"));
            See("Name: Van Helsing");
            Assert.True(Click("AcceptRequest"));

            Assert.True(RunUntil(() => Server.ReceivedNamed("game.group_response").Length == 1));
            var response = Server.ReceivedNamed("game.group_response")[0].Data;
            Assert.Equal(helsing.CharacterId, (long)response["characterId"]);
            Assert.True((bool)response["accept"]);
            Assert.True(Click("MembersTab"));
            // The Exclude button next to the new member shows that the owner's view now lists
            // them.
            See("<Exclude>");
            Assert.Contains("Name: Van Helsing", Screen);
        }

        [Fact]
        public void AnOfferMadeWithCountsSendsThemAndAppearsUnderMyOffers()
        {
            if (Isolated.Run(this)) return;
            NewWitchOnTheMap();
            Give("iron", 10);
            // The server object id of the iron stack is kept; the offer must send this id, not the
            // item type.
            long iron = Me().Inventory.Single().ObjectId;
            Open(TradeSceneName);
            See("<Iron: Iron 5 for Wood 3>");
            // A look at another's offer, closed without taking it.
            Assert.True(Click("Iron"));
            See("<OfferAction: Accept>");
            Assert.True(Click("OfferClose"));

            Assert.True(Click("MyOffers"));
            See("NoOffers");
            Assert.True(Click("NewOffer"));
            Assert.True(Click("GiveThing"));
            Assert.True(Click("Iron"));
            // Counts start at one and each tap adds one: two GiveMore taps make 3 iron, and one
            // WantMore tap makes 2 wood, which are the values checked in the request.
            Assert.True(Click("GiveMore"));
            Assert.True(Click("GiveMore"));
            Assert.True(Click("WantThing"));
            Assert.True(Click("Wood"));
            Assert.True(Click("WantMore"));
            See("<OfferAction: Make the offer>");
            Assert.True(Click("OfferAction"));

            Assert.True(RunUntil(() => Server.ReceivedNamed("game.make_trade_offer").Length == 1), Screen);
            var offer = Server.ReceivedNamed("game.make_trade_offer")[0].Data;
            Assert.Equal(iron, (long)offer["itemObjectId"]);
            Assert.Equal(3, (int)offer["offerCount"]);
            // The wanted item goes by its item id, while the given one goes by its object id.
            Assert.Equal("wood", (string)offer["counterOfferItemId"]);
            Assert.Equal(2, (int)offer["counterOfferCount"]);
            Assert.Empty(Server.ReceivedNamed("game.accept_trade_offer"));
            See("<Iron: Iron 3 for Wood 2>");
        }

        [Fact]
        public void AcceptingAnOfferSendsItsId()
        {
            if (Isolated.Run(this)) return;
            NewWitchOnTheMap();
            // Three wood is what the other player's offer asks for (Iron 5 for Wood 3), so the
            // client can pay for it.
            Give("wood", 3);
            Open(TradeSceneName);
            Assert.True(Click("Iron"));
            See("<OfferAction: Accept>");
            // The id is read from the server's state for the member's single offer, to compare it
            // with what the client sends.
            long offerId = Social().Member.TradeOffers.Single().Id;
            Assert.True(Click("OfferAction"));

            Assert.True(RunUntil(() => Server.ReceivedNamed("game.accept_trade_offer").Length == 1));
            Assert.Equal(offerId, (long)Server.ReceivedNamed("game.accept_trade_offer")[0].Data["offerId"]);
            See("NoOffers");
            // Accepting moves the offer's 5 iron into the client's inventory.
            Assert.True(RunUntil(() => GlobalGameInfo.currentPlayerCharacterInfo.inventory.items.Any(i => i.itemId == "iron" && i.count == 5)));
        }

        /// <summary>
        /// The trade scene's name is taken from Player.Boot, so Open waits for the same name that
        /// the boot code uses.
        /// </summary>
        const string TradeSceneName = Player.Boot.TradeScene;
    }
}
