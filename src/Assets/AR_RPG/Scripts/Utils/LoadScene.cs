/*
 * Drives scene changes through an intermediate scene named "LoadScene" that shows a tip, a
 * background animation and a progress line. The static Load records the target, the current active
 * scene and the mode in static fields, then adds the LoadScene scene; the new component's Start
 * reads those fields and either unloads the current scene or keeps it and disables it through
 * DispatcherDontUploadScenes. The target is then loaded additively, or re-enabled if it has a kept
 * context, after which LoadScene is unloaded, inWork is cleared and OnSceneLoaded fires.
 */
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.LoadScenes;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.SceneDispatcher;
using Assets.AR_RPG.Scripts.NewMap;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class LoadScene : MonoBehaviour
    {
        /// <summary>
        /// Raised with activeScene, which is the scene that was active when Load was called, not
        /// the newly loaded one.
        /// </summary>
        public static event Action<Scene> OnSceneLoaded;

        public Background background;

        public Transform backgroundImage;

        public Text textTip;

        public ProgressLine progressLine;

        private AsyncOperation asyncOperationLoad;
        /// <summary>
        /// Static so that the component created in the LoadScene scene can read values set by the
        /// static Load.
        /// </summary>
        private static string nameLoadScene;
        private static UnityEngine.SceneManagement.Scene activeScene;

        /// <summary>
        /// Set by Load and cleared on each completion path; while set, further Load calls are
        /// ignored.
        /// </summary>
        private static bool inWork;

        private static bool dontUseLoadScene;

        public static void Load(string sceneName, bool dontUseLoadScene = false)
        {
            Dictionary<string, object> dictionaryForAnalytics = new Dictionary<string, object>();
            // The analytics event is sent before the busy check, so it is also recorded for
            // ignored calls.
            dictionaryForAnalytics[GlobalEventName.pSceneName] = sceneName;
            UnityAnalytics.SendDictionaryEvent(GlobalEventName.eLoadScene, dictionaryForAnalytics);
            if (inWork == true)
                return;

            LoadScene.dontUseLoadScene = dontUseLoadScene;
            activeScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
            LoadScene.nameLoadScene = sceneName;
            SceneManager.LoadScene("LoadScene", LoadSceneMode.Additive);
            inWork = true;
        }

        private void LoadSceneAsync(string sceneName, Action OnEndLoadScene)
        {
            asyncOperationLoad = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            StartCoroutine(WaitLoadScene(asyncOperationLoad, () =>
            {
                if (OnEndLoadScene != null)
                    OnEndLoadScene();
                return;
            }));
            asyncOperationLoad.allowSceneActivation = false;
        }

        private IEnumerator WaitLoadScene(AsyncOperation asyncOperation, Action OnEndLoad)
        {
            // Polls progress each frame and is used for unload operations as well as loads.
            while (asyncOperation.progress < 0.99f)
                yield return null;
            if (OnEndLoad != null)
                OnEndLoad();
        }

        void Awake()
        {
            // Cleared in Awake; Start fills it with a random localized tip.
            textTip.text = string.Empty;
        }

        void Start()
        {
            textTip.text = TipsOnLoadingLocalized.GetRandomLocalized();
            

            progressLine.SetProgress(0.0f);
            // Without the loading screen, the background animation is skipped, and so is the
            // progress bar unless the current scene is kept loaded.
            if (dontUseLoadScene == false)
            {
                background.Show(() =>
                {
                    this.StartLoad();
                });
            }
            else if (DispatcherDontUploadScenes.IsContains(activeScene.name) == true)
            {
                OnInterstitialSceneLoaded(true);
            }
            else
            {
                // Looks up the target scene's kept context before the current scene is unloaded.
                var contextOldScene = DispatcherDontUploadScenes.GetSceneContext(nameLoadScene);

                // Making LoadScene active first means the scene being unloaded is no longer the
                // active one.
                SceneManager.SetActiveScene(SceneManager.GetSceneByName("LoadScene"));
                // Assigning the field lets Update drive the progress line from this unload.
                asOperation = UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(activeScene);
                StartCoroutine(WaitLoadScene(asOperation, () =>
                {
                    ImageDowloader.ForceClearCache();
                    ImageDowloader.StartUnloadUnusedAssets();
                    if (contextOldScene != null)
                    {
                        SceneManager.UnloadSceneAsync("LoadScene");
                        contextOldScene.dontUploadSceneController.OnEnableScene();
                        inWork = false;
                    }
                    else
                    {
                        // Single mode replaces every loaded scene, including LoadScene itself, so
                        // there is no separate unload here.
                        UnityEngine.SceneManagement.SceneManager.LoadScene(nameLoadScene, LoadSceneMode.Single);
                        inWork = false;
                    }
                    if (OnSceneLoaded != null)
                        OnSceneLoaded(activeScene);
                }));

            }
        }

        private void StartLoad()
        {
            // Saving map tiles happens after the image cache is cleared but before the current
            // scene is unloaded or disabled.
            ImageDowloader.ForceClearCache();
            BeforeLoadScene();
            // A kept scene stays loaded; its disabling happens later in OnInterstitialSceneLoaded.
            if (DispatcherDontUploadScenes.IsContains(activeScene.name) == true)
            {
                backgroundImage.gameObject.SetActive(true);
                background.Hide(() => { OnInterstitialSceneLoaded(true); });
            }
            else
            {
                // This local shadows the asOperation field, so Update does not move the progress
                // line during this unload.
                var asOperation = UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(activeScene);

                StartCoroutine(WaitLoadScene(asOperation, () =>
                {
                    backgroundImage.gameObject.SetActive(true);
                    asOperation.allowSceneActivation = true;
                    background.Hide(() => { OnInterstitialSceneLoaded(false); });
                }));
            }
        }

        private void EnableKeptScene(DispatcherDontUploadScenes.SceneContext contextNewScene)
        {
            // The kept target is re-enabled through its controller instead of being loaded again,
            // so the progress line jumps straight to full.
            contextNewScene.dontUploadSceneController.OnEnableScene();
            SceneManager.UnloadSceneAsync("LoadScene");
            progressLine.SetProgress(1.0f);
            inWork = false;
            if (OnSceneLoaded != null)
                OnSceneLoaded(activeScene);
        }

        /// <summary>
        /// dontUploadOldScene is true only when the current scene is listed in
        /// DispatcherDontUploadScenes, so GetSceneContext is expected to return its context here.
        /// </summary>
        private void OnInterstitialSceneLoaded(bool dontUploadOldScene)
        {
            SceneManager.SetActiveScene(SceneManager.GetSceneByName("LoadScene"));
            if (dontUploadOldScene == true)
            {
                var contextOldScene = DispatcherDontUploadScenes.GetSceneContext(activeScene.name);
                contextOldScene.dontUploadSceneController.OnDisableScene();
                var contextNewScene = DispatcherDontUploadScenes.GetSceneContext(nameLoadScene);
                if (contextNewScene != null)
                {
                    EnableKeptScene(contextNewScene);
                    return;
                }
                // Stored in the field so Update follows the load on the progress line.
                asOperation = SceneManager.LoadSceneAsync(nameLoadScene, LoadSceneMode.Additive);
                progressLine.gameObject.SetActive(true);
                progressLine.SetProgress(0.0f);
                StartCoroutine(WaitLoadScene(asOperation, () =>
                {
                    asOperation.allowSceneActivation = true;
                    SceneManager.UnloadSceneAsync("LoadScene");
                    // The new scene is made active at the end of the frame rather than immediately
                    // inside the callback.
                    StartCoroutine(SetSceneActive(nameLoadScene));
                    // Clearing the field stops Update from writing progress after completion.
                    asOperation = null;
                    progressLine.SetProgress(1.0f);
                    inWork = false;
                    if (OnSceneLoaded != null)
                        OnSceneLoaded(activeScene);
                    return;
                }));
            }
            else
            {
                // Here the old scene was already unloaded by StartLoad, so only the target needs
                // handling.
                var contextNewScene = DispatcherDontUploadScenes.GetSceneContext(nameLoadScene);
                if (contextNewScene != null)
                {
                    EnableKeptScene(contextNewScene);
                }
                else
                {
                    asOperation = SceneManager.LoadSceneAsync(nameLoadScene, LoadSceneMode.Additive);
                    progressLine.gameObject.SetActive(true);
                    progressLine.SetProgress(0.0f);
                    StartCoroutine(WaitLoadScene(asOperation, () =>
                    {
                        asOperation.allowSceneActivation = true;
                        SceneManager.UnloadSceneAsync("LoadScene");
                        StartCoroutine(SetSceneActive(nameLoadScene));
                        asOperation = null;
                        progressLine.SetProgress(1.0f);
                        inWork = false;
                        if (OnSceneLoaded != null)
                            OnSceneLoaded(activeScene);
                        return;
                    }));
                }
            }
        }

        public AsyncOperation asOperation;

        void BeforeLoadScene()
        {
            MapTilesMemoryCache.instance.SaveTilesToDiskIfNeed();
        }

        void AfterLoadScene()
        {
        }

        public IEnumerator SetSceneActive(string sceneName)
        {
            yield return new WaitForEndOfFrame();
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneName));
        }

        // Update is called once per frame
        void Update()
        {

            // While an operation is stored in asOperation, the progress line shows its progress
            // every frame.
            if (asOperation != null)
                progressLine.SetProgress(asOperation.progress);
        }
    }
}
