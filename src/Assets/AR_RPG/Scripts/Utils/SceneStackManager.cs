/*
 * Keeps one persistent loader that opens scenes additively and records each on a stack, so the
 * newest can later be unloaded and its owner told. LoadScene holds activation until progress
 * reaches 0.9, then lets the scene activate, runs the caller's callback and pushes an entry with
 * the unload callback. UploadScene pops the newest entry, unloads that scene by name and passes
 * the entry to its stored callback once the unload is done.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using System.Collections; // required for Coroutines
using Assets.AR_RPG.Scripts.Settings;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class SceneStackManager : MonoBehaviour
    {
        private static SceneStackManager _instance;
        public static SceneStackManager instance
        {
            get
            {
                return _instance;
            }
        }
        /// <summary>
        /// The first instance survives scene loads and becomes instance. Any later copy destroys
        /// its whole GameObject at once. Until the first Awake, instance is null.
        /// </summary>
        private void Awake()
        {
            if (_instance != null)
            {
                DestroyImmediate(this.gameObject);
                return;
            }
            
            DontDestroyOnLoad(this.gameObject);
            _instance = this;
        }
        private Stack<SteckScene> sceneStack = new Stack<SteckScene>();
        
        public void LoadScene(string name, Action OnEndLoad, Action<SteckScene> OnSceneUpload)
        {
            LoadSceneAsync (name, () => {
                OnEndLoad.Invoke();

                SteckScene steckScene = new SteckScene();
                steckScene.sceneName = name;
                steckScene.OnSceneUpload = OnSceneUpload;

                // The entry is pushed only after OnEndLoad runs. An UploadScene call made before
                // this load reaches 0.9 pops an older entry, or throws if the stack is empty.
                sceneStack.Push(steckScene);
            });
        }
        /// <summary>
        /// Pops the top entry and passes it to its OnSceneUpload once the unload is done.
        /// </summary>
        public void UploadScene()
        {
            SteckScene scene = sceneStack.Pop();

            UploadScene(scene.sceneName, ()=>
            {
                scene.OnSceneUpload.Invoke(scene);
            });
        }
        #region Load/Upload

        AsyncOperation asyncOperationLoad;
        void LoadSceneAsync(string sceneName, Action OnEndLoadScene)
        {
            // The callback captures this local rather than the field. Each load therefore
            // re-enables activation on its own operation, even if a later load has overwritten
            // asyncOperationLoad.
            AsyncOperation operation = asyncOperationLoad = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            StartCoroutine (WaitLoadScene (operation, () => {
                operation.allowSceneActivation = true;

                if(OnEndLoadScene!=null) OnEndLoadScene();
            }));

            // Activation stays off so the load pauses at 0.9 progress until the wait's callback
            // switches it back on.
            asyncOperationLoad.allowSceneActivation = false;
        }

        AsyncOperation asyncOperationUpload;
        void UploadScene(string sceneName, Action OnEndUnloadScene)
        {
            asyncOperationUpload = SceneManager.UnloadSceneAsync (sceneName);

            StartCoroutine (WaitUnloadScene (asyncOperationUpload, () => {
                if(OnEndUnloadScene!=null) OnEndUnloadScene();
            }));
        }

        IEnumerator WaitUnloadScene(AsyncOperation asyncOperation, Action OnEndUnload)
        {
            while(!asyncOperation.isDone)
                yield return null;
            if(OnEndUnload!=null) OnEndUnload();
        }

        IEnumerator WaitLoadScene(AsyncOperation asyncOperation, Action OnEndLoad)
        {
            // Callbacks fire at progress 0.9, not on isDone.
            while(asyncOperation.progress<0.9f)
            {
                yield return null;
            }

            if(OnEndLoad!=null) OnEndLoad();
        }
        #endregion
        #region SteckScene class
        public class SteckScene
        {
            public string sceneName;
            public Action<SteckScene> OnSceneUpload;
        }
        #endregion
    }
}
