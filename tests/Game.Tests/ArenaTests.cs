/*
 * End-to-end tests of the arena. The server starts a battle between its rival character and a new
 * player's character. The tests then follow the client through the countdown, the arena scene,
 * slot use, giving up, the result window and arena offers. Battles are created and changed under
 * lock (Server.State), and battle and achievement events are pushed with Server.SendEvent.
 * Outcomes are read from the screen text, the server's received requests and SavedSettings. Press
 * sends only one half of a tap, so holding a button can be told apart from a Click.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Arena;
using Assets.AR_RPG.Scripts.ArScene;
using Assets.AR_RPG.Scripts.SavePrefs;
using GameServer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class ArenaTests : GameHarness
    {
        /// <summary>From the first start to a new character (a hunter, as the creator offers first) on the map.</summary>
        Character OpenTheMapAsANewPlayer()
        {
            NewPlayerOnTheMap();
            // Searches every account's characters. Exactly one may be named Neo, the name
            // NewPlayerOnTheMap gives; otherwise Single throws.
            lock (Server.State) return Server.State.Accounts.Values.SelectMany(a => a.Characters).Single(c => c.Stats["name"] == "Neo");
        }

        /// <summary>The stand-in's rival attacks the player on the map, and the player enters the arena.</summary>
        Battle AttackedByTheRival(Character player)
        {
            Battle battle;
            // The rival is passed first and so becomes players[0], while the player is players[1].
            // The give-up and result tests rely on this order for Winner and Results.
            lock (Server.State) battle = BattleCommands.Start(Server, BattleCommands.Rival(Server.State), player, "simple");
            Assert.True(SceneIs("Arena", 20f));
            return battle;
        }

        /// <summary>Runs the player until the condition holds, failing with what the screen shows.</summary>
        void Until(System.Func<bool> condition, float seconds = 10f)
        {
            Assert.True(RunUntil(condition, seconds), Screen);
        }

        /// <summary>
        /// Waits up to the default 10 seconds for the turn line; the slot and give-up tests call it
        /// before their first tap.
        /// </summary>
        void MyTurn() { Until(() => Screen.Contains("TurnLine: Your turn")); }

        static void Press(string name, bool down)
        {
            // Takes the first active Transform with that name, skipping inactive copies; First
            // throws if none is showing. Only the down or the up handler runs, so a press can stay
            // held across frames.
            var target = Object.FindObjectsOfType<Transform>().First(t => t.name == name && t.gameObject.activeInHierarchy).gameObject;
            if (down) ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
            else ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
        }

        [Fact]
        public void AnAttackOnThePlayerShowsTheCountdownThenTheArenaWithBothFightersAndTellsTheServerItIsReady()
        {
            if (Isolated.Run(this)) return;
            var player = OpenTheMapAsANewPlayer();
            Battle battle;
            lock (Server.State) battle = BattleCommands.Start(Server, BattleCommands.Rival(Server.State), player, "simple");

            Until(() => Screen.Contains("You are attacked!") && Screen.Contains("Enemy: Vlad"));
            // The arena must not load within 1 second but must within the next 10, so the
            // countdown screen stays up for at least a second.
            Assert.False(SceneIs("Arena", 1f));
            Assert.True(SceneIs("Arena", 10f));
            Until(() => Screen.Contains("PlayerName: Neo") && Screen.Contains("EnemyName: Vlad")
                && Screen.Contains("PlayerHp: 100%") && Screen.Contains("EnemyHp: 100%"));
            // The arena's ground is a scene of its own; a simple battle loads ArenaGround.
            Until(() => SceneManager.GetSceneByName("ArenaGround").isLoaded);
            // One ready at this point; the arena sends its second later, which the count of 2
            // below waits for.
            Until(() => Server.ReceivedNamed("battle.ready_for_turn").Length == 1);

            // The debug button asks the server for the battle's state.
            Assert.True(Click("DebugBattleInfo"));
            Until(() => Server.ReceivedNamed("battle.get_info").Length == 1);

            // Actions that name no slot, then their damage or miss: handled without a throw, and each attack, once
            // played, tells the server the client is ready again (after the arena's own two readies).
            Until(() => Server.ReceivedNamed("battle.ready_for_turn").Length == 2);
            var thrown = 0;
            // Counts the exceptions the client logs through Application.logMessageReceived;
            // actions that name no slot must raise none.
            Application.logMessageReceived += (message, stack, type) => { if (type == LogType.Exception) thrown++; };
            // Two action events, each followed by its result: 5 damage, then a miss. Each played
            // attack adds one ready_for_turn, taking the count from 2 to 4.
            foreach (var action in new[] { new JsonObject { ["type"] = "action" }, new JsonObject { ["type"] = "damage", ["damage"] = 5 },
                new JsonObject { ["type"] = "action" }, new JsonObject { ["type"] = "fail", ["failType"] = "miss" } })
                Server.SendEvent("event.battle_event", new JsonObject { ["battleId"] = battle.BattleId, ["action"] = action });
            Until(() => Server.ReceivedNamed("battle.ready_for_turn").Length == 4);
            Assert.Equal(0, thrown);
        }

        [Fact]
        public void AnAcceptedOfferShowsItsOwnerTheAccepterInTheCountdown()
        {
            if (Isolated.Run(this)) return;
            var player = OpenTheMapAsANewPlayer();
            // As game.arena_accept_offer starts it: the accepter attacks, the offer's owner is players[0].
            lock (Server.State) BattleCommands.Start(Server, BattleCommands.Rival(Server.State), player, "arena");

            // For an arena battle the countdown names the other side with its fraction; the rival
            // shows as vampire.
            Until(() => Screen.Contains("You are attacked!") && Screen.Contains("Enemy: Vlad") && Screen.Contains("EnemyFraction: vampire"));
            Assert.True(SceneIs("Arena", 10f));
        }

        [Fact]
        public void AUsedSlotSendsItAndItsDamageLowersTheEnemysHpAndAHeldSlotDescribesItsThing()
        {
            if (Isolated.Run(this)) return;
            var player = OpenTheMapAsANewPlayer();
            AttackedByTheRival(player);
            MyTurn();

            // Holding Slot3 shows the crossbow's info within 2 seconds. Releasing it hides the
            // info, and neither half alone sends battle.use_slot.
            Press("Slot3", true);
            Until(() => Screen.Contains("ThingInfo: Hunter's crossbow"), 2f);
            Press("Slot3", false);
            Assert.DoesNotContain("ThingInfo", Screen);
            Assert.Empty(Server.ReceivedNamed("battle.use_slot"));

            // A full tap uses the slot: exactly one battle.use_slot with slotId 3. The crossbow's
            // damage of 10 shows the enemy at 90%.
            Assert.True(Click("Slot3"));
            Until(() => Server.ReceivedNamed("battle.use_slot").Length == 1);
            Assert.Equal(3, Server.ReceivedNamed("battle.use_slot").Single().Data.GetLong("slotId"));
            Until(() => Screen.Contains("EnemyHp: 90%") && Screen.Contains("Amount: 10"));
            // The rival answers on its own turn: the player's hp drops by its dagger's damage.
            Until(() => Screen.Contains("PlayerHp: 90%") && Screen.Contains("EnemyHp: 90%"));
            MyTurn();
        }

        [Fact]
        public void GivingUpAfterTheQuestionEndsTheBattleAsALossAndCountsIt()
        {
            if (Isolated.Run(this)) return;
            var player = OpenTheMapAsANewPlayer();
            var battle = AttackedByTheRival(player);
            MyTurn();
            // Read before giving up so the check below is relative: a loss adds exactly one to
            // deadCounter.
            int deaths = SavedSettings.deadCounter;

            Assert.True(Click("GiveUp"));
            Until(() => Screen.Contains("Message: Give up the battle?"));
            // The question alone sends nothing; only ArenaMessageOk sends battle.give_up.
            Assert.Empty(Server.ReceivedNamed("battle.give_up"));
            Assert.True(Click("ArenaMessageOk"));

            Until(() => Screen.Contains("Defeat: Defeat"));
            Assert.Single(Server.ReceivedNamed("battle.give_up"));
            // Winner 0 is players[0], the rival, so giving up hands it the win.
            Assert.Equal(0, battle.Winner);
            Assert.Equal(deaths + 1, SavedSettings.deadCounter);
        }

        [Fact]
        public void TheResultWindowListsTheThingsAndExpTheServerSentAndClosingItReturnsToTheMapWhereHeldAchievementsShow()
        {
            if (Isolated.Run(this)) return;
            var player = OpenTheMapAsANewPlayer();
            var battle = AttackedByTheRival(player);
            lock (Server.State)
            {
                // Rival hp 10, so the crossbow's 10 damage from the slot test ends the battle with
                // the first hit. Results is indexed like Players: nothing for the rival, and two
                // iron plus 25 exp for the player at index 1.
                battle.Players[0].Hp = 10;
                battle.Results = new[]
                {
                    null,
                    new JsonObject
                    {
                        ["gained"] = new JsonArray { new JsonObject { ["itemId"] = "iron", ["count"] = 2 } },
                        ["exp"] = 25,
                    },
                };
            }
            MyTurn();
            int deaths = SavedSettings.deadCounter;
            // An achievement won during the battle waits for the map.
            Server.SendEvent("event.achievement_unlocked", new JsonObject
            {
                ["objectId"] = player.ObjectId, ["achievementId"] = "crafter", ["level"] = 1,
                ["award"] = new JsonObject { ["items"] = new JsonArray(), ["gold"] = 5, ["exp"] = 5 },
            });

            // The single hit that wins the battle.
            Assert.True(Click("Slot3"));

            Until(() => Screen.Contains("Victory: Victory!") && Screen.Contains("Name: Iron")
                && Screen.Contains("Count: 2") && Screen.Contains("Exp: 25"));
            // The achievement is held back while the result window shows.
            Assert.DoesNotContain("AchievementName", Screen);
            // A win leaves deadCounter unchanged.
            Assert.Equal(deaths, SavedSettings.deadCounter);
            Assert.True(Click("BattleResultOk"));
            Assert.True(SceneIs(Scenes.Map3d));
            Until(() => Screen.Contains("AchievementName: Crafter"));
            // The map stays: the closed window loads nothing more, and the arena and its ground are gone.
            var loads = 0;
            // Counts scene loads over two more seconds; the closed window must trigger none.
            SceneManager.sceneLoaded += (scene, mode) => loads++;
            PlayerLoop.RunFor(2f, 1f / 60f);
            Assert.Equal(0, loads);
            Assert.Equal(Scenes.Map3d, SceneManager.GetActiveScene().name);
            Assert.False(SceneManager.GetSceneByName("Arena").isLoaded);
            Assert.False(SceneManager.GetSceneByName("ArenaGround").isLoaded);
        }

        [Fact]
        public void AnOfferCreatedWithARateSendsThatRateAndShowsAsTheOwnOffer()
        {
            if (Isolated.Run(this)) return;
            OpenTheMapAsANewPlayer();
            // Loads the arena list scene directly rather than through a map button.
            Assets.AR_RPG.Scripts.Utils.LoadScene.Load(Player.Boot.ArenasListScene);
            Assert.True(SceneIs(Player.Boot.ArenasListScene));
            // The list shows the rival's offer with its level and rate 10, next to the button that
            // creates an own offer.
            Until(() => Screen.Contains("<Offer(Clone): Vlad Lvl. 1 10>") && Screen.Contains("<CreateOffer"));

            Assert.True(Click("CreateOffer"));
            Until(() => Screen.Contains("RateCount: 10") && Screen.Contains("MinRateText: The lowest rate is 10 gold"));
            // Half a second for the window to finish opening before the rate taps.
            PlayerLoop.RunFor(0.5f, 1f / 60f);
            // From the minimum of 10, two steps up give 12. game.arena_create_offer must carry
            // that rate, and the own offer must show it.
            Assert.True(Click("RateUp"));
            Assert.True(Click("RateUp"));
            Assert.True(Click("CreateOfferOk"));

            Until(() => Server.ReceivedNamed("game.arena_create_offer").Length == 1);
            Assert.Equal(12, Server.ReceivedNamed("game.arena_create_offer").Single().Data.GetLong("rate"));
            Assert.True(Click("MyOffer"));
            Until(() => Screen.Contains("MyRate: Rate: 12"));
        }

        [Fact]
        public void TheRateCannotBeSetAboveTheGoldHeld()
        {
            if (Isolated.Run(this)) return;
            OpenTheMapAsANewPlayer();
            Assets.AR_RPG.Scripts.Utils.LoadScene.Load(Player.Boot.ArenasListScene);
            Assert.True(SceneIs(Player.Boot.ArenasListScene));
            Assert.True(Click("CreateOffer"));
            // The counter behind RateUp, read directly to check its exact value.
            var counter = Object.FindObjectOfType<ArenasListWindowCreateMyOffer>().buttonsIncDec;
            PlayerLoop.RunFor(0.5f, 1f / 60f);

            // Holding RateUp keeps raising the rate until it stops at 100, the gold a new
            // character holds. One more held second must not push it past that.
            Press("RateUp", true);
            Until(() => counter.currentCounter == 100, 15f);
            PlayerLoop.RunFor(1f, 1f / 60f);
            Press("RateUp", false);

            Assert.Equal(100, counter.currentCounter);
            Assert.Contains("RateCount: 100", Screen);
        }

        [Fact]
        public void AcceptingAnotherPlayersOfferStartsTheArenaBattleUnlessThePlayerIsBusy()
        {
            if (Isolated.Run(this)) return;
            var player = OpenTheMapAsANewPlayer();
            Assets.AR_RPG.Scripts.Utils.LoadScene.Load(Player.Boot.ArenasListScene);
            Assert.True(SceneIs(Player.Boot.ArenasListScene));
            Assert.True(Click("Offer(Clone)"));
            Until(() => Screen.Contains("OwnerName: Vlad") && Screen.Contains("OwnerFraction: Fraction: Vampire"));

            // A battle the client has not been told of yet keeps the player busy.
            Battle other;
            lock (Server.State)
            {
                var rival = BattleCommands.Rival(Server.State);
                // Built by hand and added to server state, so the client is never told of it. The
                // server still counts the player as busy, and Attack answers with the busy
                // message.
                other = new Battle
                {
                    BattleId = Server.State.NewId(), BattleType = "simple",
                    Players = new[]
                    {
                        new Fighter { Account = Server.State.Accounts.Values.First(a => a.Characters.Contains(rival)), Character = rival },
                        new Fighter { Account = Server.State.Accounts.Values.First(a => a.Characters.Contains(player)), Character = player },
                    },
                };
                Server.State.Battles.Add(other);
            }
            Assert.True(Click("Attack"));
            Until(() => Screen.Contains("Message: The player is busy"));
            Assert.True(Click("ArenasMessageOk"));

            // Marking the battle complete frees the player. The same offer then starts an arena
            // battle, whose ground is ArenaColiseum rather than the ArenaGround of a simple
            // battle.
            lock (Server.State) other.State = "battle_complete";
            Assert.True(Click("Offer(Clone)"));
            Assert.True(Click("Attack"));
            Assert.True(SceneIs("Arena", 20f));
            Until(() => Screen.Contains("EnemyName: Vlad") && SceneManager.GetSceneByName("ArenaColiseum").isLoaded);
            MyTurn();
        }
    }
}
