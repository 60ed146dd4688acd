/*
 * Declares "event.change_settings". The reply carries a map URL, a tile color, four distance
 * limits and arena settings.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventChangeSettings : WebSocketEventBase<EventChangeSettings.EventReply> {
        public EventChangeSettings(Action<EventReply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.change_settings";

        public class EventReply {
            public string mapUrl;

            public string tileColor;

            /// <summary>
            /// The distances are int?, so a reply can set some of them and leave the others null.
            /// </summary>
            public int? attackDistance;

            public int? stashCleanOutDistance;

            public int? placeCreateDistance;

            public int? placeContributeDistance;

            public ArenaSettings arena;
        }

        /// <summary>
        /// Arena parameters: commission as a float, plus an integer minimum rate and minimum level.
        /// </summary>
        public class ArenaSettings {
            public float commission;
            public int minRate;
            public int minLevel;
        }
    }
}
