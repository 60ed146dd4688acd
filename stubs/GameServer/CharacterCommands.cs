// The game server's stand-in: the character area — create, read, select and remove a character
// (game.create_character, game.get_character_info, game.select_character, game.remove_character), the
// character's CharInfo and the account's AccountInfoEvent as the client reads them, and the events that
// follow each change (event.account_slot_change, event.char_info, event.select_character, event.account_info).
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class CharacterCommands
    {
        /// <summary>The fractions the client knows (GameEnums.Fraction) and the sexes (GameEnums.Sex).</summary>
        static readonly string[] fractions = { "hunter", "witch", "werewolf", "vampire", "undead" };
        static readonly string[] sexes = { "female", "male" };

        public static void Register(StandInServer server)
        {
            var state = server.State;

            // A session that comes back to its character gets the character's info when its websocket opens,
            // as one that has just chosen it does (SendSelected).
            server.Connected += session =>
            {
                Character active = session.Account.Characters.FirstOrDefault(c => c.CharacterId == session.Account.ActiveCharacterId);
                if (active != null) session.SendEvent("event.char_info", CharInfo(active, true));
            };

            // Create.Params {name, fraction, avatarUrl, sex, slot} -> Reply {characterId}. The new character
            // becomes the active one (the client reads it next through game.get_character_info).
            server.Commands["game.create_character"] = (session, data) =>
            {
                Account account = session.RequireAccount();
                string name = (data.GetString("name") ?? "").Trim();
                if (name.Length == 0)
                    throw new CommandError(ErrorCodes.NameMissing, "Enter the character's name");
                string fraction = data.GetString("fraction");
                if (!fractions.Contains(fraction))
                    throw new CommandError(ErrorCodes.BadRequest, "Unknown fraction: " + fraction);
                string sex = data.GetString("sex");
                if (!sexes.Contains(sex))
                    throw new CommandError(ErrorCodes.BadRequest, "Unknown sex: " + sex);
                long slot = data.GetLong("slot", -1);
                if (slot < 0 || slot >= account.MaxSlots)
                    throw new CommandError(ErrorCodes.BadRequest, "No slot " + slot);
                if (account.Characters.Any(c => c.Slot == slot))
                    throw new CommandError(ErrorCodes.BadRequest, "Slot " + slot + " already holds a character");

                var position = StartPosition();
                var character = new Character
                {
                    CharacterId = state.NewId(),
                    ObjectId = state.NewId(),
                    Slot = (int)slot,
                    Lat = position.Item1,
                    Lon = position.Item2,
                };
                character.Stats["name"] = name;
                character.Stats["level"] = "1";
                character.Stats["exp"] = "0";
                character.Stats["exp_for_next_level"] = "100";
                character.Stats["fraction"] = fraction;
                character.Stats["sex"] = sex;
                character.Stats["avatar_url"] = data.GetString("avatarUrl") ?? "";
                character.Stats["health"] = "100";
                character.Stats["gold"] = "100";
                character.Stats["is_dead"] = "false";
                character.Stats["group_id"] = "-1";
                account.Characters.Add(character);
                account.ActiveCharacterId = character.CharacterId;

                session.SendEvent("event.account_slot_change", new JsonObject
                {
                    ["accountId"] = account.Id, ["action"] = "add", ["characterId"] = character.CharacterId, ["slot"] = character.Slot,
                });
                SendSelected(session, account, character);
                return new JsonObject { ["characterId"] = character.CharacterId };
            };

            // GetCharacter.Params {characterId} -> Reply = CharInfo.
            server.Commands["game.get_character_info"] = (session, data) =>
            {
                Account account = session.RequireAccount();
                Character character = Find(state, data.GetLong("characterId", -1));
                return CharInfo(character, account.Characters.Contains(character));
            };

            // Select.Params {characterId} -> Reply {}: one of the account's characters becomes the active one.
            server.Commands["game.select_character"] = (session, data) =>
            {
                Account account = session.RequireAccount();
                Character character = Own(account, data.GetLong("characterId", -1));
                account.ActiveCharacterId = character.CharacterId;
                SendSelected(session, account, character);
                return null;
            };

            // Delete.Params {characterId} -> Reply {}: the slot is freed; no character is active if it was this one.
            server.Commands["game.remove_character"] = (session, data) =>
            {
                Account account = session.RequireAccount();
                Character character = Own(account, data.GetLong("characterId", -1));
                account.Characters.Remove(character);
                if (account.ActiveCharacterId == character.CharacterId) account.ActiveCharacterId = -1;
                session.SendEvent("event.account_slot_change", new JsonObject
                {
                    ["accountId"] = account.Id, ["action"] = "remove", ["characterId"] = character.CharacterId, ["slot"] = character.Slot,
                });
                session.SendEvent("event.account_info", AccountInfo(account));
                return null;
            };
        }

        /// <summary>After a character becomes active: its CharInfo first (the client keeps it by objectId), then
        /// the selection and the account, which make it the client's current player.</summary>
        static void SendSelected(Session session, Account account, Character character)
        {
            session.SendEvent("event.char_info", CharInfo(character, true));
            session.SendEvent("event.select_character", new JsonObject { ["objectId"] = character.ObjectId, ["characterId"] = character.CharacterId });
            session.SendEvent("event.account_info", AccountInfo(account));
        }

        static Character Find(ServerState state, long characterId)
        {
            Character character = state.Accounts.Values.SelectMany(a => a.Characters).FirstOrDefault(c => c.CharacterId == characterId);
            if (character == null) throw new CommandError(ErrorCodes.BadRequest, "No character " + characterId);
            return character;
        }

        static Character Own(Account account, long characterId)
        {
            Character character = account.Characters.FirstOrDefault(c => c.CharacterId == characterId);
            if (character == null) throw new CommandError(ErrorCodes.BadRequest, "No character " + characterId + " on this account");
            return character;
        }

        /// <summary>CharInfo: ids, position, stats as [{"stat","value"}], the inventory, effects, offers,
        /// achievements and quest book; my is true for the asking account's own characters.</summary>
        public static JsonObject CharInfo(Character character, bool my)
        {
            var stats = new JsonArray();
            foreach (var stat in character.Stats)
                stats.Add(new JsonObject { ["stat"] = stat.Key, ["value"] = stat.Value });
            return new JsonObject
            {
                ["objectId"] = character.ObjectId,
                ["characterId"] = character.CharacterId,
                ["position"] = new JsonObject { ["lat"] = character.Lat, ["lon"] = character.Lon },
                ["stats"] = stats,
                ["timedEffects"] = AdminCommands.TimedEffects(character),
                ["inventory"] = new JsonObject { ["items"] = InventoryCommands.Items(character) },
                ["tradeOffers"] = TradeCommands.Offers(character),
                ["achievements"] = MetaCommands.Achievements(character),
                ["questBook"] = PlaceCommands.QuestBookInfo(character),
                ["placesCaptured"] = 0,
                ["my"] = my,
            };
        }

        /// <summary>SelfInfo.slots: the filled slots, each {index, character: CharInfo}.</summary>
        public static JsonArray Slots(Account account)
        {
            var slots = new JsonArray();
            foreach (var c in account.Characters.OrderBy(c => c.Slot))
                slots.Add(new JsonObject { ["index"] = c.Slot, ["character"] = CharInfo(c, true) });
            return slots;
        }

        /// <summary>The data of event.account_info (ServerTypes.AccountInfoEvent).</summary>
        public static JsonObject AccountInfo(Account account)
        {
            var slots = new JsonArray();
            foreach (var c in account.Characters.OrderBy(c => c.Slot))
                slots.Add(new JsonObject { ["objectId"] = c.ObjectId, ["characterId"] = c.CharacterId, ["slot"] = c.Slot });
            return new JsonObject
            {
                ["accountId"] = account.Id,
                ["activeCharacterId"] = account.ActiveCharacterId,
                ["maxCount"] = account.MaxSlots,
                ["authList"] = AuthCommands.AuthList(account),
                ["tutorialState"] = account.TutorialState,
                ["cooldowns"] = new JsonArray(),
                ["slots"] = slots,
            };
        }

        /// <summary>Where a new character stands: the setting GAME_GPS ("lat,lon"), default 55.75,37.62, as the
        /// client's own location reports it.</summary>
        static Tuple<double, double> StartPosition()
        {
            double lat = 55.75, lon = 37.62;
            string setting = Environment.GetEnvironmentVariable("GAME_GPS");
            if (!string.IsNullOrEmpty(setting))
            {
                var parts = setting.Split(',');
                double a, b;
                if (parts.Length == 2
                    && double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out a)
                    && double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out b))
                {
                    lat = a;
                    lon = b;
                }
            }
            return Tuple.Create(lat, lon);
        }
    }
}
