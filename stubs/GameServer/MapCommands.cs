// The game server's stand-in: the map area — the player's position (game.send_coord), the screen the client
// shows (game.set_screen), an attack on a player (game.attack: a battle, BattleCommands), the map
// objects near the player (a power place, a stash and another player, placed around a position that has none
// in sight, and the players of the other connections, each sent once per connection as event.place_info /
// event.stash_info / event.char_info, event.object_position when such a player moves in sight, and
// event.lost_object when it goes out of sight), the events a test sends when such an object
// moves or goes (event.object_position, event.delete_object), and the map tiles at /tiles/{zoom}/{x}/{y}.png
// (blank placeholders, each request recorded).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace GameServer
{
    /// <summary>A power place on the map (the client's PlaceInfo).</summary>
    public sealed class MapPlace
    {
        public long ObjectId;
        public string Name;
        public double Lat;
        public double Lon;
        /// <summary>Unix seconds; -1 while not founded / not finished (a clot has only the foundation date).</summary>
        public long FoundationDate = -1;
        public long CommissioningDate = -1;
        /// <summary>The keepers as the client reads them (PlaceInfo.Keeper), none at first.</summary>
        public readonly List<JsonObject> Keepers = new List<JsonObject>();
        /// <summary>A place under construction: what it holds of each commissioning material (PlaceCommands).</summary>
        public readonly Dictionary<string, int> Materials = new Dictionary<string, int>();
    }

    /// <summary>A stash on the map (the client's StashInfo); SubType is one of StashInfo.StashType.</summary>
    public sealed class MapStash
    {
        public long ObjectId;
        public string Name;
        public string SubType;
        public double Lat;
        public double Lon;
        /// <summary>Seconds until it can be cleaned out again, or null when it can be now.</summary>
        public double? RefreshVia;
    }

    /// <summary>What the map holds: places, stashes, the other players placed there (characters of accounts
    /// no device signs in to), what each connection has been sent, and the tiles asked for.</summary>
    public sealed class MapWorld
    {
        /// <summary>How far (km) a player sees the map objects.</summary>
        public const double SightKm = 1.0;

        public readonly List<MapPlace> Places = new List<MapPlace>();
        public readonly List<MapStash> Stashes = new List<MapStash>();
        public readonly List<Character> Others = new List<Character>();
        /// <summary>Per connection, the objects it has been sent (and not lost since).</summary>
        public readonly Dictionary<Session, HashSet<long>> Sent = new Dictionary<Session, HashSet<long>>();
        /// <summary>Every tile request, as "zoom/x/y", oldest first.</summary>
        public readonly List<string> TileRequests = new List<string>();
    }

    public static class MapCommands
    {
        public static void Register(StandInServer server, WebApplication app)
        {
            var state = server.State;
            var map = state.Map;

            // SendCoord.Params {lat, lon, test} -> Reply {characterId}. The active character stands there; a
            // position with no map object in sight gets objects placed around it; then the connection is sent
            // what is in sight and not sent yet, and lost_object for what went out of sight.
            server.Commands["game.send_coord"] = (session, data) =>
            {
                Account account = session.RequireAccount();
                double lat = Number(data, "lat"), lon = Number(data, "lon");
                Character character = Active(account);
                bool moved = character != null && (character.Lat != lat || character.Lon != lon);
                if (character != null)
                {
                    character.Lat = lat;
                    character.Lon = lon;
                }
                if (!map.Places.Any(p => InSight(lat, lon, p.Lat, p.Lon)) && !map.Stashes.Any(s => InSight(lat, lon, s.Lat, s.Lon))
                    && !map.Others.Any(c => InSight(lat, lon, c.Lat, c.Lon)))
                    PlaceAround(state, lat, lon);
                var players = Players(server, account).ToList();
                SendSight(session, state, lat, lon, players.Select(p => p.Value));
                if (character != null)
                    foreach (var player in players)
                    {
                        // The other player's connection: the character comes into its sight, moves in it or leaves it.
                        HashSet<long> sent = map.Sent[player.Key];
                        if (Sight(sent, player.Key, character.ObjectId, InSight(player.Value.Lat, player.Value.Lon, lat, lon)))
                            player.Key.SendEvent("event.char_info", CharacterCommands.CharInfo(character, false));
                        else if (moved && sent.Contains(character.ObjectId))
                            player.Key.SendEvent("event.object_position", new JsonObject { ["objectId"] = character.ObjectId, ["position"] = Position(lat, lon) });
                    }
                return new JsonObject { ["characterId"] = character != null ? character.CharacterId : -1 };
            };

            // SetScreen.Params {screen} -> Reply {}: kept as the active character's "screen" stat.
            server.Commands["game.set_screen"] = (session, data) =>
            {
                Character character = Active(session.RequireAccount());
                if (character != null) character.Stats["screen"] = data.GetString("screen") ?? "";
                return null;
            };

            // Attack.Params {objectId} -> Reply {}: a battle between the active character and that player's
            // character (BattleCommands: event.battle_info to both sides, then the arena's turns).
            server.Commands["game.attack"] = (session, data) =>
            {
                Character attacker = Active(session.RequireAccount());
                if (attacker == null) throw new CommandError(ErrorCodes.BadRequest, "No character is selected");
                long objectId = data.GetLong("objectId", -1);
                Character defender = state.Accounts.Values.SelectMany(a => a.Characters).FirstOrDefault(c => c.ObjectId == objectId);
                if (defender == null || defender == attacker) throw new CommandError(ErrorCodes.BadRequest, "No player " + objectId + " to attack");
                BattleCommands.Start(server, attacker, defender, "simple");
                return null;
            };

            // The tile URL template's path (MapTilesDownloader.workUrl): a blank tile, the request recorded.
            app.MapGet("/tiles/{zoom}/{x}/{y}.png", (RequestDelegate)(http =>
            {
                var route = http.Request.RouteValues;
                lock (state) map.TileRequests.Add(route["zoom"] + "/" + route["x"] + "/" + route["y"]);
                http.Response.ContentType = "image/png";
                return http.Response.Body.WriteAsync(ResourceFiles.PlaceholderPng, 0, ResourceFiles.PlaceholderPng.Length);
            }));
        }

        /// <summary>A power place a few metres north, a stash east and another player south-west: all within
        /// the client's 30 m action range.</summary>
        static void PlaceAround(ServerState state, double lat, double lon)
        {
            var map = state.Map;
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            map.Places.Add(new MapPlace
            {
                ObjectId = state.NewId(), Name = "Old Oak", Lat = lat + 0.00012, Lon = lon,
                FoundationDate = now - 86400, CommissioningDate = now - 3600,
            });
            map.Stashes.Add(new MapStash { ObjectId = state.NewId(), Name = "Hollow Stump", SubType = "stash_forest", Lat = lat, Lon = lon + 0.0002 });

            Account owner = state.AddAccount();
            var other = new Character { CharacterId = state.NewId(), ObjectId = state.NewId(), Slot = 0, Lat = lat - 0.0001, Lon = lon - 0.0001 };
            other.Stats["name"] = "Morpheus";
            other.Stats["level"] = "3";
            other.Stats["exp"] = "120";
            other.Stats["exp_for_next_level"] = "300";
            other.Stats["fraction"] = "hunter";
            other.Stats["sex"] = "male";
            other.Stats["avatar_url"] = "images/avatars/hunter_male.png";
            other.Stats["health"] = "100";
            other.Stats["gold"] = "50";
            other.Stats["is_dead"] = "false";
            other.Stats["screen"] = "map";
            owner.Characters.Add(other);
            owner.ActiveCharacterId = other.CharacterId;
            map.Others.Add(other);
        }

        /// <summary>Sends the connection the objects in sight it has not had, and lost_object for those it had
        /// that are now out of sight (they come again when back in sight).</summary>
        static void SendSight(Session session, ServerState state, double lat, double lon, IEnumerable<Character> players)
        {
            var map = state.Map;
            HashSet<long> sent;
            if (!map.Sent.TryGetValue(session, out sent)) map.Sent[session] = sent = new HashSet<long>();
            foreach (var place in map.Places)
                if (Sight(sent, session, place.ObjectId, InSight(lat, lon, place.Lat, place.Lon))) session.SendEvent("event.place_info", PlaceInfo(place));
            foreach (var stash in map.Stashes)
                if (Sight(sent, session, stash.ObjectId, InSight(lat, lon, stash.Lat, stash.Lon))) session.SendEvent("event.stash_info", StashInfo(stash));
            foreach (var other in map.Others.Concat(players))
                if (Sight(sent, session, other.ObjectId, InSight(lat, lon, other.Lat, other.Lon))) session.SendEvent("event.char_info", CharacterCommands.CharInfo(other, false));
        }

        /// <summary>The other accounts' open websocket connections that have sent a position, each with its
        /// active character.</summary>
        static IEnumerable<KeyValuePair<Session, Character>> Players(StandInServer server, Account account)
        {
            foreach (var s in server.Sessions)
            {
                Character character = s.Account != null && s.Account != account && server.State.Map.Sent.ContainsKey(s) ? Active(s.Account) : null;
                if (character != null) yield return new KeyValuePair<Session, Character>(s, character);
            }
        }

        /// <summary>True when the object is to be sent now; sends lost_object when it went out of sight.</summary>
        static bool Sight(HashSet<long> sent, Session session, long objectId, bool inSight)
        {
            if (inSight) return sent.Add(objectId);
            if (sent.Remove(objectId)) session.SendEvent("event.lost_object", new JsonObject { ["objectId"] = objectId });
            return false;
        }

        static bool InSight(double lat, double lon, double objectLat, double objectLon)
        {
            // Equirectangular distance, plenty for a kilometre.
            double kmPerDegree = 111.32;
            double dy = (objectLat - lat) * kmPerDegree;
            double dx = (objectLon - lon) * kmPerDegree * Math.Cos(lat * Math.PI / 180);
            return Math.Sqrt(dx * dx + dy * dy) <= MapWorld.SightKm;
        }

        /// <summary>Moves a map object (a place, a stash or another player) and tells every connection that
        /// has it (event.object_position).</summary>
        public static void MoveObject(StandInServer server, long objectId, double lat, double lon)
        {
            var map = server.State.Map;
            lock (server.State)
            {
                foreach (var place in map.Places.Where(p => p.ObjectId == objectId)) { place.Lat = lat; place.Lon = lon; }
                foreach (var stash in map.Stashes.Where(s => s.ObjectId == objectId)) { stash.Lat = lat; stash.Lon = lon; }
                foreach (var other in map.Others.Where(c => c.ObjectId == objectId)) { other.Lat = lat; other.Lon = lon; }
            }
            server.SendEvent("event.object_position", new JsonObject { ["objectId"] = objectId, ["position"] = Position(lat, lon) });
        }

        /// <summary>Takes a map object off the map and tells every connection (event.delete_object).</summary>
        public static void RemoveObject(StandInServer server, long objectId)
        {
            var map = server.State.Map;
            lock (server.State)
            {
                map.Places.RemoveAll(p => p.ObjectId == objectId);
                map.Stashes.RemoveAll(s => s.ObjectId == objectId);
                map.Others.RemoveAll(c => c.ObjectId == objectId);
                foreach (var sent in map.Sent.Values) sent.Remove(objectId);
            }
            server.SendEvent("event.delete_object", new JsonObject { ["objectId"] = objectId });
        }

        /// <summary>PlaceInfo: its dates, its materials (under construction), its keepers; no founders.</summary>
        public static JsonObject PlaceInfo(MapPlace place)
        {
            var keepers = new JsonArray();
            foreach (var keeper in place.Keepers) keepers.Add(keeper.DeepClone());
            return new JsonObject
            {
                ["objectId"] = place.ObjectId,
                ["entityId"] = place.ObjectId,
                ["position"] = Position(place.Lat, place.Lon),
                ["name"] = place.Name,
                ["templateId"] = "power_place",
                ["staticId"] = 0,
                ["refreshTime"] = 0,
                ["bonus"] = 0,
                // Days since it appeared: 3 or more, so the client plays no "just founded" animation.
                ["age"] = 10,
                ["foundationDate"] = place.FoundationDate,
                ["commissioningDate"] = place.CommissioningDate,
                ["materials"] = new JsonArray(place.Materials.Select(m => (JsonNode)new JsonObject { ["itemId"] = m.Key, ["count"] = m.Value }).ToArray()),
                ["founders"] = new JsonArray(),
                ["keepers"] = keepers,
            };
        }

        /// <summary>StashInfo; refreshVia only while it is refilling.</summary>
        public static JsonObject StashInfo(MapStash stash)
        {
            var info = new JsonObject
            {
                ["objectId"] = stash.ObjectId,
                ["position"] = Position(stash.Lat, stash.Lon),
                ["name"] = stash.Name,
                ["subType"] = stash.SubType,
            };
            if (stash.RefreshVia != null) info["refreshVia"] = stash.RefreshVia.Value;
            return info;
        }

        static JsonObject Position(double lat, double lon)
        {
            return new JsonObject { ["lat"] = lat, ["lon"] = lon };
        }

        static Character Active(Account account)
        {
            return account.Characters.FirstOrDefault(c => c.CharacterId == account.ActiveCharacterId);
        }

        static double Number(JsonObject data, string key)
        {
            var value = data[key] as JsonValue;
            double d;
            if (value == null || !value.TryGetValue(out d)) throw new CommandError(ErrorCodes.BadRequest, "Missing parameter: " + key);
            return d;
        }
    }
}
