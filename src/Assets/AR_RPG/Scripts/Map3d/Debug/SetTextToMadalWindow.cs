/*
 * Debug helper that opens a modal window and keeps lengthening its text on a timer.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.DebugTools
{
    public class SetTextToMadalWindow : MonoBehaviour
    {
        public ModalQuestionWindow modalWindow;
        [Multiline]
        public string text;
        public string result;
        public float timeSet = 0.5f;
        
        void Start()
        {
            modalWindow.Show(string.Empty, true);
            StartCoroutine(Test());
        }

        IEnumerator Test()
        {
            modalWindow.SetText(result);
            
            // Appends text 200 times, once every timeSet seconds, so with 0.5 s the final text
            // appears after 100 seconds. result keeps any starting value set in the inspector.
            for (int i = 0; i < 200; i++)
            {
                yield return new WaitForSeconds(timeSet);
                result += text;
                modalWindow.SetText(result);
            }
        }
        
        void Update()
        {
        
        }
    }
}
