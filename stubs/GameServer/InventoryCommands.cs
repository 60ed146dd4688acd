// The game server's stand-in: the inventory area — equip and unequip a thing (game.equip, game.un_equip), the
// character's things as CharInfo.inventory.items, and what the shop and the workshop use to give and take things
// and gold: each change goes to the client as event.inventory_update, and gold as event.update_stat.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class InventoryCommands
    {
        public static void Register(StandInServer server)
        {
            // Equip.Params {objectId, slot} -> Reply {}: the thing goes into the doll slot (one off a stack of several);
            // what was there goes back to the bag. The client sees it only through the event.
            server.Commands["game.equip"] = (session, data) =>
            {
                Character character = ActiveCharacter(server.State, session);
                InventoryItem item = Own(character, data.GetLong("objectId", -1));
                long slot = data.GetLong("slot", -1);
                var slots = Catalogue("character.json")["character"]["paperDoll"]["slots"].AsArray();
                if (slot < 0 || slot >= slots.Count)
                    throw new CommandError(ErrorCodes.BadRequest, "No paper doll slot " + slot);

                var changes = new JsonArray();
                foreach (var held in character.Inventory.Where(i => i.Slot == slot && i != item))
                {
                    held.Slot = -1;
                    changes.Add(Change("update", held));
                }
                if (item.Count > 1)
                {
                    item.Count--;
                    changes.Add(Change("update", item));
                    item = new InventoryItem
                    {
                        ObjectId = server.State.NewId(), ItemId = item.ItemId, Count = 1, Slot = (int)slot, Duration = item.Duration,
                        UseCount = item.UseCount,
                    };
                    character.Inventory.Add(item);
                    changes.Add(Change("add", item));
                }
                else
                {
                    item.Slot = (int)slot;
                    changes.Add(Change("update", item));
                }
                SendUpdate(session, character, changes);
                return null;
            };

            // UnEquip.Params {objectId} -> Reply {}: the thing goes back to the bag.
            server.Commands["game.un_equip"] = (session, data) =>
            {
                Character character = ActiveCharacter(server.State, session);
                InventoryItem item = Own(character, data.GetLong("objectId", -1));
                if (item.Slot < 0)
                    throw new CommandError(ErrorCodes.BadRequest, "Thing " + item.ObjectId + " is not equipped");
                item.Slot = -1;
                SendUpdate(session, character, new JsonArray { Change("update", item) });
                return null;
            };
        }

        /// <summary>The session's account's active character, or the "bad request" error when none is chosen.</summary>
        public static Character ActiveCharacter(ServerState state, Session session)
        {
            Account account = session.RequireAccount();
            Character character = account.Characters.FirstOrDefault(c => c.CharacterId == account.ActiveCharacterId);
            if (character == null) throw new CommandError(ErrorCodes.BadRequest, "No character is chosen");
            return character;
        }

        static InventoryItem Own(Character character, long objectId)
        {
            InventoryItem item = character.Inventory.FirstOrDefault(i => i.ObjectId == objectId);
            if (item == null) throw new CommandError(ErrorCodes.BadRequest, "No thing " + objectId + " in the inventory");
            return item;
        }

        /// <summary>CharInfo.inventory.items: each stack as the client's InventoryItem.</summary>
        public static JsonArray Items(Character character)
        {
            var items = new JsonArray();
            foreach (var item in character.Inventory) items.Add(Item(item));
            return items;
        }

        static JsonObject Item(InventoryItem item)
        {
            var json = new JsonObject
            {
                ["itemId"] = item.ItemId, ["objectId"] = item.ObjectId, ["count"] = item.Count, ["slot"] = item.Slot,
                ["useCount"] = item.UseCount,
            };
            if (item.Duration != null) json["duration"] = item.Duration.Value;
            return json;
        }

        static JsonObject Change(string action, InventoryItem item)
        {
            return new JsonObject { ["action"] = action, ["item"] = Item(item) };
        }

        /// <summary>Sends the changes as event.inventory_update {objectId, changes} to the account's connections.</summary>
        public static void SendUpdate(Session session, Character character, JsonArray changes)
        {
            session.SendEvent("event.inventory_update", new JsonObject { ["objectId"] = character.ObjectId, ["changes"] = changes });
        }

        /// <summary>Puts count of a thing into the bag: onto its stack when there is one (things with a duration
        /// each get their own), else as a new stack. Gives the change for event.inventory_update.</summary>
        public static JsonObject Give(ServerState state, Character character, string itemId, int count)
        {
            JsonObject thing = Thing(itemId);
            TimeSpan? duration = Duration((string)thing["duration"]);
            InventoryItem stack = duration == null
                ? character.Inventory.FirstOrDefault(i => i.ItemId == itemId && i.Slot == -1 && i.Duration == null)
                : null;
            if (stack != null)
            {
                stack.Count += count;
                return Change("update", stack);
            }
            int useCount = thing["useCount"] == null ? 0 : (int)thing["useCount"];
            stack = new InventoryItem
            {
                ObjectId = state.NewId(),
                ItemId = itemId,
                Count = count,
                Duration = duration == null ? (long?)null : (long)duration.Value.TotalSeconds,
                UseCount = useCount > 0 ? useCount : -1,
            };
            character.Inventory.Add(stack);
            return Change("add", stack);
        }

        /// <summary>How many of a thing the character holds in the bag.</summary>
        public static int CountInBag(Character character, string itemId)
        {
            return character.Inventory.Where(i => i.ItemId == itemId && i.Slot == -1).Sum(i => i.Count);
        }

        /// <summary>Takes count of a thing out of the bag (the caller checked there are enough); gives the changes.</summary>
        public static IEnumerable<JsonObject> Take(Character character, string itemId, int count)
        {
            var changes = new List<JsonObject>();
            foreach (var stack in character.Inventory.Where(i => i.ItemId == itemId && i.Slot == -1).ToList())
            {
                if (count == 0) break;
                int taken = Math.Min(count, stack.Count);
                stack.Count -= taken;
                count -= taken;
                if (stack.Count == 0)
                {
                    character.Inventory.Remove(stack);
                    changes.Add(Change("remove", stack));
                }
                else changes.Add(Change("update", stack));
            }
            return changes;
        }

        public static int Gold(Character character)
        {
            string gold;
            return character.Stats.TryGetValue("gold", out gold) ? int.Parse(gold, CultureInfo.InvariantCulture) : 0;
        }

        /// <summary>Adds (or, negative, takes) gold and sends the new value as event.update_stat.</summary>
        public static void ChangeGold(Session session, Character character, int delta)
        {
            string gold = (Gold(character) + delta).ToString(CultureInfo.InvariantCulture);
            character.Stats["gold"] = gold;
            session.SendEvent("event.update_stat", new JsonObject
            {
                ["objectId"] = character.ObjectId,
                ["stats"] = new JsonArray { new JsonObject { ["stat"] = "gold", ["value"] = gold } },
            });
        }

        /// <summary>The root object of a catalogue file (Resources/&lt;file&gt;).</summary>
        public static JsonObject Catalogue(string file)
        {
            return JsonNode.Parse(ResourceFiles.Catalogues[file]).AsObject();
        }

        /// <summary>An entry of items.json by id, or the "bad request" error for an unknown thing.</summary>
        public static JsonObject Thing(string itemId)
        {
            var thing = Catalogue("items.json")["items"].AsArray().FirstOrDefault(i => (string)i["id"] == itemId);
            if (thing == null) throw new CommandError(ErrorCodes.BadRequest, "Unknown thing: " + itemId);
            return thing.AsObject();
        }

        /// <summary>A catalogue duration ("90s", "5m", "2h"), or null.</summary>
        static TimeSpan? Duration(string text)
        {
            if (string.IsNullOrEmpty(text)) return null;
            double n = double.Parse(text.Substring(0, text.Length - 1), CultureInfo.InvariantCulture);
            switch (text[text.Length - 1])
            {
                case 'h': return TimeSpan.FromHours(n);
                case 'm': return TimeSpan.FromMinutes(n);
                default: return TimeSpan.FromSeconds(n);
            }
        }
    }
}
