/*
 * Turns incoming socket messages into typed callbacks. A subclass fixes the event name and reply
 * type. InvokeJson keeps the raw text, parses it with LitJson into that type, and passes the
 * object to the handler given at construction. The parsed object stays readable through Get until
 * the next message replaces it.
 */
using System;
using LitJson;
using UnityEngine;

namespace Assets.NetworkApi.Scripts.Api.Events
{
    namespace Event
    {
        public class EventCharacterUpdate : WebSocketEventBase<EventCharacterUpdate.EventReply>
        {
            public EventCharacterUpdate(Action<EventReply> OnEvent) : base(OnEvent)
            {
            }

            /// <summary>
            /// This is the name string that identifies this event. The base versions log an error
            /// and return an empty string instead.
            /// </summary>
            public override string name { get { return "event.character_update"; } }

            public class EventReply
            {
                public long objectId;
                public long characterId;
                /// <summary>
                /// Nullable, so it stays null unless the message carries it.
                /// </summary>
                public int? placesCaptured; // needed for quest progress update
            }
        }
    }

    public abstract class WebSocketEvent
    {
        public string jsonString { get; protected set; }
        public virtual string name { get { Debug.LogError("Not implemented."); return string.Empty; } }

        public virtual string GetJson()
        {
            return jsonString;
        }

        public virtual void InvokeJson(string data)
        {
        }

        protected virtual void OnLaunchEvent()
        {
        }
    }

    public abstract class WebSocketEventBase<T> : WebSocketEvent
    {
        protected Action<T> OnEvent;
        protected T eventObject;

        public WebSocketEventBase(Action<T> OnEvent)
        {
            this.OnEvent = OnEvent;
        }

        public override string name { get { Debug.LogError("Not implemented."); return string.Empty; } }

        /// <summary>
        /// Returns default(T) until the first InvokeJson.
        /// </summary>
        public T Get()
        {
            return eventObject;
        }

        public override void InvokeJson(string data)
        {
            // The raw text and the parsed object are stored before the handler runs, so a handler
            // that calls Get or GetJson sees this message.
            jsonString = data;
            eventObject = ToJson(data);
            OnLaunchEvent();
        }

        /// <summary>
        /// Virtual, so a subclass can replace the LitJson mapping. A parse failure throws out of
        /// InvokeJson before the handler runs.
        /// </summary>
        protected virtual T ToJson(string data)
        {
            return JsonMapper.ToObject<T>(data);
        }

        protected override void OnLaunchEvent()
        {
            if (OnEvent != null)
                OnEvent(eventObject);
        }
    }
}
