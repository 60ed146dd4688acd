/*
 * Loads the scene named by selectScene in Single mode and feeds the progress into BaseLoader's
 * shared bar. The raw progress is remapped into the range startLine to endLine, so several loading
 * stages can fill one bar in turn. StartLoading only triggers a load from the scene at build index
 * 0.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Utils.SceneLoaderScripts;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.AR_RPG.Scripts.StartScene
{
    public class IntermediateLoading : MonoBehaviour
    {        
        /// <summary>
        /// startLine and endLine are fractions of the shared bar that this stage covers.
        /// </summary>
        [Range(0, 1)]
        public float startLine;
        [Range(0, 1)]
        public float endLine=1;
        public SelectSceneLoader selectScene;
        private AsyncOperation asyncOperationLoad;
        /// <summary>
        /// Static record of the scene that was active just before this load started.
        /// </summary>
        private static Scene activeScene;

        public void StartLoading()
        {
            //Если первый заход, т.е. не в дополнительные сцены, звгружать основное приложение
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                LoadScene();
            }
        }

        public void LoadScene ()
        {
            UnityAnalytics.SendDictionaryEvent(GlobalEventName.eLoadScene, new Dictionary<string, object>
            {
                {GlobalEventName.pSceneName, selectScene.sceneName}
            });
            activeScene = SceneManager.GetActiveScene();
            if (selectScene != null)
            {
                asyncOperationLoad = SceneManager.LoadSceneAsync(selectScene.sceneName, LoadSceneMode.Single);
                StartCoroutine(WaitLoadScene(asyncOperationLoad));
            }
            else
            {
                Debug.Log("Unknown Scene Loading");
            }
        }

        private IEnumerator WaitLoadScene(AsyncOperation asyncOperation)
        {
            BaseLoader loader = BaseLoader.Init();
            // The loop runs until Unity reports the load complete at progress 1, updating the bar
            // once per frame.
            while (asyncOperation.progress < 1)
            {
                // Example: with startLine 0.2 and endLine 0.8, raw progress 0.25 becomes 0.2 +
                // 0.25 × 0.6 = 0.35 on the bar.
                float progress = startLine + asyncOperation.progress*(endLine-startLine);
                loader.SetProgress(progress);
                yield return null;
            }
        }
    }
}
