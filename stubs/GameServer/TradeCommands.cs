// The game server's stand-in: the trade area — the market (game.get_trade_offers: the other characters' offers),
// the character's bag (game.get_char_inventory), putting things up for others (game.make_trade_offer), taking
// another's offer (game.accept_trade_offer) and taking one's own back (game.cancel_trade_offer). The things put
// up leave the bag while the offer stands; each side's bag changes go out as event.inventory_update, and the
// offer's owner gets event.trade_offer_change {objectId, action Add|Remove, offer} when it is made or taken.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>Count of a thing put up for count of another (ServerTypes.OfferInfo).</summary>
    public sealed class TradeOffer
    {
        public long Id;
        public string ItemId;
        public int Count;
        public int UseCount = -1;
        public string CounterItemId;
        public int CounterCount;
    }

    public static class TradeCommands
    {
        public static void Register(StandInServer server)
        {
            var state = server.State;

            // GetTradeOffers.Params {} -> Reply {offers: OfferInfo[]}: every other character's offers.
            server.Commands["game.get_trade_offers"] = (session, data) =>
            {
                Character me = InventoryCommands.ActiveCharacter(state, session);
                Social.Of(state);
                var offers = state.Accounts.Values.SelectMany(a => a.Characters).Where(c => c != me).SelectMany(c => c.TradeOffers);
                return new JsonObject { ["offers"] = new JsonArray(offers.Select(o => (JsonNode)Json(o)).ToArray()) };
            };

            // GetCharInventory.Params {objectId} -> Reply {items: InventoryItem[]}: what is in the character's bag.
            server.Commands["game.get_char_inventory"] = (session, data) =>
            {
                session.RequireAccount();
                long objectId = data.GetLong("objectId", -1);
                Character character = state.Accounts.Values.SelectMany(a => a.Characters).FirstOrDefault(c => c.ObjectId == objectId);
                if (character == null) throw new CommandError(ErrorCodes.BadRequest, "No character " + objectId);
                return new JsonObject
                {
                    ["items"] = new JsonArray(InventoryCommands.Items(character).Where(i => (int)i["slot"] == -1).Select(i => i.DeepClone()).ToArray()),
                };
            };

            // MakeTradeOffer.Params {itemObjectId, offerCount, counterOfferItemId, counterOfferCount} -> Reply {offerId}.
            server.Commands["game.make_trade_offer"] = (session, data) =>
            {
                Character me = InventoryCommands.ActiveCharacter(state, session);
                long objectId = data.GetLong("itemObjectId", -1);
                InventoryItem item = me.Inventory.FirstOrDefault(i => i.ObjectId == objectId && i.Slot == -1);
                if (item == null) throw new CommandError(ErrorCodes.BadRequest, "No thing " + objectId + " in the bag");
                int count = (int)data.GetLong("offerCount");
                if (count < 1 || count > item.Count) throw new CommandError(ErrorCodes.BadRequest, "You hold " + item.Count + " of it");
                string counterItemId = data.RequireString("counterOfferItemId");
                InventoryCommands.Thing(counterItemId);
                int counterCount = (int)data.GetLong("counterOfferCount");
                if (counterCount < 1) throw new CommandError(ErrorCodes.BadRequest, "Ask for at least one");

                var offer = new TradeOffer
                {
                    Id = state.NewId(), ItemId = item.ItemId, Count = count, UseCount = item.UseCount,
                    CounterItemId = counterItemId, CounterCount = counterCount,
                };
                InventoryCommands.SendUpdate(session, me, new JsonArray(InventoryCommands.Take(me, item.ItemId, count).ToArray<JsonNode>()));
                me.TradeOffers.Add(offer);
                session.SendEvent("event.trade_offer_change", Change(me, "Add", offer));
                return new JsonObject { ["offerId"] = offer.Id };
            };

            // AcceptTradeOffer.Params {offerId} -> Reply {}: the asked things go to the offer's owner, the offered ones
            // to the accepting character.
            server.Commands["game.accept_trade_offer"] = (session, data) =>
            {
                Character me = InventoryCommands.ActiveCharacter(state, session);
                long offerId = data.GetLong("offerId", -1);
                Character owner = state.Accounts.Values.SelectMany(a => a.Characters).FirstOrDefault(c => c.TradeOffers.Any(o => o.Id == offerId));
                if (owner == null) throw new CommandError(ErrorCodes.BadRequest, "The offer is gone");
                if (owner == me) throw new CommandError(ErrorCodes.BadRequest, "This is your own offer");
                TradeOffer offer = owner.TradeOffers.First(o => o.Id == offerId);
                if (InventoryCommands.CountInBag(me, offer.CounterItemId) < offer.CounterCount)
                    throw new CommandError(ErrorCodes.BadRequest, "You need " + offer.CounterCount + " " + offer.CounterItemId);

                owner.TradeOffers.Remove(offer);
                var mine = new JsonArray(InventoryCommands.Take(me, offer.CounterItemId, offer.CounterCount).ToArray<JsonNode>());
                mine.Add(InventoryCommands.Give(state, me, offer.ItemId, offer.Count));
                InventoryCommands.SendUpdate(session, me, mine);
                long ownerAccount = GroupCommands.AccountOf(state, owner).Id;
                server.SendEvent(ownerAccount, "event.inventory_update", new JsonObject
                {
                    ["objectId"] = owner.ObjectId, ["changes"] = new JsonArray { InventoryCommands.Give(state, owner, offer.CounterItemId, offer.CounterCount) },
                });
                server.SendEvent(ownerAccount, "event.trade_offer_change", Change(owner, "Remove", offer));
                return null;
            };

            // CancelTradeOffer.Params {offerId} -> Reply {}: one's own offer; its things come back to the bag. No
            // trade_offer_change follows: it would come after the reply, when the client no longer holds back the
            // "your offer was taken" notice (NotificationController.BlockTrade), and the reply reloads the lists.
            server.Commands["game.cancel_trade_offer"] = (session, data) =>
            {
                Character me = InventoryCommands.ActiveCharacter(state, session);
                long offerId = data.GetLong("offerId", -1);
                TradeOffer offer = me.TradeOffers.FirstOrDefault(o => o.Id == offerId);
                if (offer == null) throw new CommandError(ErrorCodes.BadRequest, "No offer " + offerId + " of yours");
                me.TradeOffers.Remove(offer);
                InventoryCommands.SendUpdate(session, me, new JsonArray { InventoryCommands.Give(state, me, offer.ItemId, offer.Count) });
                return null;
            };
        }

        /// <summary>The other players' offers on the market: Van Helsing's iron for wood, Morgana's amulet for iron.</summary>
        public static void Seed(ServerState state, Social social)
        {
            social.Member.TradeOffers.Add(new TradeOffer { Id = state.NewId(), ItemId = "iron", Count = 5, CounterItemId = "wood", CounterCount = 3 });
            social.Leader.TradeOffers.Add(new TradeOffer { Id = state.NewId(), ItemId = "amulet", Count = 1, CounterItemId = "iron", CounterCount = 10 });
        }

        /// <summary>CharInfo.tradeOffers: the character's open offers.</summary>
        public static JsonArray Offers(Character character)
        {
            return new JsonArray(character.TradeOffers.Select(o => (JsonNode)Json(o)).ToArray());
        }

        /// <summary>OfferInfo {offerId, offerItem {itemId, count, useCount}, counterOffer {itemId, count}}.</summary>
        static JsonObject Json(TradeOffer offer)
        {
            return new JsonObject
            {
                ["offerId"] = offer.Id,
                ["offerItem"] = new JsonObject { ["itemId"] = offer.ItemId, ["count"] = offer.Count, ["useCount"] = offer.UseCount },
                ["counterOffer"] = new JsonObject { ["itemId"] = offer.CounterItemId, ["count"] = offer.CounterCount },
            };
        }

        static JsonObject Change(Character owner, string action, TradeOffer offer)
        {
            return new JsonObject { ["objectId"] = owner.ObjectId, ["action"] = action, ["offer"] = Json(offer) };
        }
    }
}
