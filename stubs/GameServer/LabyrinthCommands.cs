// The game server's stand-in: the labyrinth. One template ("labyrinth_1", level 1, a labyrinth key to enter) with
// a chest, a chest locked by a chest opening spell, a monster and the gate; the client's map "LabyrinthMap1" holds
// them in that order. game.labyrinth_get_list lists it; game.labyrinth_enter takes the key and starts a run;
// game.labyrinth_command_open_chest / _unlock_chest / _attack / _open_gate / _exit act in it. Each change goes to
// the client as event.labyrinth_update {id, data: ServerTypes.LabyrinthData}: created (the whole run), chest
// (chestId, locked or opened), monster (monsterId, dead), state (haveGateKey), closed. A monster is fought as an
// arena battle against it (BattleCommands.Start); when the battle ends with the player's win the monster is dead,
// and the last monster dead hands over the gate key. Things and gold got go out as event.inventory_update and
// event.update_stat.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>A character's run through the labyrinth.</summary>
    public sealed class LabyrinthRun
    {
        public long Id;
        public Account Account;
        public Character Character;
        public DateTime Started = DateTime.UtcNow;
        /// <summary>In map order: the chests and monsters bind to the client's map by their place in these lists.</summary>
        public readonly List<LabyrinthChest> Chests = new List<LabyrinthChest>();
        public readonly List<LabyrinthMonster> Monsters = new List<LabyrinthMonster>();
        public bool HaveGateKey;
    }

    public sealed class LabyrinthChest
    {
        public long Id;
        public bool Locked;
        public bool Opened;
        /// <summary>What unlocks it (ItemCountInfo), none for a chest that is not locked.</summary>
        public readonly List<KeyValuePair<string, int>> ItemsToUnlock = new List<KeyValuePair<string, int>>();
        public int Gold;
        public readonly List<KeyValuePair<string, int>> Loot = new List<KeyValuePair<string, int>>();
    }

    public sealed class LabyrinthMonster
    {
        public long Id;
        /// <summary>The monster as a fighter: a character of the stand-in's monsters' account.</summary>
        public Character Character;
        public bool Dead;
        /// <summary>The battle fought against it now, until its end is settled.</summary>
        public Battle Battle;
    }

    public static class LabyrinthCommands
    {
        public const string TemplateId = "labyrinth_1";
        public const int Level = 1;
        public const string KeyItem = "labyrinth_key_1";
        public const string UnlockItem = "chess_open_spell";
        /// <summary>Seconds a run lasts (the client only shows the time left).</summary>
        public const int Duration = 600;
        /// <summary>The gate's loot.</summary>
        public const int GateGold = 50;
        const string MonstersDevice = "stand-in monsters";

        public static void Register(StandInServer server)
        {
            var state = server.State;

            // LabyrinthGetList.Params {} -> Reply {items: LabyrinthGetListData[]}.
            server.Commands["game.labyrinth_get_list"] = (session, data) =>
            {
                InventoryCommands.ActiveCharacter(state, session);
                return new JsonObject
                {
                    ["items"] = new JsonArray
                    {
                        new JsonObject
                        {
                            ["level"] = Level, ["templateId"] = TemplateId,
                            ["entranceFee"] = new JsonArray { new JsonObject { ["itemId"] = KeyItem, ["count"] = 1 } },
                            ["monsterCount"] = 1, ["duration"] = Duration, ["visited"] = false,
                        },
                    },
                };
            };

            // LabyrinthEnter.Params {id: templateId} -> Reply {}: the key is taken and the run starts (created); a
            // character already in the labyrinth gets its run again.
            server.Commands["game.labyrinth_enter"] = (session, data) =>
            {
                Character character = InventoryCommands.ActiveCharacter(state, session);
                if (data.GetString("id") != TemplateId) throw new CommandError(ErrorCodes.BadRequest, "No labyrinth " + data.GetString("id"));
                LabyrinthRun run = Find(state, character);
                if (run == null)
                {
                    if (InventoryCommands.CountInBag(character, KeyItem) < 1)
                        throw new CommandError(ErrorCodes.BadRequest, "The labyrinth key is needed");
                    InventoryCommands.SendUpdate(session, character, new JsonArray(InventoryCommands.Take(character, KeyItem, 1).ToArray()));
                    run = NewRun(state, session.RequireAccount(), character);
                    state.Labyrinths.Add(run);
                }
                Update(server, run, Created(run));
                return null;
            };

            // LabyrinthCommandOpenChest.Params {chestId} -> Reply {items, gold}: the chest's loot; it is opened.
            server.Commands["game.labyrinth_command_open_chest"] = (session, data) =>
            {
                LabyrinthRun run = Mine(state, session);
                LabyrinthChest chest = Chest(run, data.GetLong("chestId", -1));
                if (chest.Locked) throw new CommandError(ErrorCodes.BadRequest, "The chest is locked");
                if (chest.Opened) throw new CommandError(ErrorCodes.BadRequest, "The chest is open already");
                chest.Opened = true;
                var reply = Loot(server, session, run, chest.Gold, chest.Loot);
                Update(server, run, new JsonObject { ["type"] = "chest", ["chestId"] = chest.Id, ["opened"] = true });
                return reply;
            };

            // LabyrinthCommandUnlockChest.Params {chestId} -> Reply {}: what unlocks it is taken; it is unlocked.
            server.Commands["game.labyrinth_command_unlock_chest"] = (session, data) =>
            {
                LabyrinthRun run = Mine(state, session);
                LabyrinthChest chest = Chest(run, data.GetLong("chestId", -1));
                if (!chest.Locked) throw new CommandError(ErrorCodes.BadRequest, "The chest is not locked");
                if (chest.ItemsToUnlock.Any(i => InventoryCommands.CountInBag(run.Character, i.Key) < i.Value))
                    throw new CommandError(ErrorCodes.BadRequest, "Nothing to unlock the chest with");
                var changes = new JsonArray();
                foreach (var item in chest.ItemsToUnlock)
                    foreach (var change in InventoryCommands.Take(run.Character, item.Key, item.Value)) changes.Add(change);
                InventoryCommands.SendUpdate(session, run.Character, changes);
                chest.Locked = false;
                Update(server, run, new JsonObject { ["type"] = "chest", ["chestId"] = chest.Id, ["locked"] = false });
                return null;
            };

            // LabyrinthCommandAttack.Params {monsterId} -> Reply {}: the battle against the monster starts.
            server.Commands["game.labyrinth_command_attack"] = (session, data) =>
            {
                LabyrinthRun run = Mine(state, session);
                long monsterId = data.GetLong("monsterId", -1);
                LabyrinthMonster monster = run.Monsters.FirstOrDefault(m => m.Id == monsterId);
                if (monster == null) throw new CommandError(ErrorCodes.BadRequest, "No monster " + monsterId);
                if (monster.Dead) throw new CommandError(ErrorCodes.BadRequest, "The monster is dead");
                monster.Battle = BattleCommands.Start(server, run.Character, monster.Character, "simple");
                return null;
            };

            // LabyrinthCommandOpenGate.Params {} -> Reply {items, gold}: with the gate key, the gate's loot; the run
            // is over (closed).
            server.Commands["game.labyrinth_command_open_gate"] = (session, data) =>
            {
                LabyrinthRun run = Mine(state, session);
                if (!run.HaveGateKey) throw new CommandError(ErrorCodes.BadRequest, "The gate key is needed");
                var reply = Loot(server, session, run, GateGold, new List<KeyValuePair<string, int>>());
                Close(server, run);
                return reply;
            };

            // LabyrinthCommandExit.Params {} -> Reply {}: the run is over (closed).
            server.Commands["game.labyrinth_command_exit"] = (session, data) =>
            {
                Close(server, Mine(state, session));
                return null;
            };

            // The end of a battle against a monster: the commands that can end one are followed by the settling.
            foreach (var name in new[] { "battle.use_slot", "battle.ready_for_turn", "battle.give_up" })
            {
                CommandHandler battleCommand = server.Commands[name];
                server.Commands[name] = (session, data) =>
                {
                    var reply = battleCommand(session, data);
                    SettleBattles(server);
                    return reply;
                };
            }
        }

        /// <summary>The player now holds the gate key: the run's state update.</summary>
        public static void GiveGateKey(StandInServer server, LabyrinthRun run)
        {
            run.HaveGateKey = true;
            Update(server, run, new JsonObject { ["type"] = "state", ["haveGateKey"] = true });
        }

        /// <summary>The character's run, or null.</summary>
        public static LabyrinthRun Find(ServerState state, Character character)
        {
            return state.Labyrinths.FirstOrDefault(r => r.Character == character);
        }

        static LabyrinthRun Mine(ServerState state, Session session)
        {
            LabyrinthRun run = Find(state, InventoryCommands.ActiveCharacter(state, session));
            if (run == null) throw new CommandError(ErrorCodes.BadRequest, "Not in a labyrinth");
            return run;
        }

        static LabyrinthChest Chest(LabyrinthRun run, long chestId)
        {
            LabyrinthChest chest = run.Chests.FirstOrDefault(c => c.Id == chestId);
            if (chest == null) throw new CommandError(ErrorCodes.BadRequest, "No chest " + chestId);
            return chest;
        }

        static LabyrinthRun NewRun(ServerState state, Account account, Character character)
        {
            var run = new LabyrinthRun { Id = state.NewId(), Account = account, Character = character };
            var chest = new LabyrinthChest { Id = state.NewId(), Gold = 15 };
            chest.Loot.Add(new KeyValuePair<string, int>("iron", 2));
            run.Chests.Add(chest);
            var locked = new LabyrinthChest { Id = state.NewId(), Locked = true, Gold = 30 };
            locked.ItemsToUnlock.Add(new KeyValuePair<string, int>(UnlockItem, 1));
            locked.Loot.Add(new KeyValuePair<string, int>("amulet", 1));
            run.Chests.Add(locked);
            run.Monsters.Add(new LabyrinthMonster { Id = state.NewId(), Character = NewMonster(state) });
            return run;
        }

        /// <summary>A monster as the arena shows it: an undead of 10 health, so that one blow of a base weapon kills it.</summary>
        static Character NewMonster(ServerState state)
        {
            var account = state.Accounts.Values.FirstOrDefault(a => a.Login == null && a.DeviceId == MonstersDevice)
                ?? state.AddAccount(deviceId: MonstersDevice);
            var monster = new Character { CharacterId = state.NewId(), ObjectId = state.NewId() };
            monster.Stats["name"] = "Skeleton";
            monster.Stats["level"] = Level.ToString();
            monster.Stats["fraction"] = "undead";
            monster.Stats["sex"] = "male";
            monster.Stats["avatar_url"] = "";
            monster.Stats["health"] = "10";
            account.Characters.Add(monster);
            return monster;
        }

        /// <summary>The whole run (LabyrinthData of type created).</summary>
        static JsonObject Created(LabyrinthRun run)
        {
            var chests = new JsonArray();
            foreach (var chest in run.Chests)
            {
                var unlock = new JsonArray();
                foreach (var item in chest.ItemsToUnlock) unlock.Add(new JsonObject { ["itemId"] = item.Key, ["count"] = item.Value });
                chests.Add(new JsonObject
                {
                    ["id"] = chest.Id, ["templateId"] = "chest", ["locked"] = chest.Locked, ["opened"] = chest.Opened, ["itemsToUnlock"] = unlock,
                });
            }
            var monsters = new JsonArray();
            foreach (var monster in run.Monsters)
                monsters.Add(new JsonObject { ["id"] = monster.Id, ["level"] = Level, ["sex"] = monster.Character.Stats["sex"], ["dead"] = monster.Dead });
            int left = Math.Max(0, Duration - (int)(DateTime.UtcNow - run.Started).TotalSeconds);
            return new JsonObject
            {
                ["type"] = "created", ["id"] = run.Id, ["level"] = Level, ["templateId"] = TemplateId,
                ["characterId"] = run.Character.CharacterId,
                ["timeout"] = new JsonObject { ["current"] = left, ["total"] = Duration },
                ["chests"] = chests, ["monsters"] = monsters,
                ["gateOpened"] = false, ["haveGateKey"] = run.HaveGateKey,
            };
        }

        /// <summary>event.labyrinth_update {id, data} to the run's player.</summary>
        static void Update(StandInServer server, LabyrinthRun run, JsonObject data)
        {
            server.SendEvent(run.Account.Id, "event.labyrinth_update", new JsonObject { ["id"] = run.Id, ["data"] = data });
        }

        static void Close(StandInServer server, LabyrinthRun run)
        {
            server.State.Labyrinths.Remove(run);
            Update(server, run, new JsonObject { ["type"] = "closed" });
        }

        /// <summary>Gives gold and things: the reply {items, gold} and the events of the change.</summary>
        static JsonObject Loot(StandInServer server, Session session, LabyrinthRun run, int gold, List<KeyValuePair<string, int>> things)
        {
            var items = new JsonArray();
            var changes = new JsonArray();
            foreach (var thing in things)
            {
                items.Add(new JsonObject { ["itemId"] = thing.Key, ["count"] = thing.Value });
                changes.Add(InventoryCommands.Give(server.State, run.Character, thing.Key, thing.Value));
            }
            if (changes.Count > 0) InventoryCommands.SendUpdate(session, run.Character, changes);
            if (gold > 0) InventoryCommands.ChangeGold(session, run.Character, gold);
            return new JsonObject { ["items"] = items, ["gold"] = gold };
        }

        /// <summary>The monsters whose battle is over: one the player won is dead (monster update), and the last
        /// one dead hands over the gate key.</summary>
        static void SettleBattles(StandInServer server)
        {
            foreach (var run in server.State.Labyrinths.ToList())
                foreach (var monster in run.Monsters.Where(m => m.Battle != null && m.Battle.IsOver))
                {
                    bool won = monster.Battle.Winner == monster.Battle.IndexOf(run.Character);
                    monster.Battle = null;
                    if (!won) continue;
                    monster.Dead = true;
                    Update(server, run, new JsonObject { ["type"] = "monster", ["monsterId"] = monster.Id, ["dead"] = true });
                    if (run.Monsters.All(m => m.Dead)) GiveGateKey(server, run);
                }
        }
    }
}
