/*
 * Sends the load_first_scene analytics event once, when this component starts.
 */
using UnityEngine;


namespace Assets.AR_RPG.Scripts.Utils
{
    public class SendEventUnityAnalyticsStartGame : MonoBehaviour
    {
        void Start()
        {
            UnityAnalytics.SendStringEvent("load_first_scene");
        }
    }
}
