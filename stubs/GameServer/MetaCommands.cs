// The game server's stand-in: the meta area — the leaderboard (game.get_leaderboard), a battle's result
// (game.get_battle_result), the character's achievements as CharInfo lists them, and the triggers a test or a
// session sends to make the server raise this area's events (admin.unlock_achievement, admin.level_up,
// admin.daily_award, admin.block_account, admin.connected_from_another_device, admin.battle_while_away).
// A trigger acts on the caller's account (its token), else on data.accountId, else on every account with an
// open websocket, so that `curl -d '{}' http://127.0.0.1:5080/api/v1/admin.level_up` reaches the Player.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>A character's progress in one achievement (ServerTypes.AchievementInfo: value, level 0..3).</summary>
    public sealed class AchievementProgress
    {
        public int Value;
        public int Level;
    }

    public static class MetaCommands
    {
        /// <summary>The leaderboard's orders (LeaderboardController.SortType names); each is a stat of the
        /// character (counted where a battle ends, a place is captured and a stash cleaned out), and the row
        /// field it fills.</summary>
        static readonly Dictionary<string, string> orders = new Dictionary<string, string>(StringComparer.Ordinal)
        {
            ["level"] = null,
            ["battle_wins"] = "wins",
            ["places_captured"] = "capturePlaces",
            ["stashes_clean_out"] = "stashes",
            ["arena_battles"] = "arenaBattles",
            ["arena_battle_wins"] = "arenaBattleWins",
        };

        /// <summary>The achievements catalogue (Resources/achievements.json): id to the targets of levels 1..3.</summary>
        static readonly Lazy<Dictionary<string, int[]>> catalogue = new Lazy<Dictionary<string, int[]>>(() =>
        {
            var root = JsonNode.Parse(ResourceFiles.Catalogues["achievements.json"]);
            var result = new Dictionary<string, int[]>(StringComparer.Ordinal);
            foreach (var a in root["achievements"].AsArray())
            {
                var levels = a["levels"];
                result[(string)a["id"]] = new[] { 1, 2, 3 }.Select(i => (int)levels["level" + i]["value"]).ToArray();
            }
            return result;
        });

        public static void Register(StandInServer server)
        {
            var state = server.State;

            // GetLeaderboard.Params {order} -> Reply {rows: PositionInfo[], self: PositionInfo}: every character
            // on the server, highest first by the order's stat (ties by id), and the caller's active character.
            server.Commands["game.get_leaderboard"] = (session, data) =>
            {
                Account account = session.RequireAccount();
                string order = data.GetString("order") ?? "";
                if (!orders.ContainsKey(order)) throw new CommandError(ErrorCodes.BadRequest, "Unknown order: " + order);
                var ranked = state.Accounts.Values.SelectMany(a => a.Characters)
                    .OrderByDescending(c => Stat(c, order)).ThenBy(c => c.CharacterId).ToList();
                var rows = new JsonArray();
                for (int i = 0; i < ranked.Count; i++) rows.Add(Position(ranked[i], i + 1));
                Character own = Active(account);
                return new JsonObject { ["rows"] = rows, ["self"] = Position(own, ranked.IndexOf(own) + 1) };
            };

            // GetBattleResult.Params {battleId} -> Reply = BattleSnap, from the battles the server holds.
            server.Commands["game.get_battle_result"] = (session, data) =>
            {
                session.RequireAccount();
                long battleId = data.GetLong("battleId", -1);
                JsonObject battle;
                if (!state.BattleResults.TryGetValue(battleId, out battle))
                    throw new CommandError(ErrorCodes.BadRequest, "No battle " + battleId);
                return battle.DeepClone();
            };

            // {achievementId, gold?, exp?, items?: [{itemId, count}]}: the active character reaches the next level
            // of the achievement (value = that level's target): event.achievement_update, then
            // event.achievement_unlocked with the award (by default 100 gold, 50 exp, 2 iron).
            server.Commands["admin.unlock_achievement"] = (session, data) =>
            {
                string id = data.RequireString("achievementId");
                int[] targets;
                if (!catalogue.Value.TryGetValue(id, out targets)) throw new CommandError(ErrorCodes.BadRequest, "No achievement " + id);
                foreach (var account in Targets(server, session, data))
                {
                    Character character = Active(account);
                    AchievementProgress progress;
                    if (!character.Achievements.TryGetValue(id, out progress)) character.Achievements[id] = progress = new AchievementProgress();
                    progress.Level = Math.Min(progress.Level + 1, targets.Length);
                    progress.Value = Math.Max(progress.Value, targets[progress.Level - 1]);
                    server.SendEvent(account.Id, "event.achievement_update", new JsonObject
                    {
                        ["objectId"] = character.ObjectId, ["achievementId"] = id, ["value"] = progress.Value, ["level"] = progress.Level,
                    });
                    server.SendEvent(account.Id, "event.achievement_unlocked", new JsonObject
                    {
                        ["objectId"] = character.ObjectId, ["achievementId"] = id, ["level"] = progress.Level,
                        ["award"] = new JsonObject
                        {
                            ["items"] = Items(data, "iron", 2), ["gold"] = data.GetLong("gold", 100), ["exp"] = data.GetLong("exp", 50),
                        },
                    });
                }
                return null;
            };

            // {}: the active character's level goes up by one: event.update_stat {objectId, stats: [level]}.
            server.Commands["admin.level_up"] = (session, data) =>
            {
                foreach (var account in Targets(server, session, data))
                {
                    Character character = Active(account);
                    character.Stats["level"] = (Stat(character, "level") + 1).ToString();
                    server.SendEvent(account.Id, "event.update_stat", new JsonObject
                    {
                        ["objectId"] = character.ObjectId,
                        ["stats"] = new JsonArray { new JsonObject { ["stat"] = "level", ["value"] = character.Stats["level"] } },
                    });
                }
                return null;
            };

            // {gold?, items?}: event.daily_award_gained {gold, items} (by default 50 gold and 1 wood).
            server.Commands["admin.daily_award"] = (session, data) =>
            {
                foreach (var account in Targets(server, session, data))
                    server.SendEvent(account.Id, "event.daily_award_gained", new JsonObject
                    {
                        ["gold"] = data.GetLong("gold", 50), ["items"] = Items(data, "wood", 1), ["empty"] = false,
                    });
                return null;
            };

            // {}: event.account_blocked.
            server.Commands["admin.block_account"] = (session, data) =>
            {
                foreach (var account in Targets(server, session, data)) server.SendEvent(account.Id, "event.account_blocked", null);
                return null;
            };

            // {}: what the account's connections get when it signs in on another device: event.disconnect
            // {cause: "connected_from_another_device"}.
            server.Commands["admin.connected_from_another_device"] = (session, data) =>
            {
                foreach (var account in Targets(server, session, data))
                    server.SendEvent(account.Id, "event.disconnect", new JsonObject { ["cause"] = "connected_from_another_device" });
                return null;
            };

            // {won?: true}: another character attacked the active one while the player was away; the server
            // keeps the finished battle (a BattleSnap: the attacker first, result per fighter) -> {battleId},
            // the id a push message carries.
            server.Commands["admin.battle_while_away"] = (session, data) =>
            {
                bool won = !(data["won"] is JsonValue v && v.TryGetValue(out bool b) && !b);
                long battleId = 0;
                foreach (var account in Targets(server, session, data))
                {
                    Character character = Active(account);
                    long attackerId = state.NewId();
                    battleId = state.NewId();
                    // BattleResultSnap {loss, gain}: the winner gains a thing and exp, the loser loses a thing.
                    var winner = new JsonObject { ["loss"] = Loot(new JsonArray(), 0), ["gain"] = Loot(Items(data, "iron", 1), 30) };
                    var loser = new JsonObject { ["loss"] = Loot(Items(data, "wood", 1), 0), ["gain"] = Loot(new JsonArray(), 0) };
                    state.BattleResults[battleId] = new JsonObject
                    {
                        ["battleId"] = battleId,
                        ["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                        ["fighters"] = new JsonArray
                        {
                            new JsonObject { ["characterId"] = attackerId, ["equip"] = new JsonArray(), ["stats"] = new JsonArray() },
                            new JsonObject { ["characterId"] = character.CharacterId, ["equip"] = new JsonArray(), ["stats"] = new JsonArray() },
                        },
                        ["attackerId"] = attackerId,
                        ["defenderId"] = character.CharacterId,
                        ["log"] = new JsonArray(),
                        ["winnerId"] = won ? character.CharacterId : attackerId,
                        ["result"] = new JsonArray
                        {
                            won ? loser : winner,
                            won ? winner : loser,
                        },
                    };
                }
                return new JsonObject { ["battleId"] = battleId };
            };
        }

        /// <summary>CharInfo.achievements: every achievement of the catalogue with the character's progress.</summary>
        public static JsonArray Achievements(Character character)
        {
            var list = new JsonArray();
            foreach (string id in catalogue.Value.Keys)
            {
                AchievementProgress progress;
                character.Achievements.TryGetValue(id, out progress);
                list.Add(new JsonObject { ["id"] = id, ["value"] = progress?.Value ?? 0, ["level"] = progress?.Level ?? 0 });
            }
            return list;
        }

        /// <summary>One leaderboard row (PositionInfo): the place, the character and its counts.</summary>
        static JsonObject Position(Character c, int pos)
        {
            var row = new JsonObject
            {
                ["pos"] = pos,
                ["character"] = new JsonObject
                {
                    ["objectId"] = c.ObjectId, ["characterId"] = c.CharacterId, ["fraction"] = Text(c, "fraction"),
                    ["name"] = Text(c, "name"), ["avatarUrl"] = Text(c, "avatar_url"), ["level"] = Stat(c, "level"),
                },
            };
            foreach (var order in orders.Where(o => o.Value != null)) row[order.Value] = Stat(c, order.Key);
            return row;
        }

        static string Text(Character c, string stat)
        {
            string value;
            return c.Stats.TryGetValue(stat, out value) ? value : "";
        }

        /// <summary>Adds one to a count the leaderboard orders by (battle_wins, places_captured, ...).</summary>
        public static void Count(Character c, string stat)
        {
            c.Stats[stat] = (Stat(c, stat) + 1).ToString();
        }

        /// <summary>A numeric stat of the character, 0 when it has none.</summary>
        static long Stat(Character c, string stat)
        {
            long n;
            return long.TryParse(Text(c, stat), out n) ? n : 0;
        }

        static Character Active(Account account)
        {
            Character character = account.Characters.FirstOrDefault(c => c.CharacterId == account.ActiveCharacterId);
            if (character == null) throw new CommandError(ErrorCodes.BadRequest, "No character selected on account " + account.Id);
            return character;
        }

        /// <summary>A LootSnap {items, gold, exp}.</summary>
        static JsonObject Loot(JsonArray items, int exp)
        {
            return new JsonObject { ["items"] = items, ["gold"] = 0, ["exp"] = exp };
        }

        /// <summary>data.items as given, or one stack of the default thing.</summary>
        static JsonArray Items(JsonObject data, string itemId, int count)
        {
            var items = data["items"] as JsonArray;
            return items != null ? (JsonArray)items.DeepClone() : new JsonArray { new JsonObject { ["itemId"] = itemId, ["count"] = count } };
        }

        /// <summary>The accounts a trigger acts on: the caller's, the one named by accountId, or every connected one.</summary>
        static List<Account> Targets(StandInServer server, Session session, JsonObject data)
        {
            if (session.Account != null) return new List<Account> { session.Account };
            long accountId = data.GetLong("accountId", -1);
            if (accountId != -1)
            {
                Account account;
                if (!server.State.Accounts.TryGetValue(accountId, out account)) throw new CommandError(ErrorCodes.BadRequest, "No account " + accountId);
                return new List<Account> { account };
            }
            return server.Sessions.Select(s => s.Account).Where(a => a != null).Distinct().ToList();
        }
    }
}
