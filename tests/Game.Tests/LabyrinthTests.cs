/*
 * Drives the labyrinth feature end to end against the game server. Each test first runs itself
 * again in a fresh load context through Isolated.Run. It then makes a new character, gives it
 * items on the server and pushes inventory or labyrinth events to the client. Finally it checks
 * the screen text, the active scene and the requests the server received. Server.State is shared
 * with the server side, so every read or change of it here is done under a lock on it. The last
 * test works on the map editor's save, load and constructor types directly, without the game's
 * scenes.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.SavePrefs;
using Assets.Labyrinth.Scripts.Labyrinth.Map;
using Assets.Labyrinth.Scripts.Labyrinth.MapScene;
using Assets.Labyrinth.Scripts.Labyrinth.Objects;
using Assets.Scripts.Editor;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class LabyrinthTests : GameHarness
    {
        /// <summary>
        /// The server's own Character object for Neo, set by OpenTheMapAsANewPlayer; Owner and the
        /// server lookups match it with Contains and by passing it to the commands.
        /// </summary>
        Character player;

        /// <summary>From the first start to a new character (a hunter) on the map.</summary>
        void OpenTheMapAsANewPlayer()
        {
            NewPlayerOnTheMap();
            // Single fails the test if no character, or more than one, is named Neo across all
            // accounts; the lock keeps other users of Server.State out while the accounts are
            // read.
            lock (Server.State) player = Server.State.Accounts.Values.SelectMany(a => a.Characters).Single(c => c.Stats["name"] == "Neo");
        }

        /// <summary>
        /// Looked up again on each use rather than stored; First throws if no account holds player.
        /// </summary>
        Account Owner { get { lock (Server.State) return Server.State.Accounts.Values.First(a => a.Characters.Contains(player)); } }

        /// <summary>The server gives the player things (as the shop would) and the client's bag shows them.</summary>
        void Give(string itemId, int count)
        {
            JsonObject change;
            // The server's bag is changed under the lock and its change record is kept, then sent
            // outside the lock as the one entry of changes in an inventory_update for the owner's
            // account.
            lock (Server.State) change = InventoryCommands.Give(Server.State, player, itemId, count);
            Server.SendEvent(Owner.Id, "event.inventory_update", new JsonObject { ["objectId"] = player.ObjectId, ["changes"] = new JsonArray { change } });
            // Only the presence of an item with that id is awaited, not its count, so the wait
            // ends at once if the bag already held one.
            Until(() => GlobalGameInfo.currentPlayerCharacterInfo.inventory.items.Any(i => i.itemId == itemId));
        }

        /// <summary>
        /// A disabled button is printed with a trailing (off), so Use is off when that text shows
        /// and on when the button shows without it; both are false when no Use button is on screen.
        /// </summary>
        bool UseIsOff { get { return Screen.Contains("<Use> (off)"); } }
        bool UseIsOn { get { return Screen.Contains("<Use>") && !UseIsOff; } }

        void Until(System.Func<bool> condition, float seconds = 10f)
        {
            // Screen is read after the wait ends, so a timeout reports what was shown at that
            // moment.
            Assert.True(RunUntil(condition, seconds), Screen);
        }

        void OpenTheList()
        {
            Assert.True(Click("Labyrinths"));
            Assert.True(SceneIs(Scenes.LabyrinthsList));
            // The list is ready once a row cloned for the server's labyrinth shows its title.
            Until(() => Screen.Contains("<LabyrinthRow(Clone): Labyrinth Lv. 1>"));
        }

        /// <summary>With the key, from the map through the list into the labyrinth, its map bound to the server's run.</summary>
        LabyrinthRun EnterTheLabyrinth()
        {
            OpenTheMapAsANewPlayer();
            // One key is given, and entering uses it up, which the entering test checks as a count
            // of zero.
            Give(LabyrinthCommands.KeyItem, 1);
            OpenTheList();
            Assert.True(Click("LabyrinthRow(Clone)"));
            Assert.True(SceneIs(Scenes.Labyrinth));
            // Entry is complete only when the ground exists, the player stands on the start cell
            // 2,1 and the Use button shows off.
            Until(() => LabyrinthMain.labyrinthGround != null && Screen.Contains("Cell: 2,1") && UseIsOff);
            // The server's run for this player, so tests can compare the client's chests and
            // monsters with it by id.
            lock (Server.State) return LabyrinthCommands.Find(Server.State, player);
        }

        /// <summary>Holds the move stick at (x, y) for the given seconds (two cells a second), then lets it go.</summary>
        static void Walk(float x, float y, float seconds)
        {
            // At two cells a second, 0.5 s covers one cell and 1 s two: from 2,1, Walk(-1, 0, 0.5)
            // ends on 1,1 and Walk(0, 1, 1) on 2,3.
            Player.Boot.Move(x, y);
            PlayerLoop.RunFor(seconds, 1f / 60f);
            Player.Boot.Move(0f, 0f);
            // The short run after letting go lets the character come to rest before the next
            // check.
            PlayerLoop.RunFor(0.1f, 1f / 60f);
        }

        [Fact]
        public void TheListShowsTheServersLabyrinthAndWithoutItsKeyTellsWhichKeyIsNeeded()
        {
            // In the test runner, Run executes this test again in a fresh context and returns
            // true, so this call stops here; inside that context it returns false and the body
            // goes on.
            if (Isolated.Run(this)) return;
            OpenTheMapAsANewPlayer();
            OpenTheList();
            // Opening the list asks the server for it exactly once.
            Assert.Single(Server.ReceivedNamed("game.labyrinth_get_list"));

            Assert.True(Click("LabyrinthRow(Clone)"));
            Until(() => Screen.Contains("NeedKey: To enter, you need: / Labyrinth key"));
            // The half-second run gives a late enter request time to be sent before checking that
            // none was and that the scene stayed on the list.
            PlayerLoop.RunFor(0.5f, 1f / 60f);
            Assert.Empty(Server.ReceivedNamed("game.labyrinth_enter"));
            Assert.Equal(Scenes.LabyrinthsList, SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void EnteringTakesTheKeyAndLoadsTheLabyrinthWithItsChestsMonsterTimeAndGateKey()
        {
            if (Isolated.Run(this)) return;
            var run = EnterTheLabyrinth();

            // The enter request names the server's template id, and the key is then gone from the
            // server's bag.
            Assert.Equal(LabyrinthCommands.TemplateId, Server.ReceivedNamed("game.labyrinth_enter").Single().Data.GetString("id"));
            lock (Server.State) Assert.Equal(0, InventoryCommands.CountInBag(player, LabyrinthCommands.KeyItem));
            Assert.True(SceneManager.GetSceneByName("LabyrinthMap1").isLoaded);
            var ground = LabyrinthMain.labyrinthGround;
            // The client's chests follow the run's order by id, with only the second locked; the
            // one enemy is the run's first monster and is shown.
            Assert.Equal(run.Chests.Select(c => c.Id), ground.listChest.Select(c => c.dataChest.id));
            Assert.Equal(new[] { false, true }, ground.listChest.Select(c => c.dataChest.locked));
            Assert.Equal(run.Monsters[0].Id, ground.listEnemy.Single().dataMonster.id);
            Assert.True(ground.listEnemy.Single().gameObject.activeInHierarchy);
            // The timer text reads 09:5 and one more digit, and no gate key of the one needed is
            // held yet.
            Until(() => Screen.Contains("TimeLeft: 09:5") && Screen.Contains("GateKeys: 0/1"));
        }

        [Fact]
        public void UsingAChestSendsOpenChestAndShowsItsLoot()
        {
            if (Isolated.Run(this)) return;
            var run = EnterTheLabyrinth();

            // One cell west of the start, at 1,1, stands the first chest, which is unlocked.
            Walk(-1f, 0f, 0.5f);
            Until(() => Screen.Contains("Cell: 1,1") && UseIsOn);
            Assert.True(Click("Use"));

            Until(() => Server.ReceivedNamed("game.labyrinth_command_open_chest").Length == 1);
            Assert.Equal(run.Chests[0].Id, Server.ReceivedNamed("game.labyrinth_command_open_chest").Single().Data.GetLong("chestId"));
            // The loot window shows the reward from the server's reply, and the chest on the
            // client then counts as open.
            Until(() => Screen.Contains("RewardGoldAmount: 15") && Screen.Contains("Name: Iron") && Screen.Contains("Count: 2"));
            Until(() => LabyrinthMain.labyrinthGround.listChest[0].IsOpen());
        }

        [Fact]
        public void ALockedChestAsksForTheSpellAndWithItUnlocksThenOpens()
        {
            if (Isolated.Run(this)) return;
            var run = EnterTheLabyrinth();
            // One cell east, at 3,1, stands the second chest, which is locked.
            Walk(1f, 0f, 0.5f);
            Until(() => Screen.Contains("Cell: 3,1") && UseIsOn);

            // Without the spell the window shows none and cannot be used.
            Assert.True(Click("Use"));
            Until(() => Screen.Contains("SpellCount: 0") && Screen.Contains("<UseSpell: Use the spell> (off)"));
            Assert.True(Click("UnlockChestClose"));
            Until(() => !Screen.Contains("SpellCount"));

            // With one spell given, the window counts it and its button is on.
            Give(LabyrinthCommands.UnlockItem, 1);
            Assert.True(Click("Use"));
            Until(() => Screen.Contains("SpellCount: 1") && Screen.Contains("<UseSpell: Use the spell>") && !Screen.Contains("<UseSpell: Use the spell> (off)"));
            Assert.True(Click("UseSpell"));

            // The wait is for the open_chest that follows; the unlock_chest request sent before it
            // is then checked to name the locked chest.
            Until(() => Server.ReceivedNamed("game.labyrinth_command_open_chest").Length == 1);
            Assert.Equal(run.Chests[1].Id, Server.ReceivedNamed("game.labyrinth_command_unlock_chest").Single().Data.GetLong("chestId"));
            Until(() => Screen.Contains("RewardGoldAmount: 30") && Screen.Contains("Name: Amulet"));
            // The spell is used up in the server's bag.
            lock (Server.State) Assert.Equal(0, InventoryCommands.CountInBag(player, LabyrinthCommands.UnlockItem));
        }

        [Fact]
        public void AMonsterIsFoughtInTheArenaAndOnceKilledIsHiddenWhereThePlayerComesBack()
        {
            if (Isolated.Run(this)) return;
            var run = EnterTheLabyrinth();
            // Two cells north, at 2,3, stands the monster; Use there sends attack with its id and
            // loads the Arena scene.
            Walk(0f, 1f, 1f);
            Until(() => Screen.Contains("Cell: 2,3") && UseIsOn);
            Assert.True(Click("Use"));

            Until(() => Server.ReceivedNamed("game.labyrinth_command_attack").Length == 1);
            Assert.Equal(run.Monsters[0].Id, Server.ReceivedNamed("game.labyrinth_command_attack").Single().Data.GetLong("monsterId"));
            Assert.True(SceneIs("Arena", 20f));
            Until(() => Screen.Contains("EnemyName: Skeleton") && Screen.Contains("TurnLine: Your turn"));
            // Clicking Slot3 on the player's turn is expected to win this fight.
            Assert.True(Click("Slot3"));
            Until(() => Screen.Contains("Victory: Victory!"));
            Assert.True(Click("BattleResultOk"));

            // The labyrinth scene loads again after the fight: the ground is rebuilt, the player
            // is back on 2,3 and the gate key counts 1/1.
            Assert.True(SceneIs(Scenes.Labyrinth, 20f));
            Until(() => LabyrinthMain.labyrinthGround != null && LabyrinthMain.labyrinthGround.listEnemy.Length == 1);
            Until(() => Screen.Contains("Cell: 2,3") && Screen.Contains("GateKeys: 1/1"));
            // The killed monster's enemy object stays in the list but is inactive.
            Assert.False(LabyrinthMain.labyrinthGround.listEnemy[0].gameObject.activeSelf);
        }

        [Fact]
        public void AMonsterReportedDeadWhileThePlayerIsInTheLabyrinthIsHiddenAtOnce()
        {
            if (Isolated.Run(this)) return;
            var run = EnterTheLabyrinth();
            var enemy = LabyrinthMain.labyrinthGround.listEnemy.Single();

            // A dead-monster update for this run is pushed while the player is inside; the enemy
            // object captured before must turn inactive without a scene change.
            Server.SendEvent(Owner.Id, "event.labyrinth_update", new JsonObject
            {
                ["id"] = run.Id,
                ["data"] = new JsonObject { ["type"] = "monster", ["monsterId"] = run.Monsters[0].Id, ["dead"] = true },
            });
            Until(() => !enemy.gameObject.activeSelf);
        }

        [Fact]
        public void TheGateDoesNotOpenWithoutTheKeyAndWithItGivesItsLootAndLeadsBackToTheList()
        {
            if (Isolated.Run(this)) return;
            var run = EnterTheLabyrinth();
            // Two seconds north, four cells, reach the gate at 2,5; without the gate key Use stays
            // off.
            Walk(0f, 1f, 2f);
            Until(() => Screen.Contains("Cell: 2,5"));
            PlayerLoop.RunFor(0.5f, 1f / 60f);
            Assert.True(UseIsOff, Screen);
            // The result is not asserted: the button is off, and only the absence of an open_gate
            // request is checked.
            Player.Touchscreen.Click("Use");
            PlayerLoop.RunFor(0.5f, 1f / 60f);
            Assert.Empty(Server.ReceivedNamed("game.labyrinth_command_open_gate"));

            // The monster's death hands over the gate key; stepping back onto the gate, it opens.
            lock (Server.State) LabyrinthCommands.GiveGateKey(Server, run);
            Until(() => Screen.Contains("GateKeys: 1/1"));
            // One cell off the gate and back onto it, and Use turns on now that the key is held.
            Walk(0f, -1f, 0.5f);
            Walk(0f, 1f, 0.5f);
            Until(() => UseIsOn);
            Assert.True(Click("Use"));
            Until(() => Screen.Contains("RewardGoldAmount: " + LabyrinthCommands.GateGold));
            Assert.Single(Server.ReceivedNamed("game.labyrinth_command_open_gate"));
            Assert.True(Click("LootRewardOk"));

            // Confirming the loot ends the run: the list scene returns, the client is out of the
            // labyrinth and the server finds no run for the player.
            Assert.True(SceneIs(Scenes.LabyrinthsList));
            Assert.False(LabyrinthController.instance.IsInLabyrinth());
            lock (Server.State) Assert.Null(LabyrinthCommands.Find(Server.State, player));
        }

        [Fact]
        public void ExitAfterItsQuestionEndsTheRunAndReturnsToTheList()
        {
            if (Isolated.Run(this)) return;
            EnterTheLabyrinth();

            Assert.True(Click("Exit"));
            // The exit question comes first and sends nothing; only its OK sends the single exit
            // request.
            Until(() => Screen.Contains("Message: Leave the labyrinth? The key is not given back."));
            Assert.Empty(Server.ReceivedNamed("game.labyrinth_command_exit"));
            Assert.True(Click("LabyrinthMessageOk"));

            Assert.True(SceneIs(Scenes.LabyrinthsList));
            Assert.Single(Server.ReceivedNamed("game.labyrinth_command_exit"));
            Assert.False(LabyrinthController.instance.IsInLabyrinth());
            Until(() => Screen.Contains("<LabyrinthRow(Clone): Labyrinth Lv. 1>"));
        }

        /// <summary>The map editor: a grid saved between its markers, loaded back, and rebuilt by the constructor when
        /// its offset is changed.</summary>
        [Fact]
        public void AMapSavedByTheEditorAndLoadedBackBuildsTheSameObjects()
        {
            if (Isolated.Run(this)) return;
            // A 3 by 2 grid, cleared, with a wall at 0,0, the start at 1,0 and a chest turned 90
            // degrees at 2,1.
            var map = new LabyrinthMapData();
            map.Resize(3, 2);
            map.Clear();
            map.GetCell(0, 0).idPattern = (int)LabyrinthObject.Type.Wall;
            map.GetCell(1, 0).idPattern = (int)LabyrinthObject.Type.StartPlayerPoint;
            map.GetCell(2, 1).idPattern = (int)LabyrinthObject.Type.Chest;
            map.GetCell(2, 1).rotateAngle = 90;
            // The map saved as Assets/Maps/Map1.txt is read back further down from the Maps folder
            // under Application.dataPath, so that folder is made first.
            Directory.CreateDirectory(Path.Combine(Application.dataPath, "Maps"));
            LabyrinthMapSaveLoad.SaveLabyrinthMap(map, "Assets/Maps/Map1.txt");

            var loaded = LabyrinthMapSaveLoad.LoadLabyrinthMap("Assets/Maps/Map1.txt");
            // The saved and loaded maps are compared through their text form.
            Assert.Equal(map.GetMapToString(), loaded.GetMapToString());

            var scene = new GameObject("Editor");
            var constructor = scene.AddComponent<LabyrinthConstructor>();
            constructor.labyrinthObjectsAsset = Player.Boot.LabyrinthObjects(true);
            constructor.rootMap = new GameObject("Map").transform;
            constructor.mapText = new TextAsset(File.ReadAllText(Path.Combine(Application.dataPath, "Maps", "Map1.txt")));
            constructor.offsetObjects = new Vector2(10f, 20f);
            // One frame lets the constructor build its objects from mapText.
            PlayerLoop.Frame();

            var built = constructor.rootMap.Cast<Transform>().Select(t => t.GetComponent<LabyrinthObject>()).ToArray();
            Assert.Equal(new[] { LabyrinthObject.Type.Wall, LabyrinthObject.Type.StartPlayerPoint, LabyrinthObject.Type.Chest }, built.Select(o => o.typeObject));
            // Children come out in grid order; x is the column plus offset x and z the row plus
            // offset y, so the chest at column 2, row 1 with offset (10, 20) stands at (12, 0,
            // 21), its 90 kept as the y angle.
            Assert.Equal(new Vector3(10f, 0f, 20f), built[0].transform.localPosition);
            Assert.Equal(new Vector3(12f, 0f, 21f), built[2].transform.localPosition);
            Assert.Equal(90f, built[2].transform.localEulerAngles.y, 3);

            // A new offset rebuilds the map in the new place, not beside the old one.
            constructor.offsetObjects = new Vector2(0f, 0f);
            PlayerLoop.Frame();
            PlayerLoop.Frame();
            // After two frames there are still three children, and the chest stands at (2, 0, 1)
            // with no offset.
            Assert.Equal(3, constructor.rootMap.childCount);
            Assert.Equal(new Vector3(2f, 0f, 1f), constructor.rootMap.GetChild(2).localPosition);

            // A resized grid keeps its cells' turns.
            map.Resize(4, 2);
            // Rows are split by a newline, each cell written as pattern*angle, and -1*0 marks an
            // empty one: widening to 4 appends an empty column and keeps the chest's 4*90.
            Assert.Equal("1*0,2*0,-1*0,-1*0\n-1*0,-1*0,4*90,-1*0", map.GetMapToString());
        }
    }
}
