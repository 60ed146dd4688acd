// The game server's stand-in: the map's actions — cleaning out a stash (game.clean_out: gold and things, then the
// stash refills for a while), capturing a place or attacking one of its keepers (game.capture_place), founding a
// place (game.create_place: the foundation's things from placeCreation.json) and building it up
// (game.contribute_to_place: the commissioning's things), the character's day tasks (game.quests_activate,
// game.quests_take_award, event.update_quests_book as they advance), the revival a watched ad pays for
// (game.viewed_ads "resurrect"; other placements go on to the shop's handler) and a trigger that kills the active
// character (admin.kill_character, acting as MetaCommands' triggers do). Places and stashes are MapCommands'.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>One day task (ServerTypes.QuestInfo).</summary>
    public sealed class Quest
    {
        public long QuestId;
        /// <summary>ServerTypes.QuestType by name: clean_out_stash, capture_place, ...</summary>
        public string QuestType;
        /// <summary>For clean_out_stash: the kind of stash (StashInfo.StashType), or null for any.</summary>
        public string StashSubType;
        public int Total;
        public int Current;
        public bool AwardTaken;
        public int AwardGold;
        public string AwardItemId;
        public int AwardItemCount;

        public bool Done { get { return Current >= Total; } }
    }

    /// <summary>A character's day tasks (ServerTypes.QuestBookInfo): two of them until the book renews.</summary>
    public sealed class QuestBook
    {
        /// <summary>Seconds from receipt until the book renews, as the client reads renewVia.</summary>
        public const long RenewSeconds = 24 * 3600;

        public bool Activated;
        public readonly List<Quest> Quests = new List<Quest>();
    }

    public static class PlaceCommands
    {
        /// <summary>What a stash gives each time it is cleaned out.</summary>
        const int StashGold = 15;
        static readonly string[] stashThings = { "iron", "wood" };
        /// <summary>Seconds a cleaned-out stash takes to refill.</summary>
        const double StashRefillSeconds = 600;

        /// <summary>The client's code for "go to the keeper selection" (capture) and "already cleaned out" (stash).</summary>
        public const int ChooseKeeper = 31;
        /// <summary>The things asked for are not in the bag (ErorrsFromServer/61).</summary>
        public const int ThingsMissing = 61;

        public static void Register(StandInServer server)
        {
            var state = server.State;
            var map = state.Map;

            // CleanOut.Params {objectId} -> Reply {gold, items: ItemThing[]}; the stash then refills (its
            // refreshVia goes out as event.stash_info), and a day task for such a stash advances.
            server.Commands["game.clean_out"] = (session, data) =>
            {
                Character character = InventoryCommands.ActiveCharacter(state, session);
                long objectId = data.GetLong("objectId", -1);
                MapStash stash = map.Stashes.FirstOrDefault(s => s.ObjectId == objectId);
                if (stash == null) throw new CommandError(ErrorCodes.BadRequest, "No stash " + objectId);
                if (stash.RefreshVia != null) throw new CommandError(ChooseKeeper, "The stash has been cleaned out already");

                var changes = new JsonArray();
                var items = new JsonArray();
                foreach (var itemId in stashThings)
                {
                    changes.Add(InventoryCommands.Give(state, character, itemId, 1));
                    items.Add(new JsonObject { ["itemId"] = itemId, ["count"] = 1 });
                }
                InventoryCommands.SendUpdate(session, character, changes);
                InventoryCommands.ChangeGold(session, character, StashGold);

                stash.RefreshVia = StashRefillSeconds;
                MetaCommands.Count(character, "stashes_clean_out");
                server.SendEvent("event.stash_info", MapCommands.StashInfo(stash));
                Advance(session, character, q => q.QuestType == "clean_out_stash" && (q.StashSubType == null || q.StashSubType == stash.SubType));
                return new JsonObject { ["gold"] = StashGold, ["items"] = items };
            };

            // CapturePlace.Params {objectId, keeperObjectId?} -> Reply {}. With a keeper: a battle against that
            // keeper (BattleCommands). Without: the character joins the keepers (event.place_update to everyone),
            // unless keepers of other fractions hold it: then code 31, choose whom to fight.
            server.Commands["game.capture_place"] = (session, data) =>
            {
                Character character = InventoryCommands.ActiveCharacter(state, session);
                MapPlace place = Place(map, data.GetLong("objectId", -1));
                long keeperObjectId = data.GetLong("keeperObjectId", -1);
                if (keeperObjectId != -1)
                {
                    if (!place.Keepers.Any(k => (long)k["objectId"] == keeperObjectId))
                        throw new CommandError(ErrorCodes.BadRequest, "No keeper " + keeperObjectId + " at " + place.Name);
                    Character keeper = state.Accounts.Values.SelectMany(a => a.Characters).FirstOrDefault(c => c.ObjectId == keeperObjectId);
                    if (keeper == null || keeper == character) throw new CommandError(ErrorCodes.BadRequest, "Keeper " + keeperObjectId + " cannot be attacked");
                    BattleCommands.Start(server, character, keeper, "simple");
                    return null;
                }

                if (place.Keepers.Any(k => (long)k["objectId"] == character.ObjectId))
                    throw new CommandError(ErrorCodes.BadRequest, "You keep " + place.Name + " already");
                string fraction = Stat(character, "fraction");
                if (place.Keepers.Count > 0 && !place.Keepers.Any(k => (string)k["fraction"] == fraction))
                    throw new CommandError(ChooseKeeper, "Keepers hold " + place.Name + ": choose whom to fight");

                var keeperInfo = Keeper(character);
                place.Keepers.Add(keeperInfo);
                MetaCommands.Count(character, "places_captured");
                server.SendEvent("event.place_update", new JsonObject
                {
                    ["objectId"] = place.ObjectId,
                    ["keepers"] = new JsonArray { new JsonObject { ["action"] = "add", ["item"] = keeperInfo.DeepClone() } },
                });
                Advance(session, character, q => q.QuestType == "capture_place");
                return null;
            };

            // CreatePlace.Params {position: {lat, lon}} -> Reply {}: the foundation's things leave the bag and a
            // place under construction (foundation date set, commissioning -1, its materials at 0) stands there,
            // sent to every connection as event.place_info.
            server.Commands["game.create_place"] = (session, data) =>
            {
                Character character = InventoryCommands.ActiveCharacter(state, session);
                var position = data["position"] as JsonObject;
                if (position == null) throw new CommandError(ErrorCodes.BadRequest, "Missing parameter: position");
                var creation = InventoryCommands.Catalogue("placeCreation.json")["placeCreation"];
                var changes = TakeAll(character, creation["foundation"].AsArray()
                    .Select(i => new KeyValuePair<string, int>((string)i["itemId"], (int)i["count"])));
                InventoryCommands.SendUpdate(session, character, changes);

                var place = new MapPlace
                {
                    ObjectId = state.NewId(), Name = Stat(character, "name") + "'s place",
                    Lat = (double)position["lat"], Lon = (double)position["lon"],
                    FoundationDate = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                };
                foreach (var material in creation["commissioning"].AsArray()) place.Materials[(string)material["itemId"]] = 0;
                map.Places.Add(place);
                foreach (var sent in map.Sent.Values) sent.Add(place.ObjectId);
                server.SendEvent("event.place_info", MapCommands.PlaceInfo(place));
                return null;
            };

            // ContributeToPlace.Params {placeObjectId, items: ItemThing[]} -> Reply {}: the things leave the bag
            // and count towards the commissioning; when every material is in, the place is finished. Both go out
            // to every connection as event.place_update.
            server.Commands["game.contribute_to_place"] = (session, data) =>
            {
                Character character = InventoryCommands.ActiveCharacter(state, session);
                MapPlace place = Place(map, data.GetLong("placeObjectId", -1));
                if (place.FoundationDate == -1 || place.CommissioningDate != -1)
                    throw new CommandError(ErrorCodes.BadRequest, place.Name + " is not under construction");
                var items = (data["items"] as JsonArray ?? new JsonArray())
                    .Select(i => new KeyValuePair<string, int>((string)i["itemId"], (int)i["count"])).ToList();
                if (items.Any(i => !place.Materials.ContainsKey(i.Key) || i.Value < 1))
                    throw new CommandError(ErrorCodes.BadRequest, place.Name + " does not take these things");
                InventoryCommands.SendUpdate(session, character, TakeAll(character, items));

                var materials = new JsonArray();
                foreach (var item in items)
                {
                    place.Materials[item.Key] += item.Value;
                    materials.Add(new JsonObject { ["action"] = "update", ["item"] = new JsonObject { ["itemId"] = item.Key, ["count"] = place.Materials[item.Key] } });
                }
                var update = new JsonObject { ["objectId"] = place.ObjectId, ["materials"] = materials };
                var needed = InventoryCommands.Catalogue("placeCreation.json")["placeCreation"]["commissioning"].AsArray();
                if (needed.All(m => place.Materials[(string)m["itemId"]] >= (int)m["count"]))
                {
                    place.CommissioningDate = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    update["commissioningDate"] = place.CommissioningDate;
                }
                server.SendEvent("event.place_update", update);
                return null;
            };

            // QuestsActivate.Params {} -> Reply {}: the day tasks start counting (event.update_quests_book).
            server.Commands["game.quests_activate"] = (session, data) =>
            {
                Character character = InventoryCommands.ActiveCharacter(state, session);
                Book(character).Activated = true;
                session.SendEvent("event.update_quests_book", new JsonObject
                {
                    ["objectId"] = character.ObjectId, ["activated"] = true, ["quests"] = new JsonArray(),
                });
                return null;
            };

            // QuestsTakeAward.Params {questId} -> Reply {gold, items: ItemInfo[]}: a done task's award, once.
            server.Commands["game.quests_take_award"] = (session, data) =>
            {
                Character character = InventoryCommands.ActiveCharacter(state, session);
                long questId = data.GetLong("questId", -1);
                Quest quest = Book(character).Quests.FirstOrDefault(q => q.QuestId == questId);
                if (quest == null || !quest.Done || quest.AwardTaken)
                    throw new CommandError(ErrorCodes.BadRequest, "No award to take for quest " + questId);
                quest.AwardTaken = true;

                var items = new JsonArray();
                if (quest.AwardItemId != null)
                {
                    var change = InventoryCommands.Give(state, character, quest.AwardItemId, quest.AwardItemCount);
                    InventoryCommands.SendUpdate(session, character, new JsonArray { change });
                    items.Add(new JsonObject { ["itemId"] = quest.AwardItemId, ["count"] = quest.AwardItemCount });
                }
                if (quest.AwardGold > 0) InventoryCommands.ChangeGold(session, character, quest.AwardGold);
                SendQuest(session, character, new JsonObject { ["questId"] = quest.QuestId, ["awardTaken"] = true });
                return new JsonObject { ["gold"] = quest.AwardGold, ["items"] = items };
            };

            // ViewedAds.Params {placementId: "resurrect"} -> Reply {items, gold}: the dead character lives again
            // (event.update_stat is_dead, health); any other placement is the shop's.
            CommandHandler shopAds;
            server.Commands.TryGetValue("game.viewed_ads", out shopAds);
            server.Commands["game.viewed_ads"] = (session, data) =>
            {
                if (data.GetString("placementId") != "resurrect")
                {
                    if (shopAds == null) throw new CommandError(ErrorCodes.BadRequest, "Unknown ad placement: " + data.GetString("placementId"));
                    return shopAds(session, data);
                }
                Character character = InventoryCommands.ActiveCharacter(state, session);
                SetStats(server, session.RequireAccount(), character, "false", "100");
                return new JsonObject { ["items"] = new JsonArray(), ["gold"] = 0 };
            };

            // {}: the active character dies (event.update_stat is_dead, health 0), on the caller's account, else
            // data.accountId's, else every connected account's: how a session gets a dead character to revive.
            server.Commands["admin.kill_character"] = (session, data) =>
            {
                foreach (var account in Targets(server, session, data))
                {
                    Character character = account.Characters.FirstOrDefault(c => c.CharacterId == account.ActiveCharacterId);
                    if (character != null) SetStats(server, account, character, "true", "0");
                }
                return null;
            };
        }

        /// <summary>The character's day tasks, made on first use: clean out a forest stash, capture a place.</summary>
        public static QuestBook Book(Character character)
        {
            if (character.Quests == null)
            {
                character.Quests = new QuestBook();
                character.Quests.Quests.Add(new Quest
                {
                    QuestId = 1, QuestType = "clean_out_stash", StashSubType = "stash_forest", Total = 1,
                    AwardGold = 20, AwardItemId = "iron", AwardItemCount = 1,
                });
                character.Quests.Quests.Add(new Quest { QuestId = 2, QuestType = "capture_place", Total = 1, AwardGold = 50 });
            }
            return character.Quests;
        }

        /// <summary>CharInfo.questBook: {activated, renewVia, quests: QuestInfo[]}.</summary>
        public static JsonObject QuestBookInfo(Character character)
        {
            var book = Book(character);
            return new JsonObject
            {
                ["activated"] = book.Activated,
                ["renewVia"] = QuestBook.RenewSeconds,
                ["quests"] = new JsonArray(book.Quests.Select(q => (JsonNode)QuestInfo(q)).ToArray()),
            };
        }

        static JsonObject QuestInfo(Quest quest)
        {
            var info = new JsonObject
            {
                ["questId"] = quest.QuestId, ["questType"] = quest.QuestType, ["questTypeId"] = quest.QuestType,
                ["done"] = quest.Done, ["total"] = quest.Total, ["current"] = quest.Current, ["awardTaken"] = quest.AwardTaken,
            };
            if (quest.StashSubType != null) info["stashSubType"] = quest.StashSubType;
            return info;
        }

        /// <summary>One step on the activated book's open tasks that match.</summary>
        static void Advance(Session session, Character character, Func<Quest, bool> matches)
        {
            var book = Book(character);
            if (!book.Activated) return;
            foreach (var quest in book.Quests.Where(q => !q.Done && matches(q)))
            {
                quest.Current++;
                SendQuest(session, character, new JsonObject { ["questId"] = quest.QuestId, ["current"] = quest.Current, ["done"] = quest.Done });
            }
        }

        /// <summary>event.update_quests_book with one quest's changed fields.</summary>
        static void SendQuest(Session session, Character character, JsonObject changed)
        {
            session.SendEvent("event.update_quests_book", new JsonObject
            {
                ["objectId"] = character.ObjectId,
                ["quests"] = new JsonArray { new JsonObject { ["action"] = "update", ["item"] = changed } },
            });
        }

        /// <summary>PlaceInfo.Keeper of a character.</summary>
        public static JsonObject Keeper(Character character)
        {
            return new JsonObject
            {
                ["objectId"] = character.ObjectId, ["characterId"] = character.CharacterId,
                ["fraction"] = Stat(character, "fraction"), ["sex"] = Stat(character, "sex"), ["name"] = Stat(character, "name"),
                ["avatarUrl"] = Stat(character, "avatar_url"),
                ["level"] = int.Parse(Stat(character, "level") ?? "1", CultureInfo.InvariantCulture),
                ["captureTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ["groupId"] = -1,
            };
        }

        /// <summary>Takes every (thing, count) out of the bag, or none when one is short (code 61).</summary>
        static JsonArray TakeAll(Character character, IEnumerable<KeyValuePair<string, int>> things)
        {
            var list = things.ToList();
            foreach (var thing in list)
                if (InventoryCommands.CountInBag(character, thing.Key) < thing.Value)
                    throw new CommandError(ThingsMissing, "Not enough " + thing.Key);
            var changes = new JsonArray();
            foreach (var thing in list)
                foreach (var change in InventoryCommands.Take(character, thing.Key, thing.Value)) changes.Add(change);
            return changes;
        }

        static void SetStats(StandInServer server, Account account, Character character, string isDead, string health)
        {
            character.Stats["is_dead"] = isDead;
            character.Stats["health"] = health;
            server.SendEvent(account.Id, "event.update_stat", new JsonObject
            {
                ["objectId"] = character.ObjectId,
                ["stats"] = new JsonArray
                {
                    new JsonObject { ["stat"] = "is_dead", ["value"] = isDead },
                    new JsonObject { ["stat"] = "health", ["value"] = health },
                },
            });
        }

        static MapPlace Place(MapWorld map, long objectId)
        {
            MapPlace place = map.Places.FirstOrDefault(p => p.ObjectId == objectId);
            if (place == null) throw new CommandError(ErrorCodes.BadRequest, "No place " + objectId);
            return place;
        }

        static string Stat(Character character, string stat)
        {
            string value;
            return character.Stats.TryGetValue(stat, out value) ? value : null;
        }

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
