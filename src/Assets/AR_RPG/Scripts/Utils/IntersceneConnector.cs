/*
 * Loads scenes additively with activation held back and unloads scenes, running a callback once
 * each operation reaches its end point, polled once per frame by a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class IntersceneConnector : MonoBehaviour
    {
        private AsyncOperation asyncOperationLoad;
        private AsyncOperation asyncOperationUpload;

        private void LoadSceneAsync(string sceneName, Action OnEndLoadScene)
        {
            asyncOperationLoad = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            StartCoroutine(WaitLoadScene(asyncOperationLoad, () => 
            {
                asyncOperationLoad.allowSceneActivation = true;
                if (OnEndLoadScene != null)
                    OnEndLoadScene();
                return;
            }));
            // Set right after StartCoroutine: the coroutine has already yielded, since progress
            // starts below 0.9. With activation off, Unity stops progress at 0.9, which is what
            // WaitLoadScene waits for before the callback turns activation back on.
            asyncOperationLoad.allowSceneActivation = false;
        }


        public void UploadScene(string sceneName, Action OnEndUnloadScene)
        {
            asyncOperationUpload = SceneManager.UnloadSceneAsync(sceneName);
            StartCoroutine(WaitUnloadScene(asyncOperationUpload, () => 
            {
                if (OnEndUnloadScene != null)
                    OnEndUnloadScene();
                return;
            }));
        }

        private IEnumerator WaitUnloadScene(AsyncOperation asyncOperation, Action OnEndUnload)
        {
            // Unloading is followed until isDone, rather than by progress.
            while (!asyncOperation.isDone)
                yield return null;
            if (OnEndUnload != null)
                OnEndUnload();
        }

        private IEnumerator WaitLoadScene(AsyncOperation asyncOperation, Action OnEndLoad)
        {
            while (asyncOperation.progress < 0.9f)
                yield return null;
            if (OnEndLoad != null)
                OnEndLoad();
        }
    }
}
