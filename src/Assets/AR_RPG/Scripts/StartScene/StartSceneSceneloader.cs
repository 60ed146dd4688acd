using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.AR_RPG.Scripts.Map3d.Windows;

namespace Assets.AR_RPG.Scripts.StartScene
{
    /// <summary>
    /// Стартовая загрузка сцен
    /// </summary>
    public class StartSceneSceneloader : MonoBehaviour
    {
        public ProgressLine progressLine = null;
        private AsyncOperation asyncOperationLoad = null;

        /// <summary>
        /// Allows no activation; the callback is raised once loading gets to about 0.9.
        /// </summary>
        void LoadSceneAsync(string sceneName, Action OnEndLoadScene)
        {
             progressLine.SetProgress(0);
             asyncOperationLoad = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            StartCoroutine(WaitLoadScene(asyncOperationLoad,()=>
            {
                if (OnEndLoadScene != null) OnEndLoadScene();
            }));
            asyncOperationLoad.allowSceneActivation = false;
        }

        /// <summary>
        /// With activation held back, progress stops near 0.9, so this wait
        /// ends once that point is reached.
        /// </summary>
        private IEnumerator WaitLoadScene(AsyncOperation asyncOperation,Action OnEndLoad)
        {
            while (asyncOperation.progress < 0.9f)
            {
                yield return null;
            }

            if (OnEndLoad != null) OnEndLoad();
        }


        /// <summary>
        /// Shows the raw load progress every frame while a load exists.
        /// </summary>
        void Update()
        {
            if (asyncOperationLoad != null)
            {
                progressLine.SetProgress(asyncOperationLoad.progress);
            }
        }
    }
}
