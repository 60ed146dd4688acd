/*
 * Declares "event.update_quests_book". The reply carries quest changes for an object and optional
 * activation and renewal values.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventUpdateQuestsBook : WebSocketEventBase<EventUpdateQuestsBook.EventReply> {
        public EventUpdateQuestsBook(Action<EventReply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.update_quests_book";

        public class QuestChangeEvent {
            public ServerTypes.ChangeAction action;
            public ServerTypes.QuestInfo item;
        }

        public class EventReply {
            public long objectId;
            /// <summary>
            /// Both activated and renewVia are nullable, so a reply can carry quest changes without
            /// either of them.
            /// </summary>
            public bool? activated;
            public long? renewVia;
            public QuestChangeEvent[] quests;
        }
    }
}
