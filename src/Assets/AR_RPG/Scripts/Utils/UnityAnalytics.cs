/*
 * Static wrappers over Unity Analytics. Each custom event name is logged to the console before it
 * is sent, and the player's gender is forwarded to the analytics user profile.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class UnityAnalytics : MonoBehaviour
    {
        public static void SendStringEvent(string eventName)
        {
            Debug.Log(eventName);
            Analytics.CustomEvent(eventName);
        }

        public static void SendDictionaryEvent(string eventName,Dictionary<string, object> dictionary)
        {
            Debug.Log(eventName);
            Analytics.CustomEvent(eventName, dictionary);
        }

        public static void SendGender(Gender gender)
        {
            UnityEngine.Analytics.Analytics.SetUserGender(gender);
        }
    }
}
