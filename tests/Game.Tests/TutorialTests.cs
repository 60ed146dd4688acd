/*
 * Tests of the guided tutorial, driven through its mentor's windows. OpenTheMap puts a new hunter
 * on the map after setting both the server's tutorial state for new accounts and the tutorial step
 * kept on the device. Each test starts from those two values. Next waits for a mentor line and
 * taps on, and Hold makes a long press. Many tests end by checking that the server received
 * nothing, which shows that while the tutorial runs, commands are answered on the device.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.Map3d.Utils;
using Assets.AR_RPG.Scripts.SavePrefs;
using Assets.AR_RPG.Scripts.Tutorial;
using Assets.AR_RPG.Scripts.Utils;
using GameServer;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class TutorialTests : GameHarness
    {
        /// <summary>From the first start to a new character (a hunter) on the map; the server's new accounts start in
        /// the given tutorial state, and the device keeps the given tutorial step.</summary>
        void OpenTheMap(string tutorialState = "none", int step = 2)
        {
            // Both values are set before the player reaches the map, so the account and the device
            // already hold them when the tutorial decides where to start.
            lock (Server.State) Server.State.NewAccountTutorialState = tutorialState;
            SavedSettings.tutorialStepNumber = step;
            NewPlayerOnTheMap();
        }

        /// <summary>Waits until the screen shows the text; fails with what it shows instead.</summary>
        void See(string text, float seconds = 10f) { Assert.True(RunUntil(() => Screen.Contains(text), seconds), Screen); }

        /// <summary>
        /// Waits for the mentor's line and then taps MentorNext, so a step that never comes fails
        /// with the screen shown.
        /// </summary>
        void Next(string mentorSays)
        {
            See("Mentor: " + mentorSays);
            Assert.True(Click("MentorNext"));
        }

        /// <summary>
        /// The test's account is the one whose character is named Neo, the name NewPlayerOnTheMap
        /// gives.
        /// </summary>
        Account MyAccount { get { lock (Server.State) return Server.State.Accounts.Values.Single(a => a.Characters.Any(c => c.Stats["name"] == "Neo")); } }

        static MapMarkers Markers { get { return Object.FindObjectOfType<MapMarkers>(); } }

        /// <summary>
        /// Presses on the first active object with the name, runs the loop for the given seconds at
        /// 60 frames a second, then releases it.
        /// </summary>
        static void Hold(string name, float seconds)
        {
            var target = Object.FindObjectsOfType<Transform>().First(t => t.name == name && t.gameObject.activeInHierarchy).gameObject;
            ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
            PlayerLoop.RunFor(seconds, 1f / 60f);
            ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
        }

        /// <summary>The greeting, then the cache beside the player searched through its marker's window.</summary>
        void SearchTheFirstCache()
        {
            Next("Welcome, Neo!");
            Next("This is the map");
            Next("This is your gold.");
            Next("A cache is hidden right beside you");
            Assert.True(Click("Stash"));
            See("<MarkerAction: Inspect>");
            // The action needs a long press; 3.3 seconds of holding finishes it.
            Hold("MarkerAction", 3.3f);
            See("Gold: 8");
        }

        [Fact]
        public void ANewAccountsTutorialIsActivatedAndStartsOverFromItsFirstStep()
        {
            if (Isolated.Run(this)) return;
            // The device kept a finished tutorial (step 100); the account's is not finished.
            OpenTheMap("none", 100);

            // Precondition: the device kept step 100 but the account was not finished, so the
            // client asks the server to activate the tutorial.
            Assert.True(RunUntil(() => Server.ReceivedNamed("game.activate_tutorial").Length == 1), Screen);
            Assert.Equal("activated", MyAccount.TutorialState);
            Assert.True(GlobalValues.isTutorialActive);
            See("Mentor: Welcome, Neo! I am your mentor.");
            // The device step is reset to 2, its first step.
            Assert.Equal(2, SavedSettings.tutorialStepNumber);
        }

        [Fact]
        public void ACompletedTutorialStaysAwayUntilTheDebugToolsStartItAgain()
        {
            if (Isolated.Run(this)) return;
            OpenTheMap("completed", 4);
            See("{PowerPlace: Power place / Name - Old Oak");

            Assert.False(GlobalValues.isTutorialActive);
            // Step 4 kept by the device is replaced by 100 because the account's tutorial is
            // completed.
            Assert.Equal(100, SavedSettings.tutorialStepNumber);
            Assert.DoesNotContain("Mentor:", Screen);
            Assert.Empty(Server.ReceivedNamed("game.activate_tutorial"));

            Assert.True(Click("DebugToggle"));
            Assert.True(Click("StartTutorial"));
            See("Mentor: Welcome, Neo!");
            // Starting again from the debug tools also resets the device step to 2.
            Assert.Equal(2, SavedSettings.tutorialStepNumber);
        }

        [Fact]
        public void WhileItRunsCommandsAreAnsweredOnTheDeviceAndTheServersEventsAreHeldBack()
        {
            if (Isolated.Run(this)) return;
            OpenTheMap();
            See("Mentor: Welcome, Neo!");
            // Clears the requests made while reaching the map, so the check below counts only
            // those made during the search.
            Server.ClearReceived();
            var stash = new MapStash { ObjectId = 9001, Name = "Old Well", SubType = "stash_cave", Lat = 55.7501, Lon = 37.62 };
            // The server sends a real cache; while the tutorial runs it is held back, so it is
            // neither stored nor shown.
            Server.SendEvent(MyAccount.Id, "event.stash_info", MapCommands.StashInfo(stash));

            SearchTheFirstCache();

            Assert.Empty(Server.Received);
            Assert.Null(GlobalGameInfo.GetStashInfoById(9001));
            Assert.DoesNotContain("Old Well", Screen);
        }

        [Fact]
        public void TheFollowBotKeepsBesideThePlayerAndGoesWhenItIsTurnedOff()
        {
            if (Isolated.Run(this)) return;
            OpenTheMap();
            SearchTheFirstCache();
            Next("Well done!");

            See("{werewolf_male: Name - Stranger / Level - 1");
            var player = Markers.playerMarker;
            // The bot's marker has the id -1.
            GameMarkerBase bot = Markers.GetMarkerToId(-1);
            // A distance under 0.01 km means the bot is within 10 m of the player.
            Assert.True(RunUntil(() => MapUtils.DistanceBetweenPointsKm(player.GetPosition(), bot.GetPosition()) < 0.01));

            // The player walks 50 m north; the bot follows to its side again.
            var gps = AccessController<PositionGPSController>.instance.fakeGpsCoordinates;
            gps.latitude += 0.00045;
            // First waits for the player marker to reach the new position, so that the distance
            // check below is made after the move.
            Assert.True(RunUntil(() => System.Math.Abs(player.GetPosition().latitude - gps.latitude) < 1e-6));
            Assert.True(RunUntil(() => MapUtils.DistanceBetweenPointsKm(player.GetPosition(), bot.GetPosition()) < 0.01), Screen);

            Object.FindObjectOfType<FollowBot>().enabled = false;
            // Turning the bot off removes both its marker and its character info under id -1.
            Assert.True(RunUntil(() => Markers.GetMarkerToId(-1) == null && GlobalGameInfo.GetCharInfoById(-1) == null));
        }

        [Fact]
        public void AttackingTheBotOpensTheArenaLessonWhoseFightEndsWithThePlayerDeadOnTheMap()
        {
            if (Isolated.Run(this)) return;
            OpenTheMap();
            SearchTheFirstCache();
            Next("Well done!");
            Next("Someone is following you");
            Assert.True(Click("werewolf_male"));
            See("<MarkerAction: Attack>");
            Hold("MarkerAction", 3.3f);

            Assert.True(SceneIs("Arena", 20f));
            See("PlayerName: Neo");
            See("EnemyName: Stranger");
            var battle = AccessController<BattleController>.instance;
            // The lesson's fighters: its stranger of 300 hp, the hunter's base thing in slot 0.
            Assert.True(RunUntil(() => battle.initBattleInfo != null && battle.initBattleInfo.players[1].maxHp == 300), Screen);
            Assert.Equal("hunter_crossbow", battle.initBattleInfo.players[0].slots.Single(s => s.slotId == 0).item.itemId);
            Next("This is the arena.");
            See("Mentor: Your turn! Tap your weapon to strike.");
            Assert.True(Click("Slot0"));
            Next("The stranger is strong.");

            // The fight: a strike each turn, until the stranger has beaten the player.
            Assert.True(RunUntil(() => { Player.Touchscreen.Click("Slot0"); return Screen.Contains("Defeat: Defeat"); }, 60f), Screen);
            // Losing the fight moves the device's tutorial to step 4, the death lesson.
            Assert.True(RunUntil(() => SavedSettings.tutorialStepNumber == 4, 10f));
            Assert.True(Click("BattleResultOk"));
            Assert.True(SceneIs(Scenes.Map3d, 20f));
            See("Mentor: The stranger has beaten you");
            See("DeathTime: ");
            Assert.Empty(Server.ReceivedNamed("game.attack"));
            // The whole fight ran on the device: no attack command and no battle request reached
            // the server.
            Assert.DoesNotContain(Server.Received, r => r.Name.StartsWith("battle."));
        }

        [Fact]
        public void TheDeadRevivedWithTheButtonLearnTheirTasksOnceTheTasksWindowCloses()
        {
            if (Isolated.Run(this)) return;
            // Step 4 on an activated account starts the tutorial with the player dead and 30
            // seconds to wait.
            OpenTheMap("activated", 4);
            See("DeathTime: 30 s");
            See("Mentor: The stranger has beaten you");
            Server.ClearReceived();
            Assert.True(GlobalGameInfo.currentPlayerCharacterInfo.stats.GetBool("is_dead").Value);

            Assert.True(Click("Revive"));
            Next("You are alive again!");
            Assert.True(RunUntil(() => GlobalGameInfo.currentPlayerCharacterInfo.stats.GetBool("is_dead") == false), Screen);
            Next("Every day brings tasks");
            See("QuestProgress: Done: 0 / 1");
            Assert.True(Click("QuestsClose"));
            See("Mentor: Your task is to search a cache. Tap Nearby");
            // Reviving and the task window were answered on the device, with nothing sent to the
            // server.
            Assert.Empty(Server.Received);
        }

        [Fact]
        public void AShopPurchaseTheTutorialAnswersLetsTheLessonGoOn()
        {
            if (Isolated.Run(this)) return;
            OpenTheMap("activated", 7);
            See("Mentor: Things can also be bought. Open the shop.");
            Assert.True(Click("Shop"));
            Assert.True(SceneIs("Shop", 20f));
            Next("Pick a thing and buy it.");
            Assert.True(Click("Artifacts"));
            Assert.True(Click("Amulet"));
            Assert.True(Click("Buy"));

            Next("Bought! It is in your bag now.");
            See("Mentor: Now go back to the map.");
            // The purchase moves the device step from 7 to 8.
            Assert.Equal(8, SavedSettings.tutorialStepNumber);
            Assert.True(Click("Back"));
            Assert.True(SceneIs(Scenes.Map3d, 20f));
            See("Mentor: Things can also be made. Open the workshop.");
            Assert.Empty(Server.ReceivedNamed("game.shop_buy_item"));
        }

        [Fact]
        public void TheWorkshopLessonPutsTheFirstRecipesPartsInTheBagAndItsCraftIsAnsweredOnTheDevice()
        {
            if (Isolated.Run(this)) return;
            OpenTheMap("activated", 9);
            See("Mentor: Things can also be made. Open the workshop.");
            Assert.True(Click("Workshop"));
            Assert.True(SceneIs("Workshop", 20f));
            See("Mentor: These are the recipes. Tap the first one.");
            Assert.True(Click("Talisman"));

            // The lesson has put the recipe's two wood in the bag.
            See("<Wood: Wood 2/2>");
            Next("You have all its parts: make it!");
            Assert.True(Click("Create"));
            See("CraftedTitle: You got");
            See("Name: Talisman");
            See("Mentor: Now go back to the map.");
            // The craft was answered on the device; no create_item reached the server.
            Assert.Empty(Server.ReceivedNamed("game.create_item"));
        }

        [Fact]
        public void TheEndTellsTheServerTheTutorialIsCompleteAndTheRealWorldComesBack()
        {
            if (Isolated.Run(this)) return;
            OpenTheMap("activated", 11);
            Next("That is all I can teach you.");

            // The final step makes the client send game.repeat_connect_events; waiting for it
            // means the update_tutorial request has also been recorded.
            Assert.True(RunUntil(() => Server.ReceivedNamed("game.repeat_connect_events").Length == 1), Screen);
            // The completion is sent as the JSON value true.
            Assert.Equal("true", Server.ReceivedNamed("game.update_tutorial").Single().Data["complete"].ToJsonString());
            Assert.Equal("completed", MyAccount.TutorialState);
            Assert.Equal(100, SavedSettings.tutorialStepNumber);
            Assert.True(RunUntil(() => !GlobalValues.isTutorialActive));
            // The power place showing again means the map's real objects are back.
            See("{PowerPlace: Power place / Name - Old Oak");
        }

        [Fact]
        public void TheMarketsNewOfferHintShowsOnceTheWindowIsOpenAndOnlyOnce()
        {
            if (Isolated.Run(this)) return;
            OpenTheMap("completed");
            Assert.True(Click("Trade"));
            Assert.True(SceneIs("Trade", 20f));
            Assert.True(Click("NewOffer"));
            Next("Put up one of your things");
            // The passed hint is saved by its name in the comma-separated list of passed steps.
            Assert.Contains("trade_new_offer", SavedSettings.stringPassedLearningSteps.Split(','));

            Assert.True(Click("OfferClose"));
            Assert.True(Click("NewOffer"));
            // Runs a second of frames, so a hint that would appear late has had time to show.
            PlayerLoop.RunFor(1f, 1f / 60f);
            Assert.DoesNotContain("Mentor:", Screen);
        }
    }
}
