// The game server's stand-in: the admin console's commands (ConnectToGame): gold, experience, things and timed
// effects of any character, and a system message. Each changes the character and sends the owner's connections
// the event the client reads (event.update_stat, event.inventory_update, event.update_timed_effect), or
// event.chat_message to everyone. Registered by AuthCommands.
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>A timed effect on a character (ServerTypes.TimedEffectInfo: effectId, statValue, duration, total).</summary>
    public sealed class TimedEffect
    {
        public long EffectId;
        public string Stat;
        public string Value;
        /// <summary>Seconds it lasts in all.</summary>
        public double Total;
        public DateTime Started = DateTime.UtcNow;
    }

    public static class AdminCommands
    {
        public static void Register(StandInServer server)
        {
            var state = server.State;

            // AddGold.Params {characterId, value}.
            server.Commands["admin.add_gold"] = (session, data) =>
            {
                session.RequireAccount();
                AddToStat(server, data.GetLong("characterId", -1), "gold", data.GetLong("value"));
                return null;
            };

            // AddExp.Params {characterId, value}.
            server.Commands["admin.add_exp"] = (session, data) =>
            {
                session.RequireAccount();
                AddToStat(server, data.GetLong("characterId", -1), "exp", data.GetLong("value"));
                return null;
            };

            // AddItem.Params {target: {characterId}, itemId, count}.
            server.Commands["admin.add_item"] = (session, data) =>
            {
                session.RequireAccount();
                Account owner;
                Character character = Find(state, Target(data), out owner);
                int count = (int)data.GetLong("count", 1);
                if (count <= 0) throw new CommandError(ErrorCodes.BadRequest, "The count must be above 0");
                var change = InventoryCommands.Give(state, character, data.RequireString("itemId"), count);
                SendInventory(server, owner, character, new JsonArray { change });
                return null;
            };

            // ClearCharInventory.Params {characterId}: every thing is taken away.
            server.Commands["admin.clear_char_inventory"] = (session, data) =>
            {
                session.RequireAccount();
                Account owner;
                Character character = Find(state, data.GetLong("characterId", -1), out owner);
                var changes = new JsonArray();
                foreach (var item in character.Inventory)
                    changes.Add(new JsonObject { ["action"] = "remove", ["item"] = new JsonObject { ["itemId"] = item.ItemId, ["objectId"] = item.ObjectId, ["count"] = item.Count, ["slot"] = item.Slot } });
                character.Inventory.Clear();
                SendInventory(server, owner, character, changes);
                return null;
            };

            // AddTimeEffect.Params {target: {characterId}, statValue: {stat, value}, duration (seconds)}.
            server.Commands["admin.add_timed_effect"] = (session, data) =>
            {
                session.RequireAccount();
                Account owner;
                Character character = Find(state, Target(data), out owner);
                var statValue = data["statValue"] as JsonObject ?? new JsonObject();
                var effect = new TimedEffect
                {
                    EffectId = state.NewId(), Stat = statValue.RequireString("stat"), Value = statValue.GetString("value") ?? "",
                    Total = data.GetLong("duration"),
                };
                character.TimedEffects.Add(effect);
                SendEffect(server, owner, character, "add", effect);
                return null;
            };

            // RemoveEffect.Params {target: {characterId}, stat}: every effect on that stat ends.
            server.Commands["admin.remove_timed_effect_by_stat"] = (session, data) =>
            {
                session.RequireAccount();
                Account owner;
                Character character = Find(state, Target(data), out owner);
                string stat = data.RequireString("stat");
                foreach (var effect in character.TimedEffects.Where(e => e.Stat == stat).ToList())
                {
                    character.TimedEffects.Remove(effect);
                    SendEffect(server, owner, character, "remove", effect);
                }
                return null;
            };

            // SendSystemMessage.Params {payload}: a message in the System channel, to everyone.
            server.Commands["admin.send_system_message"] = (session, data) =>
            {
                session.RequireAccount();
                var message = new ChatMessage
                {
                    Channel = "System", Timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), Payload = data.RequireString("payload"),
                };
                Social.Of(state).Messages.Add(message);
                server.SendEvent("event.chat_message", new JsonObject
                {
                    ["sender"] = new JsonObject { ["type"] = "system", ["characterId"] = 0, ["name"] = "System", ["avatarUrl"] = "" },
                    ["channel"] = message.Channel, ["timestamp"] = message.Timestamp, ["payload"] = message.Payload,
                });
                return null;
            };
        }

        /// <summary>CharInfo.timedEffects, each with the seconds it has left.</summary>
        public static JsonArray TimedEffects(Character character)
        {
            var list = new JsonArray();
            foreach (var effect in character.TimedEffects) list.Add(Json(effect));
            return list;
        }

        static JsonObject Json(TimedEffect effect)
        {
            double left = Math.Max(0, effect.Total - (DateTime.UtcNow - effect.Started).TotalSeconds);
            return new JsonObject
            {
                ["effectId"] = effect.EffectId,
                ["statValue"] = new JsonObject { ["stat"] = effect.Stat, ["value"] = effect.Value },
                ["duration"] = left,
                ["total"] = effect.Total,
            };
        }

        static long Target(JsonObject data)
        {
            var target = data["target"] as JsonObject;
            return target == null ? -1 : target.GetLong("characterId", -1);
        }

        static Character Find(ServerState state, long characterId, out Account owner)
        {
            foreach (var account in state.Accounts.Values)
            {
                var character = account.Characters.FirstOrDefault(c => c.CharacterId == characterId);
                if (character != null)
                {
                    owner = account;
                    return character;
                }
            }
            throw new CommandError(ErrorCodes.BadRequest, "No character " + characterId);
        }

        /// <summary>Adds to a number stat and sends its new value as event.update_stat.</summary>
        static void AddToStat(StandInServer server, long characterId, string stat, long value)
        {
            Account owner;
            Character character = Find(server.State, characterId, out owner);
            string old;
            long current = character.Stats.TryGetValue(stat, out old) ? long.Parse(old, CultureInfo.InvariantCulture) : 0;
            character.Stats[stat] = (current + value).ToString(CultureInfo.InvariantCulture);
            server.SendEvent(owner.Id, "event.update_stat", new JsonObject
            {
                ["objectId"] = character.ObjectId,
                ["stats"] = new JsonArray { new JsonObject { ["stat"] = stat, ["value"] = character.Stats[stat] } },
            });
        }

        static void SendInventory(StandInServer server, Account owner, Character character, JsonArray changes)
        {
            server.SendEvent(owner.Id, "event.inventory_update", new JsonObject { ["objectId"] = character.ObjectId, ["changes"] = changes });
        }

        static void SendEffect(StandInServer server, Account owner, Character character, string action, TimedEffect effect)
        {
            server.SendEvent(owner.Id, "event.update_timed_effect", new JsonObject
            {
                ["objectId"] = character.ObjectId, ["effect"] = Json(effect), ["action"] = action,
            });
        }
    }
}
