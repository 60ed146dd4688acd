// The game server's stand-in: the arena's battles — a plain battle of two players (event.battle_info to both
// sides, then turns: battle.use_slot does the damage its slot's item says, as event.battle_event action, damage
// and battle_state; the battle ends when one side's hp reaches 0 or one gives up, battle.give_up, with
// battle_complete). Events wait for battle.ready_for_turn from each side that is connected, as the client
// expects; a side no device is signed in to (the stand-in's rival) is always ready and, on its turn, uses its
// first slot. Also battle.get_info, and the rival: the other player battles are fought against.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace GameServer
{
    /// <summary>One battle. Players are in the order the client indexes them (EventBattleInfo.players).</summary>
    public sealed class Battle
    {
        public long BattleId;
        /// <summary>EventBattleInfo.BattleType: simple (an attack on the map) or arena (an accepted offer).</summary>
        public string BattleType;
        /// <summary>EventBattleInfo.BattleState: waiting, battle, battle_complete.</summary>
        public string State = "waiting";
        public Fighter[] Players;
        /// <summary>Index of the player who moves now (who moves first while waiting).</summary>
        public int ActivePlayer;
        /// <summary>Set after a used slot, until each connected side is ready for the next turn.</summary>
        public bool AwaitingReady;
        public int? Winner;
        /// <summary>What each side gets when the battle ends (BattleResultData: gained, droppedItems, brokenItems,
        /// exp), by player index; null gives the winner 10 exp and nothing else. A test may set it.</summary>
        public JsonObject[] Results;

        public bool IsOver { get { return State == "battle_complete"; } }

        public int IndexOf(Character character) { return Array.FindIndex(Players, p => p.Character == character); }
    }

    public sealed class Fighter
    {
        public Account Account;
        public Character Character;
        public int MaxHp;
        public int Hp;
        public bool Ready;
        public readonly List<BattleSlot> Slots = new List<BattleSlot>();
    }

    /// <summary>A battle slot: 0-2 hold artifacts (magic), 3 and up weapons (physical), as the client plays them.</summary>
    public sealed class BattleSlot
    {
        public int SlotId;
        /// <summary>EventBattleInfo.ItemType: weapon or artifact.</summary>
        public string SlotType;
        public string ItemId;
        public long ItemObjectId;
        /// <summary>The damage its item says (items.json attackStats), 0 for none.</summary>
        public int Damage;
    }

    public static class BattleCommands
    {
        /// <summary>The client's "player is busy" (ArenaAcceptOffer shows it as player_is_buzy).</summary>
        public const int PlayerBusy = 31;
        /// <summary>Seconds each side has to get ready, and for a turn (shown by the client's timer only).</summary>
        public const int WaitSeconds = 30;
        const string RivalDevice = "stand-in rival";

        public static void Register(StandInServer server)
        {
            var state = server.State;

            // BattleReadyForTurn.Params {} -> Reply {}: this side has entered the arena or finished showing the
            // last turn; when every connected side is, the battle begins or the next turn starts.
            server.Commands["battle.ready_for_turn"] = (session, data) =>
            {
                Battle battle;
                int index = Mine(state, session, out battle);
                if (battle == null) return null;
                battle.Players[index].Ready = true;
                if ((battle.State == "waiting" || battle.AwaitingReady) && battle.Players.All(p => p.Ready || !Online(server, p)))
                {
                    battle.State = "battle";
                    battle.AwaitingReady = false;
                    Turn(server, battle);
                }
                return null;
            };

            // UseSlot.Params {slotId} -> Reply {}: on this side's turn, the slot's item strikes the other side.
            server.Commands["battle.use_slot"] = (session, data) =>
            {
                Battle battle;
                int index = Mine(state, session, out battle);
                if (battle == null) throw new CommandError(ErrorCodes.BadRequest, "Not in a battle");
                if (battle.State != "battle" || battle.AwaitingReady || battle.ActivePlayer != index)
                    throw new CommandError(ErrorCodes.BadRequest, "Not your turn");
                int slotId = (int)data.GetLong("slotId", -1);
                BattleSlot slot = battle.Players[index].Slots.FirstOrDefault(s => s.SlotId == slotId && s.Damage > 0);
                if (slot == null) throw new CommandError(ErrorCodes.BadRequest, "No slot " + slotId + " to use");
                Strike(server, battle, slot);
                return null;
            };

            // BattleGiveUp.Params {} -> Reply {}: the other side wins.
            server.Commands["battle.give_up"] = (session, data) =>
            {
                Battle battle;
                int index = Mine(state, session, out battle);
                if (battle == null) throw new CommandError(ErrorCodes.BadRequest, "Not in a battle");
                Send(server, battle, new JsonObject { ["type"] = "give_up", ["playerId"] = index });
                Complete(server, battle, 1 - index);
                return null;
            };

            // GetInfo.Params {} -> Reply {battleId, state, activePlayer, winner}: the side's current or last battle.
            server.Commands["battle.get_info"] = (session, data) =>
            {
                Character character = Active(session.RequireAccount());
                Battle battle = state.Battles.LastOrDefault(b => b.IndexOf(character) >= 0);
                if (battle == null) throw new CommandError(ErrorCodes.BadRequest, "No battle");
                return new JsonObject
                {
                    ["battleId"] = battle.BattleId, ["state"] = battle.State,
                    ["activePlayer"] = battle.ActivePlayer, ["winner"] = battle.Winner ?? -1,
                };
            };
        }

        /// <summary>Starts a battle: players[0] is the attacked side in the arena (the offer's owner), the attacker
        /// in a simple battle, as the client reads them; the attacker moves first. Sends event.battle_info to both
        /// sides. Throws the "player is busy" error when either is in a battle already.</summary>
        public static Battle Start(StandInServer server, Character attacker, Character defender, string battleType)
        {
            var state = server.State;
            if (Current(server, attacker) != null || Current(server, defender) != null)
                throw new CommandError(PlayerBusy, "The player is busy");
            var first = battleType == "arena" ? new[] { defender, attacker } : new[] { attacker, defender };
            var battle = new Battle
            {
                BattleId = state.NewId(),
                BattleType = battleType,
                Players = first.Select(c => NewFighter(state, c)).ToArray(),
                ActivePlayer = battleType == "arena" ? 1 : 0,
            };
            state.Battles.Add(battle);
            var players = new JsonArray();
            foreach (var p in battle.Players) players.Add(PlayerInfo(p));
            var info = new JsonObject
            {
                ["battleType"] = battle.BattleType,
                ["battleId"] = battle.BattleId,
                ["state"] = battle.State,
                ["players"] = players,
                ["activePlayer"] = battle.ActivePlayer,
                ["waitType"] = "wait_battle_begin",
                ["waitDuration"] = new JsonObject { ["current"] = WaitSeconds, ["total"] = WaitSeconds },
                ["log"] = new JsonArray(),
            };
            foreach (var account in battle.Players.Select(p => p.Account).Distinct())
                server.SendEvent(account.Id, "event.battle_info", info);
            return battle;
        }

        /// <summary>The character's running battle, or null. A battle none of whose sides is connected any more
        /// is over for this purpose.</summary>
        public static Battle Current(StandInServer server, Character character)
        {
            return server.State.Battles.FirstOrDefault(b => !b.IsOver && b.IndexOf(character) >= 0 && b.Players.Any(p => Online(server, p)));
        }

        /// <summary>The stand-in's rival: a vampire of an account no device signs in to, made on first use.</summary>
        public static Character Rival(ServerState state)
        {
            var account = state.Accounts.Values.FirstOrDefault(a => a.Login == null && a.DeviceId == RivalDevice);
            if (account == null)
            {
                account = state.AddAccount(deviceId: RivalDevice);
                var character = new Character { CharacterId = state.NewId(), ObjectId = state.NewId() };
                character.Stats["name"] = "Vlad";
                character.Stats["level"] = "1";
                character.Stats["fraction"] = "vampire";
                character.Stats["sex"] = "male";
                character.Stats["avatar_url"] = "";
                character.Stats["health"] = "100";
                character.Stats["gold"] = "100";
                account.Characters.Add(character);
                account.ActiveCharacterId = character.CharacterId;
            }
            return account.Characters[0];
        }

        static Fighter NewFighter(ServerState state, Character character)
        {
            int hp;
            if (!int.TryParse(character.Stats.GetValueOrDefault("health"), out hp)) hp = 100;
            var fighter = new Fighter
            {
                Account = state.Accounts.Values.First(a => a.Characters.Contains(character)),
                Character = character, MaxHp = hp, Hp = hp,
            };
            // The doll's weapons (doll slots 0, 1) go to battle slots 3, 4, its artifacts (2, 3) to 0, 1; without
            // a weapon, the fraction's base item is in slot 3.
            foreach (var item in character.Inventory.Where(i => i.Slot >= 0))
                fighter.Slots.Add(Slot(item.Slot < 2 ? 3 + item.Slot : item.Slot - 2, item.ItemId, item.ObjectId));
            if (!fighter.Slots.Any(s => s.SlotType == "weapon"))
                fighter.Slots.Add(Slot(3, BaseItem(character.Stats.GetValueOrDefault("fraction")), 0));
            fighter.Slots.Sort((a, b) => a.SlotId.CompareTo(b.SlotId));
            return fighter;
        }

        static BattleSlot Slot(int slotId, string itemId, long objectId)
        {
            var thing = Catalogue("items.json")["items"].AsArray().FirstOrDefault(i => (string)i["id"] == itemId);
            int damage = 0;
            var attack = thing?["attackStats"] as JsonArray;
            if (attack != null)
                foreach (var stat in attack)
                {
                    // "base(0) + 12" does 12: the last number of the formula.
                    var numbers = Regex.Matches((string)stat["value"] ?? "", @"\d+");
                    if (((string)stat["stat"]).EndsWith("_damage") && numbers.Count > 0) damage += int.Parse(numbers[numbers.Count - 1].Value);
                }
            return new BattleSlot
            {
                SlotId = slotId, SlotType = slotId >= 3 ? "weapon" : "artifact", ItemId = itemId, ItemObjectId = objectId, Damage = damage,
            };
        }

        static string BaseItem(string fraction)
        {
            var entry = Catalogue("fractions.json")["fractions"].AsArray().FirstOrDefault(f => (string)f["fraction"] == fraction);
            return entry != null ? (string)entry["baseItemId"] : "sword";
        }

        static JsonObject Catalogue(string file)
        {
            return JsonNode.Parse(ResourceFiles.Catalogues[file]).AsObject();
        }

        /// <summary>The session's side in its running battle (battle null when there is none).</summary>
        static int Mine(ServerState state, Session session, out Battle battle)
        {
            Character character = Active(session.RequireAccount());
            battle = state.Battles.FirstOrDefault(b => !b.IsOver && b.IndexOf(character) >= 0);
            return battle == null ? -1 : battle.IndexOf(character);
        }

        static Character Active(Account account)
        {
            return account.Characters.FirstOrDefault(c => c.CharacterId == account.ActiveCharacterId);
        }

        static bool Online(StandInServer server, Fighter fighter)
        {
            return server.Sessions.Any(s => s.Account == fighter.Account && s.IsConnected);
        }

        /// <summary>A turn begins: whose it is, its slots enabled, the timer; a side that is not connected acts at once.</summary>
        static void Turn(StandInServer server, Battle battle)
        {
            var players = new JsonArray();
            for (int i = 0; i < battle.Players.Length; i++)
            {
                var p = battle.Players[i];
                var slots = new JsonArray();
                foreach (var s in p.Slots)
                    slots.Add(new JsonObject { ["slotId"] = s.SlotId, ["enabled"] = i == battle.ActivePlayer && s.Damage > 0 });
                players.Add(new JsonObject
                {
                    ["playerId"] = i, ["objectId"] = p.Character.ObjectId, ["characterId"] = p.Character.CharacterId,
                    ["hp"] = p.Hp, ["maxHp"] = p.MaxHp, ["slots"] = slots,
                });
            }
            Send(server, battle, new JsonObject
            {
                ["type"] = "battle_state", ["state"] = battle.State, ["players"] = players, ["activePlayer"] = battle.ActivePlayer,
                ["waitType"] = "wait_player_turn", ["waitDuration"] = new JsonObject { ["current"] = WaitSeconds, ["total"] = WaitSeconds },
            });
            var active = battle.Players[battle.ActivePlayer];
            var usable = active.Slots.FirstOrDefault(s => s.Damage > 0);
            if (!Online(server, active) && usable != null) Strike(server, battle, usable);
        }

        /// <summary>The active side uses a slot: action, damage, the new hp; then the end, or the wait for both
        /// sides to be ready for the other side's turn.</summary>
        static void Strike(StandInServer server, Battle battle, BattleSlot slot)
        {
            int attacker = battle.ActivePlayer, defender = 1 - attacker;
            bool magic = slot.SlotId <= 2;
            Send(server, battle, new JsonObject
            {
                ["type"] = "action", ["attackerId"] = attacker, ["defenderId"] = defender, ["slotId"] = slot.SlotId,
                ["skillType"] = magic ? "magic_attack" : "phys_attack", ["actionType"] = magic ? "magic_attack" : "phys_attack",
            });
            var target = battle.Players[defender];
            target.Hp = Math.Max(0, target.Hp - slot.Damage);
            Send(server, battle, new JsonObject
            {
                ["type"] = "damage", ["attackerId"] = attacker, ["defenderId"] = defender, ["slotId"] = slot.SlotId,
                ["damage"] = slot.Damage, ["damageType"] = magic ? "magic" : "phys",
            });
            var players = new JsonArray();
            for (int i = 0; i < battle.Players.Length; i++)
                players.Add(new JsonObject
                {
                    ["playerId"] = i, ["characterId"] = battle.Players[i].Character.CharacterId, ["hp"] = battle.Players[i].Hp,
                });
            Send(server, battle, new JsonObject { ["type"] = "battle_state", ["players"] = players, ["waitType"] = "wait_end_of_turn" });
            if (target.Hp == 0)
            {
                Complete(server, battle, attacker);
                return;
            }
            battle.ActivePlayer = defender;
            battle.AwaitingReady = true;
            foreach (var p in battle.Players) p.Ready = false;
        }

        static void Complete(StandInServer server, Battle battle, int winner)
        {
            battle.State = "battle_complete";
            battle.Winner = winner;
            for (int i = 0; i < battle.Players.Length; i++)
            {
                Character character = battle.Players[i].Character;
                if (i == winner) MetaCommands.Count(character, "battle_wins");
                if (battle.BattleType != "arena") continue;
                MetaCommands.Count(character, "arena_battles");
                if (i == winner) MetaCommands.Count(character, "arena_battle_wins");
            }
            var players = new JsonArray();
            for (int i = 0; i < battle.Players.Length; i++)
            {
                var result = battle.Results != null && battle.Results[i] != null ? (JsonObject)battle.Results[i].DeepClone() : new JsonObject();
                foreach (var list in new[] { "gained", "droppedItems", "brokenItems" })
                    if (result[list] == null) result[list] = new JsonArray();
                if (result["exp"] == null) result["exp"] = battle.Results == null && i == winner ? 10 : 0;
                players.Add(new JsonObject
                {
                    ["playerId"] = i, ["characterId"] = battle.Players[i].Character.CharacterId, ["hp"] = battle.Players[i].Hp, ["result"] = result,
                });
            }
            Send(server, battle, new JsonObject
            {
                ["type"] = "battle_complete", ["state"] = battle.State, ["winner"] = winner, ["winnerId"] = winner, ["players"] = players,
            });
        }

        /// <summary>event.battle_event {battleId, action} to both sides.</summary>
        static void Send(StandInServer server, Battle battle, JsonObject action)
        {
            var data = new JsonObject { ["battleId"] = battle.BattleId, ["action"] = action };
            foreach (var account in battle.Players.Select(p => p.Account).Distinct())
                server.SendEvent(account.Id, "event.battle_event", data);
        }

        /// <summary>BattlePlayerData as battle_info carries it: props are the character's stats.</summary>
        static JsonObject PlayerInfo(Fighter fighter)
        {
            var props = new JsonArray();
            foreach (var stat in fighter.Character.Stats)
                props.Add(new JsonObject { ["stat"] = stat.Key, ["value"] = stat.Value });
            var slots = new JsonArray();
            foreach (var s in fighter.Slots)
                slots.Add(new JsonObject
                {
                    ["slotId"] = s.SlotId, ["enabled"] = false, ["slotType"] = s.SlotType,
                    ["item"] = new JsonObject { ["itemObjectId"] = s.ItemObjectId, ["itemId"] = s.ItemId },
                });
            return new JsonObject
            {
                ["objectId"] = fighter.Character.ObjectId,
                ["characterId"] = fighter.Character.CharacterId,
                ["maxHp"] = fighter.MaxHp,
                ["hp"] = fighter.Hp,
                ["readyForTurn"] = false,
                ["props"] = props,
                ["stats"] = new JsonArray(),
                ["slots"] = slots,
                ["effects"] = new JsonArray(),
                ["result"] = new JsonArray(),
            };
        }
    }
}
