/*
 * Drives the map scene end to end against an in-process game server, mostly by stepping frames
 * until markers, screen text, tiles or commands the server received match what is expected. Each
 * test first calls Isolated.Run and returns if it reports true. All but the tile-maths test then
 * bring a new player onto the map. Changes from the server side arrive through Server.SendEvent
 * and MapCommands, or through a second websocket client, and reads of Server.State are done under
 * a lock on it. Helpers find the live MapMarkers, parse the game.send_coord commands the server
 * logged, and press or drag with synthetic pointer and touch input.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.ArScene;
using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Gps;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.Map3d.Utils;
using Assets.AR_RPG.Scripts.NewMap;
using Assets.AR_RPG.Scripts.SavePrefs;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Utils.FrozenUtils;
using GameServer;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class MapTests : GameHarness
    {
        /// <summary>
        /// The point where the new player is expected to stand. Marker distances, sent coordinates
        /// and the expected tile numbers are all measured from it, and the tile-maths test repeats
        /// the same two values as literals.
        /// </summary>
        const double Lat = 55.75, Lon = 37.62;

        /// <summary>From the first start to a new character standing on the map, as a new user goes.</summary>
        void OpenTheMapAsANewPlayer()
        {
            // Every test here except the tile-maths one starts from this state.
            NewPlayerOnTheMap();
        }

        /// <summary>
        /// The lookup runs again on each access, so this is null until the map's MapMarkers exists,
        /// and after a scene change it returns whichever instance is live.
        /// </summary>
        static MapMarkers Markers { get { return UnityEngine.Object.FindObjectOfType<MapMarkers>(); } }

        static GameMarkerBase Marker(GameMarkerBase.Type type)
        {
            var markers = Markers;
            // Takes the first marker of that type in the dictionary's enumeration order. Returns
            // null when there is no MapMarkers yet or no marker of that type.
            return markers == null ? null : markers.GetDictObjects().Values.FirstOrDefault(m => m.typeObject == type);
        }

        /// <summary>
        /// Waits for exactly count markers. A higher count keeps failing until markers are removed,
        /// so removal tests can wait for the count to drop.
        /// </summary>
        bool MarkersShown(int count) { return RunUntil(() => Markers != null && Markers.GetDictObjects().Count == count); }

        /// <summary>
        /// Parses every game.send_coord the server has logged, in the order it was received, so
        /// Last() is the newest position.
        /// </summary>
        SentCoord[] Coords() { return Server.ReceivedNamed("game.send_coord").Select(r => new SentCoord(r)).ToArray(); }

        void Hold(string name, float seconds)
        {
            // First throws if no PressedButton has that name.
            var button = UnityEngine.Object.FindObjectsOfType<PressedButton>().First(b => b.name == name);
            // A pointer-down, frames at 60 per second for the given seconds, then a pointer-up, so
            // a button that acts per frame while held acts for that whole span.
            ExecuteEvents.Execute(button.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
            PlayerLoop.RunFor(seconds, 1f / 60f);
            ExecuteEvents.Execute(button.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
        }

        [Fact]
        public void TheMapOpensWithMarkersForTheObjectsTheServerPlacesNearThePlayer()
        {
            if (Isolated.Run(this)) return;
            OpenTheMapAsANewPlayer();

            // Three markers are expected: the power place, the stash and the other player that the
            // screen check below names.
            Assert.True(MarkersShown(3));
            var here = new MapCoordinates(Lat, Lon);
            foreach (var marker in Markers.GetDictObjects().Values)
                Assert.InRange(MapUtils.DistanceBetweenPointsKm(here, marker.GetPosition()), 0.005, 0.03);
            // The Player entry is the player's own marker, shown alongside the three objects.
            Assert.True(RunUntil(() => Screen.Contains("{PowerPlace: Power place / Name - Old Oak")
                && Screen.Contains("{ForestStash: Cache / Name - Hollow Stump")
                && Screen.Contains("{hunter_male: Name - Morpheus / Level - 3")
                && Screen.Contains("{Player}")));
            Assert.NotNull(Markers.OnAttackMarkerAction);
            Assert.NotNull(Markers.OnCaptureMarkerAction);
            // Single() also fails if the map reported its screen more than once on the first
            // opening.
            Assert.Equal("map", Server.ReceivedNamed("game.set_screen").Single().Data.GetString("screen"));
        }

        [Fact]
        public void LeavingTheMapHidesItAndComingBackRemakesItsMarkersFromWhatHappenedMeanwhile()
        {
            if (Isolated.Run(this)) return;
            OpenTheMapAsANewPlayer();
            Assert.True(MarkersShown(3));
            // The root is kept from before the scene change so the same object can be seen going
            // inactive and then active again.
            var mapRoot = Markers.transform.root.gameObject;
            long otherId = Marker(GameMarkerBase.Type.OtherPlayer).objectId;

            LoadScene.Load("CharacterCreator");
            Assert.True(SceneIs("CharacterCreator"));
            // The map is hidden, not destroyed, when another scene loads; the same root becomes
            // active again later.
            Assert.False(mapRoot.activeSelf);
            Assert.DoesNotContain("{PowerPlace", Screen);
            // Away from the map, as in a battle, stat updates are held; the map lets them go when it comes back.
            FrozeEventsUtils.FrozeBattleEvents();
            Server.SendEvent("event.update_stat", new System.Text.Json.Nodes.JsonObject
            {
                ["objectId"] = otherId,
                ["stats"] = new System.Text.Json.Nodes.JsonArray { new System.Text.Json.Nodes.JsonObject { ["stat"] = "name", ["value"] = "Morpheus the Old" } },
            });
            // The stash is removed on the server while the map is away. The client's stash
            // dictionary still empties, so object removal is not held.
            MapCommands.RemoveObject(Server, Server.State.Map.Stashes.Single().ObjectId);
            Assert.True(RunUntil(() => GlobalGameInfo.dictStashInfo.Count == 0));
            // The rename is held by the freeze, so the stored name is still the old one.
            Assert.Equal("Morpheus", GlobalGameInfo.GetCharInfoById(otherId).stats.GetString("name"));

            LoadScene.Load(Scenes.Map3d);
            Assert.True(SceneIs(Scenes.Map3d));
            Assert.True(RunUntil(() => mapRoot.activeSelf));
            // The markers are rebuilt from current data: two remain and the stash is gone.
            Assert.True(MarkersShown(2));
            Assert.Null(Marker(GameMarkerBase.Type.Stash));
            // The held rename is applied once the map is back.
            Assert.True(RunUntil(() => Screen.Contains("{hunter_male: Name - Morpheus the Old")));
            // Returning to the map reports the screen a second time.
            Assert.True(RunUntil(() => Server.ReceivedNamed("game.set_screen").Length == 2));
            // At least the 25 tiles of the 5x5 block get their textures again after the return.
            Assert.True(RunUntil(() => UnityEngine.Object.FindObjectsOfType<TileNew>().Count(t => t.rendererTile.material.mainTexture != null) >= 25));
        }

        [Fact]
        public void ThePositionIsSentEveryTwoSecondsWithTheGpsFix()
        {
            if (Isolated.Run(this)) return;
            OpenTheMapAsANewPlayer();
            // Sends made during setup are counted so that only later ones are timed.
            int before = Coords().Length;

            Assert.True(RunUntil(() => Coords().Length == before + 1));
            // The timer starts at the first new send, so the interval is measured between two
            // sends and not from the start of the test.
            float first = Time.time;
            Assert.True(RunUntil(() => Coords().Length == before + 2));
            // The band around the two-second period allows for frame-step granularity at 1/60 s.
            Assert.InRange(Time.time - first, 1.9f, 2.6f);
            var last = Coords().Last();
            // The sent position matches the player's point to 6 decimal places.
            Assert.Equal(Lat, last.Lat, 6);
            Assert.Equal(Lon, last.Lon, 6);
        }

        [Fact]
        public void WithLocationOffTheEnableGpsWindowShowsAndNoPositionIsSentUntilItIsOn()
        {
            if (Isolated.Run(this)) return;
            OpenTheMapAsANewPlayer();
            // The debug panel holds the GPS toggle. Its label goes from GPS to Fake gps after the
            // tap.
            Assert.True(Click("DebugToggle"));
            Assert.True(RunUntil(() => Screen.Contains("<FakeGps: GPS>")));
            Assert.True(Click("FakeGps"));
            Assert.True(RunUntil(() => Screen.Contains("<FakeGps: Fake gps>")));

            Input.location.isEnabledByUser = false;
            Assert.True(RunUntil(() => Screen.Contains("Turn on location (GPS) in the device settings.")));
            // The log is cleared so that only sends made while location is off are counted.
            Server.ClearReceived();
            // 4.5 s spans more than two two-second periods, so an empty log means sending has
            // stopped and is not just between sends.
            PlayerLoop.RunFor(4.5f, 1f / 60f);
            Assert.Empty(Coords());

            Input.location.isEnabledByUser = true;
            // A new location is set before the window closes, so the next send has to carry 51.5,
            // -0.125, not the old point.
            Input.location.SetLocation(51.5f, -0.125f);
            Assert.True(Click("EnableGpsWindowClose"));
            Assert.True(RunUntil(() => Coords().Length > 0));
            Assert.Equal(51.5, Coords().Last().Lat, 6);
            Assert.Equal(-0.125, Coords().Last().Lon, 6);
        }

        [Fact]
        public void TheTilesAroundThePlayerAreDownloadedFromTheTemplateAndKeptOnDisk()
        {
            if (Isolated.Run(this)) return;
            OpenTheMapAsANewPlayer();
            double x, y;
            // Gives the fractional tile coordinates of the player at zoom 17. The expected set is
            // the 5x5 block from -2 to +2 around the integer tile, that is 25 names of the form
            // 17/x/y.
            MapMath.CoordinatesToTile(Lon, Lat, 17, out x, out y);
            var expected = from dx in Enumerable.Range(-2, 5) from dy in Enumerable.Range(-2, 5)
                           select "17/" + ((int)x + dx) + "/" + ((int)y + dy);

            // The lock is taken because the test reads the server's state, which the server side
            // also changes.
            Assert.True(RunUntil(() => { lock (Server.State) return Server.State.Map.TileRequests.Count >= 25; }));
            // Both sides are sorted, so request order does not matter. Equality after the count
            // reached 25 also means no tile outside the block was requested.
            lock (Server.State) Assert.Equal(expected.OrderBy(s => s), Server.State.Map.TileRequests.OrderBy(s => s));
            Assert.True(RunUntil(() => UnityEngine.Object.FindObjectsOfType<TileNew>().Count(t => t.rendererTile.material.mainTexture != null) == 25));
            // The centre tile is cached as TileCache/17/x/y.png under persistentDataPath.
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "TileCache", "17", ((int)x).ToString(), (int)y + ".png")));
        }

        [Fact]
        public void TheMapDragsOnlyWhileItDoesNotFollowThePlayer()
        {
            if (Isolated.Run(this)) return;
            OpenTheMapAsANewPlayer();
            // Dragging starts only once the first block of tiles has been requested.
            Assert.True(RunUntil(() => { lock (Server.State) return Server.State.Map.TileRequests.Count >= 25; }));
            var map = UnityEngine.Object.FindObjectOfType<MapComponent>();
            // The centre tile column is the measure of whether a drag moved the map.
            int centreX = map.centerMapTileX;

            Action drag = () =>
            {
                // 21 frames: a touch that begins at (540, 960) and moves 40 px left each frame,
                // ending at x = -260, for an 800 px drag.
                for (int i = 0; i <= 20; i++)
                {
                    Input.SetTouches(new Touch { position = new Vector2(540 - i * 40, 960), phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved });
                    PlayerLoop.Frame(1f / 60f);
                }
                // No touches ends the drag. The 0.2 s that follows lets the map settle before the
                // centre is read.
                Input.SetTouches();
                PlayerLoop.RunFor(0.2f, 1f / 60f);
            };
            drag();
            // While the map follows the player, the drag leaves the centre tile where it was.
            Assert.Equal(centreX, map.centerMapTileX);

            // The Follow button stops the following, so the same drag now shifts the centre.
            Assert.True(Click("Follow"));
            drag();
            Assert.NotEqual(centreX, map.centerMapTileX);
            // Moving the centre causes tiles beyond the first 25 to be requested.
            Assert.True(RunUntil(() => { lock (Server.State) return Server.State.Map.TileRequests.Count > 25; }));
        }

        [Fact]
        public void ServerEventsMoveUpdateAndRemoveTheMarkersAndAReusedModelStartsAfresh()
        {
            if (Isolated.Run(this)) return;
            OpenTheMapAsANewPlayer();
            Assert.True(MarkersShown(3));
            // The cast throws if the other-player marker is not an OtherPlayerMarker.
            var other = (OtherPlayerMarker)Marker(GameMarkerBase.Type.OtherPlayer);
            var stash = Marker(GameMarkerBase.Type.Stash);

            // 0.0002 degrees north is roughly 22 metres. The marker must reach the new latitude to
            // within 1e-6.
            MapCommands.MoveObject(Server, other.objectId, Lat + 0.0002, Lon);
            Assert.True(RunUntil(() => Math.Abs(other.GetPosition().latitude - (Lat + 0.0002)) < 1e-6));
            Server.SendEvent("event.update_stat", new System.Text.Json.Nodes.JsonObject
            {
                ["objectId"] = other.objectId,
                ["stats"] = new System.Text.Json.Nodes.JsonArray { new System.Text.Json.Nodes.JsonObject { ["stat"] = "name", ["value"] = "Morpheus the Old" } },
            });
            Assert.True(RunUntil(() => Screen.Contains("{hunter_male: Name - Morpheus the Old")));

            MapCommands.RemoveObject(Server, stash.objectId);
            // Waiting for two markers confirms the stash marker is gone before its label is
            // checked.
            Assert.True(MarkersShown(2));
            Assert.DoesNotContain("ForestStash", Screen);

            // Another player of the same kind takes the model the first one gave back: its level is new to it.
            var model = other.model;
            MapCommands.RemoveObject(Server, other.objectId);
            Assert.True(MarkersShown(1));
            // Same fraction and sex as the removed player, so the newcomer's marker is hunter_male
            // too. 900 and 901 are its character and object ids.
            var newcomer = new Character { CharacterId = 900, ObjectId = 901, Lat = Lat - 0.0001, Lon = Lon };
            newcomer.Stats["name"] = "Trinity";
            newcomer.Stats["level"] = "7";
            newcomer.Stats["fraction"] = "hunter";
            newcomer.Stats["sex"] = "male";
            Server.SendEvent("event.char_info", CharacterCommands.CharInfo(newcomer, false));
            Assert.True(RunUntil(() => Screen.Contains("{hunter_male: Name - Trinity / Level - 7")));
            // Assert.Same checks that it is the same instance, not an equal copy.
            Assert.Same(model, Markers.GetMarkerToId(901).model);
            // The LevelUp child stays inactive: a level arriving with a new owner does not play
            // the level-up effect.
            Assert.False(model.transform.Find("LevelUp").gameObject.activeSelf);
        }

        [Fact]
        public void AnAttackFromTheMapSendsGameAttackAndTheBattleReachesTheBattleController()
        {
            if (Isolated.Run(this)) return;
            OpenTheMapAsANewPlayer();
            Assert.True(MarkersShown(3));
            var other = Marker(GameMarkerBase.Type.OtherPlayer);

            // The AR view's use button, in range of another player.
            other.OnAttack();

            // The battle's start data appears on the controller once the server answers the
            // attack.
            Assert.True(RunUntil(() => BattleController.instance.initBattleInfo != null));
            // Single() also checks that the attack went to the server once.
            Assert.Equal(other.objectId, Server.ReceivedNamed("game.attack").Single().Data.GetLong("objectId"));
            var battle = BattleController.instance.initBattleInfo;
            // The first fighter is this device's active character and the second is the attacked
            // marker's object.
            Assert.Equal(GlobalGameInfo.activeCharacterId, battle.players[0].characterId);
            Assert.Equal(other.objectId, battle.players[1].objectId);
        }

        /// <summary>Another device's websocket, signed in with the token.</summary>
        static ClientWebSocket AnotherDevice(string serverUrl, string token)
        {
            var device = new ClientWebSocket();
            device.ConnectAsync(new Uri(serverUrl.Replace("http:", "ws:") + "/ws?token=" + token), CancellationToken.None).Wait();
            return device;
        }

        /// <summary>A command from another device, in the game's websocket envelope.</summary>
        static void Send(ClientWebSocket device, string name, string data)
        {
            // The id repeats the name. data is inserted as raw text, so it must already be valid
            // JSON.
            string text = "{\"type\":\"method\",\"id\":\"" + name + "\",\"name\":\"" + name + "\",\"data\":" + data + "}";
            // Sent as one complete UTF-8 text frame. Wait() blocks until it is written.
            device.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
        }

        [Fact]
        public void PlayersAtOnePlaceSeeEachOtherAndTheOnesAttackShowsTheOtherItsNameThenTheArena()
        {
            if (Isolated.Run(this)) return;
            OpenTheMapAsANewPlayer();
            Assert.True(MarkersShown(3));
            string token;
            long neo;
            lock (Server.State)
            {
                // A second account with its own token stands for the other device.
                token = Server.State.IssueToken(Server.State.AddAccount());
                // The object id of this device's only character, found through the token the game
                // signed in with.
                neo = Server.State.FindByToken(GlobalApiValues.token).Characters.Single().ObjectId;
            }

            using (var bram = AnotherDevice(Server.Url, token))
            {
                Send(bram, "game.create_character", "{\"name\":\"Bram\",\"fraction\":\"werewolf\",\"sex\":\"male\",\"slot\":0}");
                // The second device reports the same point as this player, so each is near the
                // other.
                Send(bram, "game.send_coord", "{\"lat\":" + Lat + ",\"lon\":" + Lon + "}");
                // The other device's new character shows as a level 1 werewolf marker here.
                Assert.True(RunUntil(() => Screen.Contains("{werewolf_male: Name - Bram / Level - 1")), Screen);

                Send(bram, "game.attack", "{\"objectId\":" + neo + "}");
                Assert.True(RunUntil(() => Screen.Contains("You are attacked!") && Screen.Contains("Enemy: Bram")), Screen);
                // After the attack screen, the game is in the Arena scene.
                Assert.True(SceneIs("Arena"));
            }
        }

        [Fact]
        public void HoldingAMoveButtonWalksTheFakeGpsAndThePlayersMarkerAndTheSentPositionFollow()
        {
            if (Isolated.Run(this)) return;
            OpenTheMapAsANewPlayer();
            Assert.True(Click("DebugToggle"));
            // The debug panel holds the move buttons that walk the fake GPS point.
            var fake = AccessController<PositionGPSController>.instance.fakeGpsCoordinates;
            var player = UnityEngine.Object.FindObjectOfType<PlayerCharacterMarker>();

            // Holds the north button for 2 s at 60 frames per second.
            Hold("MoveNorth", 2f);

            // Latitude moved north by 0.0001 to 0.0002 degrees and longitude is unchanged to 9
            // decimals.
            Assert.InRange(fake.latitude, Lat + 0.0001, Lat + 0.0002);
            Assert.Equal(Lon, fake.longitude, 9);
            // The player's marker and the next sent position both follow the walked point, not the
            // start point.
            Assert.True(RunUntil(() => Math.Abs(player.GetPosition().latitude - fake.latitude) < 1e-6));
            Assert.True(RunUntil(() => Coords().Any() && Math.Abs(Coords().Last().Lat - fake.latitude) < 1e-9));
            Assert.True(RunUntil(() => Screen.Contains("Lat - " + fake.latitude)));
        }

        [Fact]
        public void TileMathsTakeAKnownPointToItsTileAndTheTileBackToItsCorner()
        {
            if (Isolated.Run(this)) return;
            double x, y, lon, lat;
            // Traced: x = (37.62 + 180) / 360 * 2^17 = 0.6045 * 131072 ≈ 79233.02, so the floor is
            // 79233.
            MapMath.CoordinatesToTile(37.62, 55.75, 17, out x, out y);
            Assert.Equal(79233, (int)Math.Floor(x));
            Assert.Equal(40977, (int)Math.Floor(y));

            // An integer tile gives its north-west corner. 79233 / 131072 * 360 - 180 ≈ 37.619934,
            // just west of the point, and the corner's latitude is just north of it because tile y
            // grows southward.
            MapMath.TileToLatLong(79233, 40977, 17, out lon, out lat);
            Assert.Equal(37.619934082, lon, 8);
            Assert.Equal(55.750303644, lat, 8);
            // Fractional tile coordinates round-trip to the original point to 9 decimals.
            MapMath.TileToLatLong(x, y, 17, out lon, out lat);
            Assert.Equal(37.62, lon, 9);
            Assert.Equal(55.75, lat, 9);
        }

        /// <summary>A game.send_coord as the server received it.</summary>
        class SentCoord
        {
            public readonly double Lat, Lon;
            public SentCoord(ReceivedCommand command)
            {
                // Reads the numeric lat and lon fields of the command's data.
                var data = command.Data;
                Lat = (double)data["lat"];
                Lon = (double)data["lon"];
            }
        }
    }
}
