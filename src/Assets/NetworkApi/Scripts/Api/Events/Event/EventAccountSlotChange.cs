/*
 * Declares "event.account_slot_change". Its reply carries an account id, a character id, a slot
 * number and whether that slot was added, removed or updated.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventAccountSlotChange : WebSocketEventBase<EventAccountSlotChange.EventReply> {
        /// <summary>
        /// Action&lt;EventReply&gt; still means the System delegate here, because the nested enum
        /// Action has no type parameters and name lookup matches by arity.
        /// </summary>
        public EventAccountSlotChange(Action<EventReply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.account_slot_change";

        public class EventReply {
            public long accountId;

            public Action action;

            public long characterId;

            public int slot;
        }

        public enum Action {
            add,
            remove,
            update,
        }
    }
}
