/*
 * Generic base that keeps the event reply a notification was built from; the reply is set once in
 * the constructor.
 */
using UnityEngine;
using Assets.NetworkApi.Scripts.Api.Events.Event;

namespace Assets.AR_RPG.Scripts.Notification.NotificationEvent
{
    public abstract class NotificationT<T>
        : NotificationEventBase
    {
        public NotificationT(T value)
        {
            this.value = value;
        }

        public T value { get; private set; }
    }
}
