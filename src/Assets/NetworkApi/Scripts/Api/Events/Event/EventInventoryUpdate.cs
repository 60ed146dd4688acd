/*
 * Declares "event.inventory_update". The reply lists an object's inventory changes, each an add,
 * remove or update action with an InventoryItem.
 */
using System;
using Assets.AR_RPG.Scripts.DataFromApi;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventInventoryUpdate : WebSocketEventBase<EventInventoryUpdate.EventReply> {
        public EventInventoryUpdate(Action<EventReply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.inventory_update";

        public class ItemChangeEvent {
            /// <summary>
            /// Refers to the nested enum. The constructor's Action&lt;EventReply&gt; still binds to
            /// System.Action&lt;T&gt;, because lookup matches generic arity.
            /// </summary>
            public Action action;
            public InventoryItem item;
        }

        public class EventReply {
            public long objectId;
            public ItemChangeEvent[] changes;
        }

        public enum Action {
            add,
            remove,
            update,
        }
    }
}
