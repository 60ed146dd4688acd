/*
 * Declares "event.labyrinth_update". The reply pairs a labyrinth's integer id with its
 * ServerTypes.LabyrinthData.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventLabyrinthUpdate : WebSocketEventBase<EventLabyrinthUpdate.Reply> {
        public EventLabyrinthUpdate(Action<Reply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.labyrinth_update";

        public class Reply {
            // id of labyrinth
            public int id;

            /// <summary>
            /// Labyrinth state for the id above.
            /// </summary>
            public ServerTypes.LabyrinthData data;
        }
    }
}
