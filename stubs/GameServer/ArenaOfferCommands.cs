// The game server's stand-in: arena offers — list the open offers (game.arena_get_offers, where the stand-in's
// rival always has one open, so that a lone player has one to accept) and one's own (game.arena_get_my_offers),
// create one at a rate from the arena's minimum up to the gold held (game.arena_create_offer), cancel it
// (game.arena_cancel_offer), accept another's (game.arena_accept_offer: the battle starts, see BattleCommands);
// and the arena's settings sent to each new connection (event.change_settings {arena}).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed class ArenaOffer
    {
        public string OfferId;
        public Character Owner;
        public int Rate;
        /// <summary>Unix seconds.</summary>
        public long Created;
    }

    public static class ArenaOfferCommands
    {
        /// <summary>The arena's settings (EventChangeSettings.ArenaSettings).</summary>
        public const int MinRate = 10;
        public const int MinLevel = 1;
        public const float Commission = 0.1f;

        public static void Register(StandInServer server)
        {
            var state = server.State;

            server.Connected += session => server.SendEvent(session.Account.Id, "event.change_settings", new JsonObject
            {
                ["arena"] = new JsonObject { ["commission"] = Commission, ["minRate"] = MinRate, ["minLevel"] = MinLevel },
            });

            // ArenaGetOffers.Params {offset, limit} -> ArenaGetOffersResult {content, totalElements}: the others' offers.
            server.Commands["game.arena_get_offers"] = (session, data) =>
            {
                Character character = Active(session);
                Character rival = BattleCommands.Rival(state);
                if (!state.ArenaOffers.Any(o => o.Owner == rival)) Add(state, rival, MinRate);
                var others = state.ArenaOffers.Where(o => o.Owner != character).ToList();
                int offset = (int)Math.Max(0, data.GetLong("offset")), limit = (int)data.GetLong("limit", 10);
                var content = new JsonArray();
                foreach (var offer in others.Skip(offset).Take(limit)) content.Add(OfferData(offer));
                return new JsonObject { ["content"] = content, ["totalElements"] = others.Count };
            };

            // ArenaGetMyOffers.Params {} -> ArenaGetOffersResult {content}: the active character's offer, if any.
            server.Commands["game.arena_get_my_offers"] = (session, data) =>
            {
                Character character = Active(session);
                var content = new JsonArray();
                foreach (var offer in state.ArenaOffers.Where(o => o.Owner == character)) content.Add(OfferData(offer));
                return new JsonObject { ["content"] = content };
            };

            // ArenaCreateOffer.Params {rate} -> Reply {offerId}: one open offer a character.
            server.Commands["game.arena_create_offer"] = (session, data) =>
            {
                Character character = Active(session);
                int rate = (int)data.GetLong("rate", -1);
                int gold;
                int.TryParse(character.Stats.GetValueOrDefault("gold"), out gold);
                if (rate < MinRate || rate > gold)
                    throw new CommandError(ErrorCodes.BadRequest, "The rate must be from " + MinRate + " to the gold held (" + gold + ")");
                if (state.ArenaOffers.Any(o => o.Owner == character))
                    throw new CommandError(ErrorCodes.BadRequest, "An offer is open already");
                return new JsonObject { ["offerId"] = Add(state, character, rate).OfferId };
            };

            // ArenaCancelOffer.Params {offerId} -> Reply {}: one's own offer is withdrawn.
            server.Commands["game.arena_cancel_offer"] = (session, data) =>
            {
                Character character = Active(session);
                ArenaOffer offer = Find(state, data.GetString("offerId"));
                if (offer.Owner != character) throw new CommandError(ErrorCodes.BadRequest, "Not your offer");
                state.ArenaOffers.Remove(offer);
                return null;
            };

            // ArenaAcceptOffer.Params {offerId} -> Reply {}: the offer closes and the arena battle starts, its owner
            // attacked (31, "busy", when either side is in a battle already).
            server.Commands["game.arena_accept_offer"] = (session, data) =>
            {
                Character character = Active(session);
                ArenaOffer offer = Find(state, data.GetString("offerId"));
                if (offer.Owner == character) throw new CommandError(ErrorCodes.BadRequest, "This offer is your own");
                BattleCommands.Start(server, character, offer.Owner, "arena");
                state.ArenaOffers.Remove(offer);
                return null;
            };
        }

        static ArenaOffer Add(ServerState state, Character owner, int rate)
        {
            var offer = new ArenaOffer
            {
                OfferId = state.NewId().ToString(), Owner = owner, Rate = rate, Created = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
            };
            state.ArenaOffers.Add(offer);
            return offer;
        }

        static ArenaOffer Find(ServerState state, string offerId)
        {
            ArenaOffer offer = state.ArenaOffers.FirstOrDefault(o => o.OfferId == offerId);
            if (offer == null) throw new CommandError(ErrorCodes.BadRequest, "No offer " + offerId);
            return offer;
        }

        static Character Active(Session session)
        {
            Account account = session.RequireAccount();
            Character character = account.Characters.FirstOrDefault(c => c.CharacterId == account.ActiveCharacterId);
            if (character == null) throw new CommandError(ErrorCodes.BadRequest, "No character is chosen");
            return character;
        }

        /// <summary>ServerTypes.ArenaOfferData: the owner as CharShortInfo (no group: -1).</summary>
        static JsonObject OfferData(ArenaOffer offer)
        {
            var stats = offer.Owner.Stats;
            int level;
            int.TryParse(stats.GetValueOrDefault("level"), out level);
            return new JsonObject
            {
                ["offerId"] = offer.OfferId,
                ["rate"] = offer.Rate,
                ["created"] = offer.Created,
                ["owner"] = new JsonObject
                {
                    ["objectId"] = offer.Owner.ObjectId, ["characterId"] = offer.Owner.CharacterId, ["groupId"] = -1,
                    ["fraction"] = stats.GetValueOrDefault("fraction"), ["sex"] = stats.GetValueOrDefault("sex"),
                    ["name"] = stats.GetValueOrDefault("name"), ["avatarUrl"] = stats.GetValueOrDefault("avatar_url") ?? "",
                    ["level"] = level,
                },
            };
        }
    }
}
