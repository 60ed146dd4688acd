/*
 * HandleException stores the condition text of Error-level log messages in a stack, and Update
 * re-reports one of them per frame as an exception, newest first.
 */
using UnityEngine;
using System.Collections;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class CrashReportUnityTest : MonoBehaviour
    {
        System.Collections.Generic.Stack<string> sendStrings = new System.Collections.Generic.Stack<string>();
        public CrashReportUnityTest()
        {

        }

        void Awake()
        {

        }
        void HandleException(string condition, string stacktrace, LogType type)
        {
            // Exceptions, warnings and asserts are ignored; only LogType.Error is queued.
            if (type == LogType.Error)
                sendStrings.Push(condition);
        }

        void Update()
        {
            if (sendStrings != null && sendStrings.Count > 0)
            {
                var s = sendStrings.Pop();
                Debug.LogException(new System.Exception(s));
            }
        }

    }
}
