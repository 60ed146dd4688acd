// The game server's stand-in: the workshop area — craft a thing from its recipe (game.create_item, receipts.json):
// the parts leave the bag and the thing comes in, both in one event.inventory_update. A part marked
// baseFractionItem is the character's fraction's base thing (fractions.json).
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class WorkshopCommands
    {
        /// <summary>The reply's error code when a part of the recipe is missing from the bag.</summary>
        public const int MissingParts = 61;

        public static void Register(StandInServer server)
        {
            var state = server.State;

            // CreateItem.Params {itemId} -> Reply {}.
            server.Commands["game.create_item"] = (session, data) =>
            {
                Character character = InventoryCommands.ActiveCharacter(state, session);
                string itemId = data.RequireString("itemId");
                var recipe = InventoryCommands.Catalogue("receipts.json")["receipts"].AsArray().FirstOrDefault(r => (string)r["item"] == itemId);
                if (recipe == null) throw new CommandError(ErrorCodes.BadRequest, "No recipe for " + itemId);

                var parts = recipe["components"].AsArray().Select(c => new
                {
                    item = (bool?)c["baseFractionItem"] == true ? BaseItem(character) : (string)c["item"],
                    count = (int?)c["count"] ?? 1,
                }).ToList();
                foreach (var part in parts)
                    if (InventoryCommands.CountInBag(character, part.item) < part.count)
                        throw new CommandError(MissingParts, "Missing parts: " + part.item);

                var changes = new JsonArray();
                foreach (var part in parts)
                    foreach (var change in InventoryCommands.Take(character, part.item, part.count)) changes.Add(change);
                changes.Add(InventoryCommands.Give(state, character, itemId, 1));
                InventoryCommands.SendUpdate(session, character, changes);
                return null;
            };
        }

        static string BaseItem(Character character)
        {
            string fraction = character.Stats["fraction"];
            return (string)InventoryCommands.Catalogue("fractions.json")["fractions"].AsArray()
                .First(f => (string)f["fraction"] == fraction)["baseItemId"];
        }
    }
}
