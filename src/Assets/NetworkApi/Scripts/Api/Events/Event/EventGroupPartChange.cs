/*
 * Declares "event.group_part_change". The reply gives the group id, the GroupChangeState reached,
 * and short info for the initiating character and for the participant.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventGroupPartChange : WebSocketEventBase<EventGroupPartChange.EventReply> {
        public EventGroupPartChange(Action<EventReply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.group_part_change";

        public class EventReply {
            public long groupId;

            public GroupChangeState change;

            public ServerTypes.CharShortInfo initiator;
            public ServerTypes.CharShortInfo participant;
        }

        /// <summary>
        /// Stages a membership request or a member can pass through, from request_added to leaved.
        /// </summary>
        public enum GroupChangeState {
            request_added,
            rejected,
            accepted,
            canceled,
            joined,
            leaved,
        }
    }
}
