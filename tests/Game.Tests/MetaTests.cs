/*
 * Drives the game's meta features against an in-process server by pushing server events, changing
 * server state under its lock and tapping buttons, then waiting for the expected text on screen.
 * Most tests mark the agreement accepted, create a character through the creator's UI and reach
 * the map, and the helpers give back that character's server record. The rest stop at the
 * character creator or use no scene at all. Failed waits print what the screen showed. Other
 * players are seeded straight into server state so that server-built views such as the leaderboard
 * include them.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Notification;
using Assets.AR_RPG.Scripts.SavePrefs;
using Assets.AR_RPG.Scripts.Sfx;
using Assets.AR_RPG.Scripts.Utils.AnimationToTime;
using Firebase.Messaging;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Achievements, leaderboard, notifications and push, daily award, ban, another device,
    /// music, fake events.</summary>
    public class MetaTests : GameHarness
    {
        void StartPastTheAgreement()
        {
            // The flag is saved before Start, so start-up reads it and skips the agreement screen.
            SavedSettings.isAgreementAccepted = true;
            SavedSettings.Save(false);
            Start();
        }

        /// <summary>A new device: the creator, a character named name, the map.</summary>
        void CreateCharacter(string name)
        {
            // The creator can take up to 30 s to load on a new device.
            Assert.True(SceneIs("CharacterCreator", 30f));
            Assert.True(Click("NewCharacter"));
            Player.Touchscreen.Type("Nickname", name);
            Assert.True(Click("Create"));
        }

        Character Own(string name)
        {
            // SingleOrDefault gives null while no character has that name yet and throws if two
            // do.
            lock (Server.State) return Server.State.Accounts.Values.SelectMany(a => a.Characters).SingleOrDefault(c => c.Stats.TryGetValue("name", out var n) && n == name);
        }

        /// <summary>
        /// Returns the server's record so tests can use its ObjectId and CharacterId in events.
        /// </summary>
        Character NewPlayerOnTheMap(string name = "Neo")
        {
            StartPastTheAgreement();
            CreateCharacter(name);
            Assert.True(SceneIs(Scenes.Map3d, 30f));
            return Own(name);
        }

        /// <summary>
        /// Returns false on timeout instead of failing, for checks that something does not appear.
        /// </summary>
        bool Shows(string text, float seconds = 5f) { return RunUntil(() => Screen.Contains(text), seconds); }

        /// <summary>Waits until the screen shows text; else fails with what it shows.</summary>
        void See(string text, float seconds = 5f) { Assert.True(Shows(text, seconds), "Not on screen: " + text + "\n" + Screen); }

        /// <summary>Taps the button of that name in the row that shows label (rows of a list share their names).</summary>
        void ClickRow(string name, string label)
        {
            // Finds the first button with that name whose parent holds a Text equal to label,
            // which picks the matching row.
            var row = Object.FindObjectsOfType<UnityEngine.UI.Button>().Select(b => b.gameObject)
                .FirstOrDefault(g => g.name == name && g.transform.parent.GetComponentsInChildren<UnityEngine.UI.Text>().Any(t => t.text == label));
            Assert.NotNull(row);
            Assert.True(UnityEngine.EventSystems.EventSystem.Click(row));
        }

        static Character OtherPlayer(ServerState state, string name, int level, int battleWins)
        {
            lock (state)
            {
                // Each seeded player has its own account with a device id taken from its name.
                var account = state.AddAccount(deviceId: "other-" + name);
                // Both ids come from the server's counter, so they do not clash with this device's
                // character.
                var c = new Character { CharacterId = state.NewId(), ObjectId = state.NewId() };
                c.Stats["name"] = name;
                c.Stats["fraction"] = "hunter";
                c.Stats["level"] = level.ToString();
                // Stats are kept as strings, the same as on the server.
                c.Stats["battle_wins"] = battleWins.ToString();
                account.Characters.Add(c);
                // The new character is made the account's active one.
                account.ActiveCharacterId = c.CharacterId;
                return c;
            }
        }

        [Fact]
        public void AchievementsListShowsTheServersValuesWithTheNextTargetAndATapOpensItsInfo()
        {
            if (Isolated.Run(this)) return;
            var me = NewPlayerOnTheMap();
            // The server's record is set to match the event, so data fetched later agrees with it.
            lock (Server.State) me.Achievements["first_wins"] = new AchievementProgress { Value = 4, Level = 1 };
            Server.SendEvent("event.achievement_update", new JsonObject { ["objectId"] = me.ObjectId, ["achievementId"] = "first_wins", ["value"] = 4, ["level"] = 1 });
            // The condition is never true; this just runs 0.2 s of frames so the event is handled
            // before the list opens.
            RunUntil(() => false, 0.2f);

            Assert.True(Click("Achievements"));
            Assert.True(SceneIs(Scenes.Achiviements));
            // Value 4 at level 1 shows against the next target, 10.
            See("<Achievement: Winner 4/10>");
            // An achievement with no progress shows 0/1.
            Assert.Contains("<Achievement: Crafter 0/1>", Screen);

            ClickRow("Achievement", "Winner");
            See("AchievementText: Win 10 battles");
            Assert.Contains("AchievementTitle: Winner", Screen);
        }

        [Fact]
        public void UnlockedAchievementOpensItsWindowWithTheAward()
        {
            if (Isolated.Run(this)) return;
            var me = NewPlayerOnTheMap();

            // The award carries 3 iron, 70 gold and 40 experience.
            Server.SendEvent("event.achievement_unlocked", new JsonObject
            {
                ["objectId"] = me.ObjectId, ["achievementId"] = "crafter", ["level"] = 2,
                ["award"] = new JsonObject { ["items"] = new JsonArray { new JsonObject { ["itemId"] = "iron", ["count"] = 3 } }, ["gold"] = 70, ["exp"] = 40 },
            });

            See("AchievementName: Crafter");
            var screen = Screen;
            Assert.Contains("AchievementDescription: Create 5 items", screen);
            Assert.Contains("ExpCount: 40", screen);
            Assert.Contains("GoldCount: 70", screen);
            Assert.Contains("Count: x3", screen);
            // An unlocked achievement opens its window and adds no notification.
            Assert.Equal(0, NotificationController.CountNotifications());
        }

        [Fact]
        public void LeaderboardShowsTheServersRowsInItsOrderAndASortChangeAsksAgainWithThatSort()
        {
            if (Isolated.Run(this)) return;
            NewPlayerOnTheMap();
            // Alpha has level 5 and 1 win; Beta has level 3 and 7 wins.
            OtherPlayer(Server.State, "Alpha", 5, 1);
            OtherPlayer(Server.State, "Beta", 3, 7);

            Assert.True(Click("Leaderboard"));
            Assert.True(SceneIs(Player.Boot.LeaderboardScene));
            // Sorted by level, this player is third, after Alpha and Beta.
            See("Place: 3");
            string rows = Screen;
            Assert.True(rows.IndexOf("Name: Alpha") < rows.IndexOf("Name: Beta") && rows.IndexOf("Name: Beta") < rows.IndexOf("Me: (me)"));
            // The first request sorts by level.
            Assert.Equal("level", Server.ReceivedNamed("game.get_leaderboard").Last().Data.GetString("order"));

            Assert.True(Click("SecondSort"));
            // Sorting by wins puts Beta, with 7, ahead of Alpha, with 1.
            Assert.True(RunUntil(() => Server.ReceivedNamed("game.get_leaderboard").Last().Data.GetString("order") == "battle_wins"));
            Assert.True(RunUntil(() => { string s = Screen; return s.IndexOf("Name: Beta") >= 0 && s.IndexOf("Name: Beta") < s.IndexOf("Name: Alpha"); }));
            Assert.Contains("Record: Wins", Screen);
        }

        [Fact]
        public void LevelChangeRaisesTheNotificationCountAndATappedNotificationLoadsItsScene()
        {
            if (Isolated.Run(this)) return;
            var me = NewPlayerOnTheMap();
            // Registers a builder for the Inventory scene so loading it gives a root named
            // Inventory.
            SceneManager.RegisterBuilder(Scenes.Inventory, () => { Player.Ui.Root("Inventory"); Player.Ui.Activate(); });

            // Two notifications arrive: an item transfer and a level change to 2.
            Server.SendEvent("event.item_transferred", new JsonObject { ["item"] = new JsonObject { ["itemId"] = "iron", ["count"] = 1 } });
            Server.SendEvent("event.update_stat", new JsonObject
            {
                ["objectId"] = me.ObjectId, ["stats"] = new JsonArray { new JsonObject { ["stat"] = "level", ["value"] = "2" } },
            });
            See("<NotificationButton: 2>");

            Assert.True(Click("NotificationButton"));
            See("Notification: Level up - 2");
            Assert.Contains("Notification: You were given a thing", Screen);
            // Opening the item notification loads the Inventory scene.
            ClickRow("OpenNotification", "You were given a thing");

            Assert.True(SceneIs(Scenes.Inventory), Screen);
            // Only the opened notification is removed; the level one remains.
            Assert.Equal(1, NotificationController.CountNotifications());
        }

        [Fact]
        public void TheNotificationButtonShowsAgainForANewNotificationAfterTheListWasClearedAwayFromTheMap()
        {
            if (Isolated.Run(this)) return;
            NewPlayerOnTheMap();
            var button = Object.FindObjectOfType<NotificationButton>();
            // A fade is hooked into the button's show and hide, with 1 as its end alpha, so
            // visibility can be read from the canvas group's alpha.
            var fade = button.gameObject.AddComponent<AnimationToTimeChangeCanvasGroup>();
            fade.canvasGroup = button.gameObject.AddComponent<CanvasGroup>();
            fade.endAlpha = 1f;
            button.showHideAnimation.anumations = new ITime[] { fade };
            var transfer = new JsonObject { ["item"] = new JsonObject { ["itemId"] = "iron", ["count"] = 1 } };

            Server.SendEvent("event.item_transferred", transfer);
            See("<NotificationButton: 1>");
            // Alpha above 0.9 means the button has been shown.
            Assert.True(RunUntil(() => fade.canvasGroup.alpha > 0.9f));
            // The list, still open in another scene, is cleared there.
            Assert.True(Click("NotificationButton"));
            See("Notification: You were given a thing");
            Assert.True(Click("Inventory"));
            Assert.True(SceneIs(Scenes.Inventory));
            // The list is cleared from the Inventory scene, not from the map.
            Assert.True(Click("ClearNotifications"));
            Assert.True(Click("Back"));
            Assert.True(SceneIs(Scenes.Map3d));
            // Back on the map, the now empty list hides the button, at alpha 0.
            Assert.True(RunUntil(() => fade.canvasGroup.alpha == 0f));

            Server.SendEvent("event.item_transferred", transfer);
            // A new notification must show the button again after the clear.
            Assert.True(RunUntil(() => fade.canvasGroup.alpha > 0.9f));
        }

        [Fact]
        public void PushTokenGoesToTheServerAndAPushMessageBecomesANotification()
        {
            if (Isolated.Run(this)) return;
            NewPlayerOnTheMap();
            // The push id sent is "local-push-" followed by the device id, and it is sent once.
            Assert.Equal("local-push-" + SystemInfo.deviceUniqueIdentifier, Server.ReceivedNamed("game.set_push_id").Single().Data.GetString("pushId"));

            // A push with a notification body becomes a Message notification that opens to show
            // that body.
            FirebaseMessaging.Deliver(new FirebaseMessage { Notification = new FirebaseNotification { Body = "The arena opens at noon" } });
            See("<NotificationButton: 1>");
            Assert.True(Click("NotificationButton"));
            See("Notification: Message");
            Assert.True(Click("OpenNotification"));

            See("Message: The arena opens at noon");
        }

        [Fact]
        public void BattlePushShowsTheBattlesResultOnTheMap()
        {
            if (Isolated.Run(this)) return;
            // The push arrives before start-up and names battle 900, so the game fetches that
            // result once it reaches the map.
            FirebaseMessaging.Deliver(new FirebaseMessage { Data = { ["battleId"] = "900" } });
            StartPastTheAgreement();
            CreateCharacter("Neo");
            // The result is seeded only after the server has the character, because it needs that
            // character's id.
            Assert.True(RunUntil(() => Own("Neo") != null));
            var me = Own("Neo");
            // Character 77 attacked and this player won. The second result entry, which matches
            // this player's place in fighters, gains 2 iron and 30 experience.
            lock (Server.State)
                Server.State.BattleResults[900] = new JsonObject
                {
                    ["battleId"] = 900,
                    ["fighters"] = new JsonArray { new JsonObject { ["characterId"] = 77 }, new JsonObject { ["characterId"] = me.CharacterId } },
                    ["attackerId"] = 77, ["defenderId"] = me.CharacterId, ["winnerId"] = me.CharacterId,
                    ["result"] = new JsonArray
                    {
                        new JsonObject { ["loss"] = new JsonObject { ["items"] = new JsonArray() }, ["gain"] = new JsonObject { ["items"] = new JsonArray() } },
                        new JsonObject
                        {
                            ["loss"] = new JsonObject { ["items"] = new JsonArray() },
                            ["gain"] = new JsonObject { ["items"] = new JsonArray { new JsonObject { ["itemId"] = "iron", ["count"] = 2 } }, ["exp"] = 30 },
                        },
                    },
                };

            Assert.True(SceneIs(Scenes.Map3d, 30f));
            See("Victory: Victory!");
            // Single() checks that the result was fetched once, for battle 900.
            Assert.Equal(900, Server.ReceivedNamed("game.get_battle_result").Single().Data.GetLong("battleId"));
            Assert.Contains("Exp: 30", Screen);
            Assert.DoesNotContain("Defeat", Screen);
        }

        [Fact]
        public void DailyAwardShowsOnlyOnceTheTutorialIsDone()
        {
            if (Isolated.Run(this)) return;
            StartPastTheAgreement();
            Assert.True(SceneIs("CharacterCreator", 30f));
            var award = new JsonObject { ["gold"] = 25, ["items"] = new JsonArray { new JsonObject { ["itemId"] = "wood", ["count"] = 4 } } };

            Server.SendEvent("event.daily_award_gained", award);
            // Before the tutorial is completed, the award window does not appear within 1 s.
            Assert.False(Shows("DailyAwardWindowTitle", 1f));

            Account account;
            // The server marks the tutorial done, and account_info tells the client, so the next
            // award shows.
            lock (Server.State) { account = Server.State.FindByDevice(SystemInfo.deviceUniqueIdentifier); account.TutorialState = "completed"; }
            Server.SendEvent("event.account_info", CharacterCommands.AccountInfo(account));
            Server.SendEvent("event.daily_award_gained", award);
            See("DailyAwardWindowTitle");
            Assert.Contains("Gold: 25", Screen);
            Assert.Contains("Count: 4", Screen);
        }

        [Fact]
        public void BanShowsTheBlockedMessageAndItsExitQuits()
        {
            if (Isolated.Run(this)) return;
            StartPastTheAgreement();
            Assert.True(SceneIs("CharacterCreator", 30f));

            // The blocked event carries no data.
            Server.SendEvent("event.account_blocked", null);
            See("<BanWindowOk: Exit>");
            Assert.Contains("Message: Your account is blocked.", Screen);
            Assert.True(Click("BanWindowOk"));

            // The OK button quits the application, and the blocking text stays on screen.
            Assert.True(RunUntil(() => Application.isQuitting));
            Assert.Contains("BanBlockingText", Screen);
        }

        [Fact]
        public void SignedInElsewhereShowsItsMessageAndQuitsWhileOtherDisconnectsDoNot()
        {
            if (Isolated.Run(this)) return;
            StartPastTheAgreement();
            Assert.True(SceneIs("CharacterCreator", 30f));

            // A disconnect for a server restart does not show the other-device message.
            Server.SendEvent("event.disconnect", new JsonObject { ["cause"] = "server_restart" });
            Assert.False(Shows("Your account was signed in on another device.", 1f));

            // Only the connected_from_another_device cause shows the message and leads to
            // quitting.
            Server.SendEvent("event.disconnect", new JsonObject { ["cause"] = "connected_from_another_device" });
            See("Message: Your account was signed in on another device.");
            Assert.True(Click("AnotherDeviceWindowOk"));
            Assert.True(RunUntil(() => Application.isQuitting));
            Assert.Contains("AnotherDeviceBlockingText", Screen);
        }

        [Fact]
        public void MusicSwitchedOffStopsAndIsSavedAndSwitchedOnPlaysAgain()
        {
            if (Isolated.Run(this)) return;
            // 4410 samples at 44100 Hz, mono and not streamed: a 0.1 s clip. This test starts no
            // game scene.
            var clip = AudioClip.Create("MapMusic", 4410, 1, 44100, false);
            var music = GameSoundMusic.instance;
            var source = music.GetComponents<AudioSource>().First();
            music.PlayMusic(clip);
            Assert.True(source.isPlaying);

            // Turning music off stops the source and saves 0 under SavedSettings.isMusicOn.
            music.isEnableMusic = false;
            Assert.False(source.isPlaying);
            Assert.Equal(0, PlayerPrefs.GetInt("SavedSettings.isMusicOn"));

            // Turning it back on resumes the same clip instead of a new one.
            music.isEnableMusic = true;
            Assert.True(source.isPlaying);
            Assert.Same(clip, source.clip);
        }

        [Fact]
        public void FakeEventsReachTheirListenersAndAFrozenOneWaitsUntilUnfrozen()
        {
            if (Isolated.Run(this)) return;
            NewPlayerOnTheMap();

            // The fake events include one that adds a notification.
            Assert.True(Click("FakeEvents"));
            See("<NotificationButton: 1>");

            // While achievements are frozen, the fake achievement does not show within 1 s.
            Assert.True(Click("FreezeAchievements"));
            Assert.True(Click("FakeAchievement"));
            Assert.False(Shows("AchievementName: Winner", 1f));

            // Unfreezing releases the held achievement and its window shows.
            Assert.True(Click("UnfreezeAchievements"));
            See("AchievementName: Winner");
        }
    }
}
