// The game server's stand-in: the shop area — things for gold (game.shop_buy_item), sets for gold
// (game.shop_buy_set, their contents in shopsets.json "items") and the reward for a watched ad (game.viewed_ads,
// adsPlacements.json). Gold goes out as event.update_stat, the things got as event.inventory_update. Gold packs for
// money (game.shop_buy_product) are not served: the billing stand-in declines every payment, so no receipt comes.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class ShopCommands
    {
        /// <summary>The reply's error code when the character's gold does not cover the price.</summary>
        public const int NotEnoughGold = 60;

        public static void Register(StandInServer server)
        {
            var state = server.State;

            // ShopBuyItem.Params {itemId, count} -> Reply {}.
            server.Commands["game.shop_buy_item"] = (session, data) =>
            {
                Character character = InventoryCommands.ActiveCharacter(state, session);
                string itemId = data.RequireString("itemId");
                JsonObject thing = InventoryCommands.Thing(itemId);
                if (thing["cost"] == null || (bool?)thing["dontBuy"] == true)
                    throw new CommandError(ErrorCodes.BadRequest, "The shop does not sell " + itemId);
                int count = (int)data.GetLong("count");
                if (count < 1) throw new CommandError(ErrorCodes.BadRequest, "Buy at least one");
                Pay(session, character, (int)thing["cost"] * count);
                InventoryCommands.SendUpdate(session, character, new JsonArray { InventoryCommands.Give(state, character, itemId, count) });
                return null;
            };

            // ShopBuySet.Params {setId} -> Reply {}.
            server.Commands["game.shop_buy_set"] = (session, data) =>
            {
                Character character = InventoryCommands.ActiveCharacter(state, session);
                string setId = data.RequireString("setId");
                var set = InventoryCommands.Catalogue("shopsets.json")["shopSets"].AsArray().FirstOrDefault(s => (string)s["id"] == setId);
                if (set == null) throw new CommandError(ErrorCodes.BadRequest, "Unknown set: " + setId);
                Pay(session, character, (int)set["cost"]);
                var changes = new JsonArray();
                foreach (var item in set["items"].AsArray())
                    changes.Add(InventoryCommands.Give(state, character, (string)item["itemId"], (int)item["count"]));
                InventoryCommands.SendUpdate(session, character, changes);
                return null;
            };

            // ViewedAds.Params {placementId} -> Reply {items, gold}: the placement's reward.
            server.Commands["game.viewed_ads"] = (session, data) =>
            {
                Character character = InventoryCommands.ActiveCharacter(state, session);
                string placementId = data.RequireString("placementId");
                var placement = InventoryCommands.Catalogue("adsPlacements.json")["adsPlacements"].AsArray()
                    .FirstOrDefault(p => (string)p["placementId"] == placementId);
                if (placement == null) throw new CommandError(ErrorCodes.BadRequest, "Unknown ad placement: " + placementId);
                int gold = (int?)placement["reward"]?["gold"] ?? 0;
                if (gold > 0) InventoryCommands.ChangeGold(session, character, gold);
                return new JsonObject { ["items"] = new JsonArray(), ["gold"] = gold };
            };
        }

        static void Pay(Session session, Character character, int price)
        {
            if (InventoryCommands.Gold(character) < price)
                throw new CommandError(NotEnoughGold, "Not enough gold");
            InventoryCommands.ChangeGold(session, character, -price);
        }
    }
}
