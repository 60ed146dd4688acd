// Stands in for Firebase (Firebase, Firebase.Messaging) as used for push: dependencies are always
// available, each TokenReceived handler gets the local token "local-push-<device id>" when it subscribes,
// and the only messages are those the Player or a test hands to FirebaseMessaging.Deliver (kept until a
// MessageReceived handler subscribes).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public static class FirebaseApp
    {
        public static DependencyStatus CheckDependencies() { return DependencyStatus.Available; }
        public static Task<DependencyStatus> FixDependenciesAsync() { return Task.FromResult(DependencyStatus.Available); }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseNotification
    {
        public string Title { get; set; }
        public string Body { get; set; }
    }

    public class FirebaseMessage
    {
        public IDictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
        public bool NotificationOpened { get; set; }
        public FirebaseNotification Notification { get; set; } = new FirebaseNotification();
    }

    public class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token) { Token = token; }
        public string Token { get; private set; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(FirebaseMessage message) { Message = message; }
        public FirebaseMessage Message { get; private set; }
    }

    public static class FirebaseMessaging
    {
        static EventHandler<MessageReceivedEventArgs> messageReceived;
        static readonly Queue<FirebaseMessage> pending = new Queue<FirebaseMessage>();

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add { if (value != null) value(null, new TokenReceivedEventArgs("local-push-" + SystemInfo.deviceUniqueIdentifier)); }
            remove { }
        }

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived
        {
            add { messageReceived += value; while (messageReceived != null && pending.Count > 0) Deliver(pending.Dequeue()); }
            remove { messageReceived -= value; }
        }

        /// <summary>Hook for the Player and tests: a push arriving on the device.</summary>
        public static void Deliver(FirebaseMessage message)
        {
            if (messageReceived == null) pending.Enqueue(message);
            else messageReceived(null, new MessageReceivedEventArgs(message));
        }
    }
}
