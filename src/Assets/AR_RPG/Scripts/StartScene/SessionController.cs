/*
 * When the application quits, sends a session analytics event with the real seconds since startup,
 * unaffected by time scale, and the app version.
 */
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.StartScene
{
    public class SessionController:MonoBehaviour
    {
        private void OnApplicationQuit()
        {
            Dictionary<string, object> argsAnalytic = new Dictionary<string, object>()
            {
                {GlobalEventName.pTime, Time.realtimeSinceStartup},
                {GlobalEventName.pVersionProduct, Application.version},
            };
            UnityAnalytics.SendDictionaryEvent(GlobalEventName.eSession, argsAnalytic);
        }
    }
}
