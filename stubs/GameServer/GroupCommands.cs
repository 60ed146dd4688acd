// The game server's stand-in: the group area — the list and one group's info (game.get_group_list,
// game.get_group_info), create with the fraction's creation thing (game.create_group), ask to join and take the
// request back (game.group_request, game.group_request_cancel), the owner's answer, exclusion and edit
// (game.group_response, game.group_exclude, game.update_group), leave (game.group_leave), and giving a thing to
// another character (game.transfer_item). A character's group shows in its stats group_id (-1: none),
// group_name and is_group_owner, sent as event.update_stat; event.group_part_change tells the other side.
// Also Social: what the chat, groups and trade share, with the two other players the stand-in makes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>What the chat, the groups and the trade share. Made on first use (Of): two other players, each on
    /// an account of its own — Morgana (witch), who leads the group "Night Watch", and Van Helsing (hunter), its
    /// member — with the chat's first messages and their offers on the market.</summary>
    public sealed class Social
    {
        public readonly List<Group> Groups = new List<Group>();
        public readonly List<ChatMessage> Messages = new List<ChatMessage>();
        public readonly Character Leader;
        public readonly Character Member;

        public static Social Of(ServerState state)
        {
            return state.Social ?? (state.Social = new Social(state));
        }

        Social(ServerState state)
        {
            Leader = Player(state, "Morgana", "witch", "female", 5);
            Member = Player(state, "Van Helsing", "hunter", "male", 3);
            var group = new Group
            {
                Id = state.NewId(), Name = "Night Watch", Description = "We guard the town after dark.",
                IconUrl = "images/groups/witch_gerb_1.png", Fraction = "witch", Owner = Leader,
            };
            Groups.Add(group);
            foreach (var c in new[] { Leader, Member })
            {
                group.Members.Add(c);
                c.Stats["group_id"] = group.Id.ToString();
                c.Stats["group_name"] = group.Name;
                c.Stats["is_group_owner"] = (c == Leader).ToString().ToLowerInvariant();
            }
            ChatCommands.Seed(this, group);
            TradeCommands.Seed(state, this);
        }

        static Character Player(ServerState state, string name, string fraction, string sex, int level)
        {
            Account account = state.AddAccount();
            var character = new Character { CharacterId = state.NewId(), ObjectId = state.NewId() };
            character.Stats["name"] = name;
            character.Stats["level"] = level.ToString();
            character.Stats["fraction"] = fraction;
            character.Stats["sex"] = sex;
            character.Stats["avatar_url"] = "images/avatars/" + fraction + "_" + sex + ".png";
            character.Stats["health"] = "100";
            character.Stats["gold"] = "100";
            character.Stats["is_dead"] = "false";
            account.Characters.Add(character);
            account.ActiveCharacterId = character.CharacterId;
            return character;
        }

        /// <summary>The group the character is in (as a member or its owner), or null.</summary>
        public Group GroupOf(Character character)
        {
            return Groups.FirstOrDefault(g => g.Members.Contains(character));
        }
    }

    public sealed class Group
    {
        public long Id;
        public string Name;
        public string Description;
        public string IconUrl;
        public string Fraction;
        public Character Owner;
        /// <summary>Every member, the owner first.</summary>
        public readonly List<Character> Members = new List<Character>();
        /// <summary>Who asked to join and has no answer yet.</summary>
        public readonly List<Character> Requests = new List<Character>();
    }

    public static class GroupCommands
    {
        public static void Register(StandInServer server)
        {
            var state = server.State;

            // GetGroupList.Params {page, size} -> Reply {totalPages, totalElements, elements: GroupInfo[]}; requested
            // tells whether the asking character waits for that group's answer.
            server.Commands["game.get_group_list"] = (session, data) =>
            {
                Character me = InventoryCommands.ActiveCharacter(state, session);
                var social = Social.Of(state);
                int size = Math.Max(1, (int)data.GetLong("size", 100));
                int page = Math.Max(0, (int)data.GetLong("page"));
                var elements = new JsonArray();
                foreach (var g in social.Groups.Skip(page * size).Take(size)) elements.Add(Info(g, me, false));
                return new JsonObject
                {
                    ["totalPages"] = (social.Groups.Count + size - 1) / size, ["totalElements"] = social.Groups.Count, ["elements"] = elements,
                };
            };

            // GetGroupInfo.Params {groupId} -> Reply GroupInfo with its participants and requests.
            server.Commands["game.get_group_info"] = (session, data) =>
            {
                Character me = InventoryCommands.ActiveCharacter(state, session);
                return Info(Find(state, data.GetLong("groupId", -1)), me, true);
            };

            // CreateGroup.Params {itemObjectId, name, description, iconUrl} -> Reply GroupInfo: the creation thing is
            // used up and the character owns the new group.
            server.Commands["game.create_group"] = (session, data) =>
            {
                Character me = InventoryCommands.ActiveCharacter(state, session);
                var social = Social.Of(state);
                if (social.GroupOf(me) != null) throw new CommandError(ErrorCodes.BadRequest, "You are in a group already");
                string name = (data.GetString("name") ?? "").Trim();
                if (name.Length == 0) throw new CommandError(ErrorCodes.BadRequest, "Enter the group's name");
                long objectId = data.GetLong("itemObjectId", -1);
                InventoryItem item = me.Inventory.FirstOrDefault(i => i.ObjectId == objectId && i.Slot == -1);
                if (item == null || (bool?)InventoryCommands.Thing(item.ItemId)["groupCreation"] != true)
                    throw new CommandError(ErrorCodes.BadRequest, "A group is made with your fraction's creation thing");
                InventoryCommands.SendUpdate(session, me, new JsonArray(InventoryCommands.Take(me, item.ItemId, 1).ToArray<JsonNode>()));

                var group = new Group
                {
                    Id = state.NewId(), Name = name, Description = data.GetString("description") ?? "", IconUrl = data.GetString("iconUrl") ?? "",
                    Fraction = me.Stats["fraction"], Owner = me,
                };
                social.Groups.Add(group);
                foreach (var other in social.Groups) other.Requests.Remove(me);
                Join(server, group, me);
                return Info(group, me, true);
            };

            // GroupRequest.Params {groupId} -> Reply {}: the owner is told (request_added).
            server.Commands["game.group_request"] = (session, data) =>
            {
                Character me = InventoryCommands.ActiveCharacter(state, session);
                Group group = Find(state, data.GetLong("groupId", -1));
                if (Social.Of(state).GroupOf(me) != null) throw new CommandError(ErrorCodes.BadRequest, "You are in a group already");
                if (!group.Requests.Contains(me)) group.Requests.Add(me);
                PartChange(server, group.Owner, group, "request_added", me, me);
                return null;
            };

            // GroupRequestCancel.Params {groupId} -> Reply {}: the request is taken back; the owner is told (canceled).
            server.Commands["game.group_request_cancel"] = (session, data) =>
            {
                Character me = InventoryCommands.ActiveCharacter(state, session);
                Group group = Find(state, data.GetLong("groupId", -1));
                if (!group.Requests.Remove(me)) throw new CommandError(ErrorCodes.BadRequest, "You have not asked to join " + group.Name);
                PartChange(server, group.Owner, group, "canceled", me, me);
                return null;
            };

            // GroupResponse.Params {characterId, accept} -> Reply {}: the owner's answer to a request; the applicant is
            // told (accepted or rejected) and, accepted, joins.
            server.Commands["game.group_response"] = (session, data) =>
            {
                Character me = InventoryCommands.ActiveCharacter(state, session);
                Group group = Owned(state, me);
                long characterId = data.GetLong("characterId", -1);
                Character applicant = group.Requests.FirstOrDefault(c => c.CharacterId == characterId);
                if (applicant == null) throw new CommandError(ErrorCodes.BadRequest, "No request from character " + characterId);
                bool accept = data["accept"] is JsonValue value && value.TryGetValue(out bool b) && b;
                if (accept && Social.Of(state).GroupOf(applicant) != null)
                    throw new CommandError(ErrorCodes.BadRequest, "The character is in a group already");
                group.Requests.Remove(applicant);
                if (accept)
                {
                    foreach (var other in Social.Of(state).Groups) other.Requests.Remove(applicant);
                    Join(server, group, applicant);
                }
                PartChange(server, applicant, group, accept ? "accepted" : "rejected", me, applicant);
                return null;
            };

            // GroupExclude.Params {characterId} -> Reply {}: the owner takes a member out; the member is told (leaved).
            server.Commands["game.group_exclude"] = (session, data) =>
            {
                Character me = InventoryCommands.ActiveCharacter(state, session);
                Group group = Owned(state, me);
                long characterId = data.GetLong("characterId", -1);
                Character member = group.Members.FirstOrDefault(c => c.CharacterId == characterId && c != me);
                if (member == null) throw new CommandError(ErrorCodes.BadRequest, "No member " + characterId + " to exclude");
                Leave(server, group, member);
                PartChange(server, member, group, "leaved", me, member);
                return null;
            };

            // UpdateGroup.Params {name, description, iconUrl} -> Reply {}: the owner's group; the members' group_name follows.
            server.Commands["game.update_group"] = (session, data) =>
            {
                Character me = InventoryCommands.ActiveCharacter(state, session);
                Group group = Owned(state, me);
                string name = (data.GetString("name") ?? "").Trim();
                if (name.Length == 0) throw new CommandError(ErrorCodes.BadRequest, "Enter the group's name");
                group.Name = name;
                group.Description = data.GetString("description") ?? "";
                group.IconUrl = data.GetString("iconUrl") ?? group.IconUrl;
                foreach (var member in group.Members) SetStats(server, member, "group_name", group.Name);
                return null;
            };

            // GroupLeave.Params {} -> Reply {}: a member leaves (the owner is told); the owner leaving ends the group.
            server.Commands["game.group_leave"] = (session, data) =>
            {
                Character me = InventoryCommands.ActiveCharacter(state, session);
                var social = Social.Of(state);
                Group group = social.GroupOf(me);
                if (group == null) throw new CommandError(ErrorCodes.BadRequest, "You are in no group");
                if (group.Owner == me)
                {
                    foreach (var member in group.Members.ToList()) Leave(server, group, member);
                    social.Groups.Remove(group);
                }
                else
                {
                    Leave(server, group, me);
                    PartChange(server, group.Owner, group, "leaved", me, me);
                }
                return null;
            };

            // TransferItem.Params {characterId, itemObjectId, count} -> Reply {}: count of a thing in the bag goes to
            // another character, who gets event.inventory_update and event.item_transferred.
            server.Commands["game.transfer_item"] = (session, data) =>
            {
                Character me = InventoryCommands.ActiveCharacter(state, session);
                long characterId = data.GetLong("characterId", -1);
                Character receiver = state.Accounts.Values.SelectMany(a => a.Characters).FirstOrDefault(c => c.CharacterId == characterId);
                if (receiver == null || receiver == me) throw new CommandError(ErrorCodes.BadRequest, "No character " + characterId + " to give to");
                long objectId = data.GetLong("itemObjectId", -1);
                InventoryItem item = me.Inventory.FirstOrDefault(i => i.ObjectId == objectId && i.Slot == -1);
                if (item == null) throw new CommandError(ErrorCodes.BadRequest, "No thing " + objectId + " in the bag");
                int count = (int)data.GetLong("count");
                if (count < 1 || count > item.Count) throw new CommandError(ErrorCodes.BadRequest, "You hold " + item.Count + " of it");
                string itemId = item.ItemId;
                InventoryCommands.SendUpdate(session, me, new JsonArray(InventoryCommands.Take(me, itemId, count).ToArray<JsonNode>()));
                long receiverAccount = AccountOf(state, receiver).Id;
                server.SendEvent(receiverAccount, "event.inventory_update", new JsonObject
                {
                    ["objectId"] = receiver.ObjectId, ["changes"] = new JsonArray { InventoryCommands.Give(state, receiver, itemId, count) },
                });
                server.SendEvent(receiverAccount, "event.item_transferred", new JsonObject
                {
                    ["sender"] = ShortInfo(state, me), ["item"] = new JsonObject { ["itemId"] = itemId, ["count"] = count },
                });
                return null;
            };
        }

        static Group Find(ServerState state, long groupId)
        {
            Group group = Social.Of(state).Groups.FirstOrDefault(g => g.Id == groupId);
            if (group == null) throw new CommandError(ErrorCodes.BadRequest, "No group " + groupId);
            return group;
        }

        static Group Owned(ServerState state, Character me)
        {
            Group group = Social.Of(state).GroupOf(me);
            if (group == null || group.Owner != me) throw new CommandError(ErrorCodes.BadRequest, "Only the group's owner can do that");
            return group;
        }

        static void Join(StandInServer server, Group group, Character character)
        {
            group.Members.Add(character);
            SetStats(server, character, "group_id", group.Id.ToString(), "group_name", group.Name,
                "is_group_owner", group.Owner == character ? "true" : "false");
        }

        static void Leave(StandInServer server, Group group, Character character)
        {
            group.Members.Remove(character);
            SetStats(server, character, "group_id", "-1", "group_name", "", "is_group_owner", "false");
        }

        /// <summary>Sets stats (name, value, name, value...) and sends them as event.update_stat to the character's account.</summary>
        static void SetStats(StandInServer server, Character character, params string[] pairs)
        {
            var stats = new JsonArray();
            for (int i = 0; i + 1 < pairs.Length; i += 2)
            {
                character.Stats[pairs[i]] = pairs[i + 1];
                stats.Add(new JsonObject { ["stat"] = pairs[i], ["value"] = pairs[i + 1] });
            }
            server.SendEvent(AccountOf(server.State, character).Id, "event.update_stat", new JsonObject { ["objectId"] = character.ObjectId, ["stats"] = stats });
        }

        /// <summary>event.group_part_change {groupId, change, initiator, participant} to whom it concerns.</summary>
        static void PartChange(StandInServer server, Character to, Group group, string change, Character initiator, Character participant)
        {
            server.SendEvent(AccountOf(server.State, to).Id, "event.group_part_change", new JsonObject
            {
                ["groupId"] = group.Id, ["change"] = change,
                ["initiator"] = ShortInfo(server.State, initiator), ["participant"] = ShortInfo(server.State, participant),
            });
        }

        public static Account AccountOf(ServerState state, Character character)
        {
            return state.Accounts.Values.First(a => a.Characters.Contains(character));
        }

        /// <summary>GroupInfo: the group as the list shows it; full adds participants and requests.</summary>
        static JsonObject Info(Group group, Character asking, bool full)
        {
            var info = new JsonObject
            {
                ["groupId"] = group.Id, ["requested"] = group.Requests.Contains(asking), ["fraction"] = group.Fraction,
                ["name"] = group.Name, ["description"] = group.Description, ["iconUrl"] = group.IconUrl,
                ["owner"] = Participant(group.Owner), ["participantCount"] = group.Members.Count,
            };
            if (full)
            {
                info["participants"] = new JsonArray(group.Members.Select(c => (JsonNode)Participant(c)).ToArray());
                info["requests"] = new JsonArray(group.Requests.Select(c => (JsonNode)Participant(c)).ToArray());
            }
            return info;
        }

        static JsonObject Participant(Character c)
        {
            return new JsonObject
            {
                ["objectId"] = c.ObjectId, ["characterId"] = c.CharacterId, ["fraction"] = c.Stats["fraction"], ["name"] = c.Stats["name"],
                ["avatarUrl"] = c.Stats["avatar_url"], ["level"] = int.Parse(c.Stats["level"]),
            };
        }

        /// <summary>ServerTypes.CharShortInfo.</summary>
        static JsonObject ShortInfo(ServerState state, Character c)
        {
            Group group = Social.Of(state).GroupOf(c);
            var info = Participant(c);
            info["groupId"] = group == null ? -1 : group.Id;
            info["sex"] = c.Stats["sex"];
            return info;
        }
    }
}
