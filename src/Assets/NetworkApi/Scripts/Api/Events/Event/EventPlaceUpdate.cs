/*
 * Declares "event.place_update" for one place object. Keeper, founder and material changes arrive
 * as arrays of entries, each tagged with an add, remove or update action.
 */
using System;
using Assets.AR_RPG.Scripts.DataFromApi;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventPlaceUpdate : WebSocketEventBase<EventPlaceUpdate.EventReply> {
        public EventPlaceUpdate(Action<EventReply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.place_update";

        /// <summary>
        /// Keeper and founder changes share this shape, each holding a PlaceInfo.Keeper.
        /// </summary>
        public class ItemChange {
            public Action action;
            public PlaceInfo.Keeper item;
        }

        /// <summary>
        /// Material changes use ServerTypes.ItemCountInfo instead of a keeper record.
        /// </summary>
        public class ItemChangeMat {
            public Action action;
            public ServerTypes.ItemCountInfo item;
        }

        public class EventReply {
            public long objectId;

            public ItemChange[] keepers;

            public ItemChange[] founders;

            public ItemChangeMat[] materials;

            /// <summary>
            /// Stays -1 unless a value is assigned, which keeps it apart from a real value of 0.
            /// </summary>
            public long commissioningDate = -1;
        }

        public enum Action {
            add,
            remove,
            update,
        }
    }
}
