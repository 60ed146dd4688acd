/*
 * Drives a list of recognizers from one MonoBehaviour, calling each one's Update once per frame in
 * the order they were added.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.GestureRecognition
{
    public class GestureRecognitionController : MonoBehaviour
    {
        private List<RecognizerBase> listRecognizers = new List<RecognizerBase>();
        
        
        private void Update()
        {
            // Adding or clearing from inside a recognizer callback changes the list during this
            // foreach, which throws InvalidOperationException.
            foreach (var recognizer in listRecognizers)
            {
                recognizer.Update();
            }   
        }
        
        
        public void AddRecognizer(RecognizerBase recognizerBase)
        {
            listRecognizers.Add(recognizerBase);
        }

        public void Clear()
        {
            listRecognizers.Clear();
        }
    }
}
