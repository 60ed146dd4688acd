// The game server's stand-in: the chat area — a channel's last messages (game.get_chat_messages: Public, the
// asker's group's Group channel, System) and sending (game.send_chat_message), which every reader of the
// channel, the sender too, gets as event.chat_message. Times are Unix seconds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed class ChatMessage
    {
        /// <summary>Public, Group or System (ChatMessageType by name).</summary>
        public string Channel;
        /// <summary>The group whose channel it is in, for Group.</summary>
        public long GroupId;
        /// <summary>Who wrote it; null for System.</summary>
        public Character Sender;
        public long Timestamp;
        public string Payload;
    }

    public static class ChatCommands
    {
        /// <summary>How many of a channel's last messages get_chat_messages gives.</summary>
        public const int HistorySize = 50;

        public static void Register(StandInServer server)
        {
            var state = server.State;

            // GetChatMessages.Params {channel} -> Reply {messages: MessageGet[]}, oldest first.
            server.Commands["game.get_chat_messages"] = (session, data) =>
            {
                Character me = InventoryCommands.ActiveCharacter(state, session);
                var social = Social.Of(state);
                string channel = data.GetString("channel");
                IEnumerable<ChatMessage> messages;
                switch (channel)
                {
                    case "Public":
                    case "System":
                        messages = social.Messages.Where(m => m.Channel == channel);
                        break;
                    case "Group":
                        Group group = social.GroupOf(me);
                        messages = social.Messages.Where(m => m.Channel == channel && group != null && m.GroupId == group.Id);
                        break;
                    default:
                        throw new CommandError(ErrorCodes.BadRequest, "Unknown chat channel: " + channel);
                }
                var list = messages.ToList();
                return new JsonObject
                {
                    ["messages"] = new JsonArray(list.Skip(Math.Max(0, list.Count - HistorySize)).Select(m => (JsonNode)Json(m)).ToArray()),
                };
            };

            // SendChatMessage.Params {type: Public|Group, characterId (the sender), payload} -> Reply {}; the message goes
            // out as event.chat_message to everyone (Public) or to the sender's group's members (Group).
            server.Commands["game.send_chat_message"] = (session, data) =>
            {
                Character me = InventoryCommands.ActiveCharacter(state, session);
                var social = Social.Of(state);
                string payload = data.GetString("payload");
                if (string.IsNullOrWhiteSpace(payload)) throw new CommandError(ErrorCodes.BadRequest, "The message is empty");
                var message = new ChatMessage { Sender = me, Timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), Payload = payload };
                switch (data.GetString("type"))
                {
                    case "Public":
                        message.Channel = "Public";
                        social.Messages.Add(message);
                        server.SendEvent("event.chat_message", Json(message));
                        break;
                    case "Group":
                        Group group = social.GroupOf(me);
                        if (group == null) throw new CommandError(ErrorCodes.BadRequest, "You are in no group");
                        message.Channel = "Group";
                        message.GroupId = group.Id;
                        social.Messages.Add(message);
                        foreach (var account in group.Members.Select(c => GroupCommands.AccountOf(state, c)).Distinct())
                            server.SendEvent(account.Id, "event.chat_message", Json(message));
                        break;
                    default:
                        throw new CommandError(ErrorCodes.BadRequest, "Unknown chat channel: " + data.GetString("type"));
                }
                return null;
            };
        }

        /// <summary>The chat's first messages: a system greeting, two public lines and one in the group's channel.</summary>
        public static void Seed(Social social, Group group)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            social.Messages.Add(new ChatMessage { Channel = "System", Timestamp = now - 600, Payload = "Welcome to the chat! Be kind to each other." });
            social.Messages.Add(new ChatMessage { Channel = "Public", Sender = social.Leader, Timestamp = now - 300, Payload = "Good evening, hunters and witches!" });
            social.Messages.Add(new ChatMessage { Channel = "Public", Sender = social.Member, Timestamp = now - 240, Payload = "Anyone has wood to trade?" });
            social.Messages.Add(new ChatMessage
            {
                Channel = "Group", GroupId = group.Id, Sender = social.Leader, Timestamp = now - 200, Payload = "Meet at the old mill at dusk.",
            });
        }

        /// <summary>MessageGet / EventChatMessage.EventReply: sender {type, characterId, name, avatarUrl}, channel,
        /// timestamp, payload.</summary>
        static JsonObject Json(ChatMessage m)
        {
            var sender = m.Sender == null
                ? new JsonObject { ["type"] = "system", ["characterId"] = 0, ["name"] = "System", ["avatarUrl"] = "" }
                : new JsonObject
                {
                    ["type"] = "character", ["characterId"] = m.Sender.CharacterId, ["name"] = m.Sender.Stats["name"],
                    ["avatarUrl"] = m.Sender.Stats["avatar_url"],
                };
            return new JsonObject { ["sender"] = sender, ["channel"] = m.Channel, ["timestamp"] = m.Timestamp, ["payload"] = m.Payload };
        }
    }
}
