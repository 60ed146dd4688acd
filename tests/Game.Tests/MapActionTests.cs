/*
 * Drives actions on the world map end to end. Each test runs itself again in a fresh context
 * through Isolated.Run and opens the map as a new player with the server's three objects. It then
 * clicks, holds or aims at markers and checks both the requests the server received and the screen
 * text. Server-side changes are made under a lock on Server.State, then pushed to the client as
 * events, and the tests wait for the client to show them. Markers and Marker find the map's
 * objects again on each call rather than keeping them.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.SavePrefs;
using Assets.AR_RPG.Scripts.UI.Window.NearObjects;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class MapActionTests : GameHarness
    {
        /// <summary>From the first start to a new character (a hunter) on the map with the server's three objects.</summary>
        void OpenTheMap()
        {
            NewPlayerOnTheMap();
            // The map is ready once the marker component exists and holds the three objects;
            // Markers is null until the scene has one.
            Assert.True(RunUntil(() => Markers != null && Markers.GetDictObjects().Count == 3));
        }

        static MapMarkers Markers { get { return UnityEngine.Object.FindObjectOfType<MapMarkers>(); } }

        static GameMarkerBase Marker(GameMarkerBase.Type type)
        {
            // First fails the test if no marker of that type is on the map, and with several it
            // takes the first in the dictionary's order.
            return Markers.GetDictObjects().Values.First(m => m.typeObject == type);
        }

        /// <summary>Holds a button (a PressedButton) down for the given time, then lets it go.</summary>
        static void Hold(string name, float seconds)
        {
            // Press must find the button or the test fails; the hold lasts that much loop time at
            // 60 frames a second.
            Assert.True(Player.Touchscreen.Press(name));
            PlayerLoop.RunFor(seconds, 1f / 60f);
            Player.Touchscreen.Release();
        }

        /// <summary>Waits until the screen shows the text; fails with what it shows instead.</summary>
        void See(string text, float seconds = 10f) { Assert.True(RunUntil(() => Screen.Contains(text), seconds), Screen); }

        /// <summary>
        /// ContainsKey skips characters with no name stat; Single still fails if Neo is missing or
        /// appears twice.
        /// </summary>
        Character Me { get { lock (Server.State) return Server.State.Accounts.Values.SelectMany(a => a.Characters).Single(c => c.Stats.ContainsKey("name") && c.Stats["name"] == "Neo"); } }

        /// <summary>Puts things in the player's bag on the server and tells the client, as any gain does.</summary>
        void Give(string itemId, int count)
        {
            var me = Me;
            JsonObject change;
            long accountId;
            // The change and the owning account's id are taken together under one lock, and the
            // event is sent once it is released.
            lock (Server.State)
            {
                change = InventoryCommands.Give(Server.State, me, itemId, count);
                accountId = Server.State.Accounts.Values.Single(a => a.Characters.Contains(me)).Id;
            }
            // Nothing here waits for the client, so callers wait for the item in the inventory
            // themselves.
            Server.SendEvent(accountId, "event.inventory_update", new JsonObject { ["objectId"] = me.ObjectId, ["changes"] = new JsonArray { change } });
        }

        [Fact]
        public void HoldingInspectThreeSecondsCleansOutTheStashAndShowsTheGoldTheServerGave()
        {
            if (Isolated.Run(this)) return;
            OpenTheMap();

            Assert.True(Click("ForestStash"));
            See("MarkerTitle: Cache");
            See("<MarkerAction: Inspect>");
            // A hold a little over three seconds sends clean_out for the stash.
            Hold("MarkerAction", 3.2f);

            See("Gold: 15");
            Assert.Equal(Marker(GameMarkerBase.Type.Stash).objectId, Server.ReceivedNamed("game.clean_out").Single().Data.GetLong("objectId"));
            Assert.Contains("Name: Iron", Screen);
            // The window shows the 15 gold given, and the player's gold then reads 115, that is
            // 100 plus 15.
            See("GoldAmount: 115");
        }

        [Fact]
        public void LettingGoOfInspectBeforeThreeSecondsSendsNothing()
        {
            if (Isolated.Run(this)) return;
            OpenTheMap();
            Assert.True(Click("ForestStash"));
            See("<MarkerAction: Inspect>");
            // The fill image under HoldProgress shows how far the hold has got.
            var progress = UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Image>().Single(i => i.name == "Fill" && i.transform.parent.name == "HoldProgress");

            Hold("MarkerAction", 2f);
            // Two of three seconds gives a fill near 0.67; after release and three more seconds
            // nothing is sent, the fill is back to 0 and Inspect is still offered.
            Assert.InRange(progress.fillAmount, 0.6f, 0.7f);
            PlayerLoop.RunFor(3f, 1f / 60f);

            Assert.Empty(Server.ReceivedNamed("game.clean_out"));
            Assert.Equal(0f, progress.fillAmount);
            Assert.Contains("<MarkerAction: Inspect>", Screen);
        }

        [Fact]
        public void CapturingAFreePlaceMakesThePlayerItsKeeperAndTheShareSheetGetsTheText()
        {
            if (Isolated.Run(this)) return;
            OpenTheMap();
            long placeId = Marker(GameMarkerBase.Type.PowerPlace).objectId;

            Assert.True(Click("PowerPlace"));
            Assert.True(SceneIs(Scenes.SelectKeepers));
            Assert.True(Click("Capture"));

            See("SharingWindowTitle: The place is yours!");
            // Capturing a free place sends capture_place with the place's id and no
            // keeperObjectId, and the place's keepers then include Neo.
            var capture = Server.ReceivedNamed("game.capture_place").Single().Data;
            Assert.Equal(placeId, capture.GetLong("objectId"));
            Assert.Null(capture["keeperObjectId"]);
            Assert.True(RunUntil(() => GlobalGameInfo.GetPlaceInfoById(capture.GetLong("objectId")).keepers.Any(k => k.name == "Neo")));

            Assert.True(Click("Share"));
            // Share leaves one entry in NativeShare.Shared, holding the text and a single file
            // ending in share_screenshot.png.
            Assert.True(RunUntil(() => NativeShare.Shared.Count == 1));
            Assert.Equal("I have captured a place of power!", NativeShare.Shared[0].Text);
            Assert.EndsWith("share_screenshot.png", NativeShare.Shared[0].Files.Single());
        }

        [Fact]
        public void APlaceHeldByAnotherFractionIsTakenByFightingTheKeeperChosenInThePicker()
        {
            if (Isolated.Run(this)) return;
            OpenTheMap();
            // Two vampires keep the place.
            long placeId = Marker(GameMarkerBase.Type.PowerPlace).objectId;
            var keepers = new JsonArray();
            lock (Server.State)
            {
                // A second account owns two level-4 vampires; each is added as a keeper of the
                // place on the server and as an add entry in one place_update event.
                var owner = Server.State.AddAccount();
                foreach (var name in new[] { "Vlad", "Carmilla" })
                {
                    var keeper = new Character { CharacterId = Server.State.NewId(), ObjectId = Server.State.NewId() };
                    keeper.Stats["name"] = name;
                    keeper.Stats["level"] = "4";
                    keeper.Stats["fraction"] = "vampire";
                    keeper.Stats["sex"] = "male";
                    keeper.Stats["health"] = "100";
                    owner.Characters.Add(keeper);
                    var info = PlaceCommands.Keeper(keeper);
                    Server.State.Map.Places.Single(p => p.ObjectId == placeId).Keepers.Add(info);
                    keepers.Add(new JsonObject { ["action"] = "add", ["item"] = info.DeepClone() });
                }
            }
            Server.SendEvent("event.place_update", new JsonObject { ["objectId"] = placeId, ["keepers"] = keepers });
            Assert.True(RunUntil(() => GlobalGameInfo.GetPlaceInfoById(placeId).keepers.Length == 2));

            Assert.True(Click("PowerPlace"));
            Assert.True(SceneIs(Scenes.SelectKeepers));
            // The picker opens on Vlad and NextKeeper moves to Carmilla; Attack then lists her
            // among the defender rows, and her row is pressed directly through OnPressMy before
            // DefenderAttack.
            See("KeeperName: Vlad");
            Assert.True(Click("NextKeeper"));
            See("KeeperName: Carmilla");
            Assert.True(Click("Attack"));
            See("<Defender(Clone): Carmilla Lvl. 4>");
            var rows = UnityEngine.Object.FindObjectsOfType<Assets.AR_RPG.Scripts.Map3d.Windows.DefenderScroller.DefenderItemScrollerItem>();
            rows.Single(r => r.keeper.name == "Carmilla").OnPressMy();
            Assert.True(Click("DefenderAttack"));

            Assert.True(RunUntil(() => Server.ReceivedNamed("game.capture_place").Length == 1));
            // Carmilla is the second keeper added, so her object id is read from the second add
            // entry; capture_place sends it as keeperObjectId, and the battle puts her as its
            // second player.
            var carmilla = (long)keepers[1]["item"]["objectId"];
            Assert.Equal(carmilla, Server.ReceivedNamed("game.capture_place")[0].Data.GetLong("keeperObjectId"));
            Assert.True(RunUntil(() => BattleController.instance.initBattleInfo != null));
            Assert.Equal(carmilla, BattleController.instance.initBattleInfo.players[1].objectId);
        }

        [Fact]
        public void TheFoundButtonShowsOnlyWithEveryFoundationThingAndThePlaceIsThenFoundedAndBuiltUp()
        {
            if (Isolated.Run(this)) return;
            OpenTheMap();

            Assert.True(Click("FoundPlace"));
            // Without iron the foundation window shows 0/1 in colour and has no CreatePlace
            // button.
            See("Name: Iron: <color=#993e00>0/1</color>");
            Assert.Contains("NeedThings:", Screen);
            Assert.DoesNotContain("<CreatePlace", Screen);
            Assert.True(Click("PlaceClose"));

            Give("iron", 1);
            Assert.True(RunUntil(() => GlobalGameInfo.currentPlayerCharacterInfo.inventory.items.Any(i => i.itemId == "iron")));
            Assert.True(Click("FoundPlace"));
            See("Name: Iron: 1/1");
            Assert.True(Click("CreatePlace"));

            Assert.True(RunUntil(() => Markers.GetDictObjects().Count == 4));
            // The new place is sent at 55.75, 37.62, compared to six decimal places.
            var created = Server.ReceivedNamed("game.create_place").Single().Data["position"];
            Assert.Equal(55.75, (double)created["lat"], 6);
            Assert.Equal(37.62, (double)created["lon"], 6);
            See("The place is founded!", 7f);
            // The new marker is found by the place's name; GetPlaceInfoById is read with ?. so
            // markers without place info are skipped.
            var clot = Markers.GetDictObjects().Values.Single(m => GlobalGameInfo.GetPlaceInfoById(m.objectId)?.name == "Neo's place");
            Assert.True(Click("ActionMessageOk"));

            // Building it up: the commissioning's wood.
            Give("wood", 1);
            Assert.True(RunUntil(() => GlobalGameInfo.currentPlayerCharacterInfo.inventory.items.Any(i => i.itemId == "wood")));
            // Pressing the marker in code opens the place, whose Give button sends
            // contribute_to_place with the place and the wood.
            clot.OnPressMarkerEvent();
            See("<Contribute: Give>");
            Assert.True(Click("Contribute"));
            Assert.True(RunUntil(() => Server.ReceivedNamed("game.contribute_to_place").Length == 1));
            var given = Server.ReceivedNamed("game.contribute_to_place")[0].Data;
            Assert.Equal(clot.objectId, given.GetLong("placeObjectId"));
            Assert.Equal("wood", (string)given["items"][0]["itemId"]);
            // Once the place is commissioned, its commissioningDate is no longer -1.
            Assert.True(RunUntil(() => GlobalGameInfo.GetPlaceInfoById(clot.objectId).commissioningDate != -1));
        }

        [Fact]
        public void TheNearbyListPutsTheClosestStashFirstAndARowTracksItsObject()
        {
            if (Isolated.Run(this)) return;
            OpenTheMap();
            // A second stash, about 100 m south.
            var far = new MapStash { Name = "Old Well", SubType = "stash_cave", Lat = 55.7491, Lon = 37.62 };
            lock (Server.State) { far.ObjectId = Server.State.NewId(); Server.State.Map.Stashes.Add(far); }
            Server.SendEvent("event.stash_info", MapCommands.StashInfo(far));
            Assert.True(RunUntil(() => Markers.GetDictObjects().Count == 4));

            Assert.True(Click("Nearby"));
            Assert.True(Click("Stashes"));
            Assert.True(RunUntil(() => UnityEngine.Object.FindObjectsOfType<NearObjectItem>().Count(i => i.gameObject.activeInHierarchy) == 2));
            // The active rows are taken in sibling order, so the nearer Hollow Stump must come
            // first and Old Well second.
            var rows = UnityEngine.Object.FindObjectsOfType<NearObjectItem>().Where(i => i.gameObject.activeInHierarchy).OrderBy(i => i.transform.GetSiblingIndex()).ToArray();
            long near;
            lock (Server.State) near = Server.State.Map.Stashes.Single(s => s.Name == "Hollow Stump").ObjectId;
            Assert.Equal(near, rows[0].objectId);
            Assert.Equal(far.ObjectId, rows[1].objectId);
            Assert.InRange(rows[1].distance, 95, 105);

            // Pressing the far row tracks it and shows its distance in metres.
            rows[1].OnPressMy();
            Assert.Equal(far.ObjectId, GlobalGameInfo.trackedObjectId);
            See("TrackedDistance: " + rows[1].distance + " м");
            // The one in reach is not tracked.
            rows[0].OnPressMy();
            Assert.Equal(far.ObjectId, GlobalGameInfo.trackedObjectId);
        }

        [Fact]
        public void ADoneDayTaskGivesItsAwardInTheAwardWindow()
        {
            if (Isolated.Run(this)) return;
            OpenTheMap();
            // The Quests button carries a ! while a task is offered, and the task starts at 0 of
            // 1.
            See("<Quests: Quests !>");

            Assert.True(Click("Quests"));
            See("QuestName: Edge of the forest");
            Assert.Contains("QuestProgress: Done: 0 / 1", Screen);
            See("<Quests>");
            Assert.True(Click("QuestsClose"));

            // OnCapture on the stash marker completes the task without the hold, and the first
            // quest is then done.
            Marker(GameMarkerBase.Type.Stash).OnCapture();
            Assert.True(RunUntil(() => GlobalGameInfo.currentPlayerCharacterInfo.questBook.quests[0].done == true));
            Assert.True(Click("CacheOk"));
            Assert.True(Click("Quests"));
            Assert.True(Click("TakeQuestAward"));

            See("QuestAwardWindowTitle: Quest completed");
            // Taking the award sends quest id 1, and the award window lists 20 gold and iron.
            Assert.Equal(1, Server.ReceivedNamed("game.quests_take_award").Single().Data.GetLong("questId"));
            Assert.Contains("Gold: 20", Screen);
            See("Name: Iron");
        }

        [Fact]
        public void InTheArViewHoldingUseOnTheAimedStashCleansItOut()
        {
            if (Isolated.Run(this)) return;
            OpenTheMap();

            Assert.True(Click("ArView"));
            // The device is held upright, looking east, where the stash stands.
            See("Aimed: Cache / Name - Hollow Stump");
            var aim = UnityEngine.Object.FindObjectOfType<Assets.AR_RPG.Scripts.ArScene.AimComponent>();
            // The aim's target is the stash marker itself; holding Use 3.3 s cleans it out, as
            // Inspect does on the map.
            Assert.Equal(Marker(GameMarkerBase.Type.Stash), aim.target);
            Hold("Use", 3.3f);

            See("Gold: 15");
            Assert.Equal(aim.target.objectId, Server.ReceivedNamed("game.clean_out").Single().Data.GetLong("objectId"));
        }

        [Fact]
        public void InTheArViewTurningStraightFromTheStashToThePlaceWhileHoldingUseCapturesNeither()
        {
            if (Isolated.Run(this)) return;
            OpenTheMap();
            Assert.True(Click("ArView"));
            See("Aimed: Cache / Name - Hollow Stump");
            // A phone turned fast: the camera follows the gyroscope at once, so the aim leaves the stash for the
            // place in one frame.
            UnityEngine.Object.FindObjectOfType<Assets.AR_RPG.Scripts.ArScene.GyroController>().lowPassFilterFactor = 1f;
            Assert.True(Player.Touchscreen.Press("Use"));
            PlayerLoop.RunFor(1.5f, 1f / 60f);
            // Turned a quarter round, to where the power place stands.
            Input.gyro.attitude = Quaternion.Euler(0f, 0f, 90f) * Quaternion.Euler(90f, 0f, 0f);
            PlayerLoop.RunFor(2f, 1f / 60f);
            See("Aimed: Power place / Name - Old Oak");
            Player.Touchscreen.Release();
            PlayerLoop.RunFor(1f, 1f / 60f);

            // Use was held 1.5 s on the stash and then 2 s on the place before release, and
            // neither clean_out nor capture_place is sent, so a hold split between two targets
            // counts for neither.
            Assert.Empty(Server.ReceivedNamed("game.capture_place"));
            Assert.Empty(Server.ReceivedNamed("game.clean_out"));
        }

        [Fact]
        public void AWatchedAdRevivesTheDeadPlayerThroughViewedAdsResurrect()
        {
            if (Isolated.Run(this)) return;
            OpenTheMap();
            // The server's admin kill_character endpoint kills the character, and the client's
            // is_dead stat turns true.
            using (var http = new HttpClient())
                Assert.True(http.Send(new HttpRequestMessage(HttpMethod.Post, Server.Url + "/api/v1/admin.kill_character") { Content = new StringContent("{}") }).IsSuccessStatusCode);
            Assert.True(RunUntil(() => GlobalGameInfo.currentPlayerCharacterInfo.stats.GetBool("is_dead") == true));

            Assert.True(Click("Revive"));
            See("ReviveText: Watch an ad to come back to life.");
            Assert.True(Click("WatchAd"));

            Assert.True(RunUntil(() => GlobalGameInfo.currentPlayerCharacterInfo.stats.GetBool("is_dead") == false));
            // Watching the ad sends viewed_ads with the resurrect placement, and is_dead turns
            // false again.
            Assert.Equal("resurrect", Server.ReceivedNamed("game.viewed_ads").Single().Data.GetString("placementId"));
        }
    }
}
