// The host's part: the start scene (build index 0), the LoadScene scene that every scene change
// passes through, and the prefabs they load: "Objects/Loading", "Objects/FileLoader".
using Assets.AR_RPG.Scripts.LoadScenes;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.StartScene;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Utils.AnimationToTime;
using Assets.AR_RPG.Scripts.Utils.SaveLoadResources;
using Assets.AR_RPG.Scripts.Utils.SceneLoaderScripts;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public static partial class Boot
    {
        static void RegisterStart()
        {
            // Unity's SceneManager loads scenes saved in the build, and it has no RegisterBuilder.
            // In this stub each scene name is registered with a method that makes that scene's
            // objects in code.
            SceneManager.RegisterBuilder("StartScene", BuildStartScene);
            SceneManager.RegisterBuilder("LoadScene", BuildLoadScene);
            // Unity's Resources.Load reads assets stored under Resources folders. In this stub
            // each path is registered with a method that builds the object in code.
            Resources.Register("Objects/Loading", BuildLoadingPrefab);
            Resources.Register("Objects/FileLoader", BuildFileLoaderPrefab);
        }

        static void BuildStartScene()
        {
            var root = Ui.Root("Welcome");
            var welcome = root.AddComponent<Welcome>();
            welcome.enableAfterLoad = Ui.Node(root.transform, "AfterLoad", false).transform;
            welcome.intermediateLoading = root.AddComponent<IntermediateLoading>();
            welcome.intermediateLoading.selectScene = root.AddComponent<SelectSceneLoader>();
            welcome.intermediateLoading.selectScene.sceneName = "Authorization";

            var windowWelcome = Ui.Add<WindowWelcome>(root.transform, "WindowWelcome");
            welcome.windowWelcome = windowWelcome;
            var modal = windowWelcome.gameObject.AddComponent<ModalWindowWelcome>();
            windowWelcome.modalWindowWelcome = modal;
            modal.root = Ui.Node(windowWelcome.transform, "Agreement", false).transform;
            modal.windowRoot = Ui.Node(modal.root, "Window").transform;
            Ui.Text(modal.windowRoot, "Text", "Please read and accept the terms of use, the privacy policy and the rules.");
            Ui.Button(modal.windowRoot, "TermsOfUse", "Terms of use", windowWelcome, "OnPressTermsOfUse");
            Ui.Button(modal.windowRoot, "PrivacyPolicy", "Privacy policy", windowWelcome, "OnPressPrivacyPolicy");
            Ui.Button(modal.windowRoot, "Rules", "Rules", windowWelcome, "OnPressRules");
            Ui.Button(modal.windowRoot, "Accept", "Accept", modal, "OnPressButton");
            windowWelcome.webViewWindow = BuildWebViewWindow(root.transform);

            var limit = Ui.Add<WindowLimitOnArea>(root.transform, "WindowLimitOnArea");
            welcome.windowLimitOnArea = limit;
            limit.modalWindow = Ui.ModalQuestion<ModalQuestionWindow>(limit.transform, "LimitWindow");
            // The GPS: switched on at the start, then watched (GPSDisableWindow when it is off or lost).
            root.AddComponent<FirstStartGps>();
            root.AddComponent<SecondStartGps>();
            Ui.Activate();
        }

        static WebViewWindow BuildWebViewWindow(Transform parent)
        {
            var web = Ui.Add<WebViewWindow>(parent, "WebViewWindow");
            web.root = Ui.Node(web.transform, "Page", false).transform;
            web.contentArea = (RectTransform)Ui.Node(web.root, "Content").transform;
            web.cameraGui = Ui.Add<Camera>(web.transform, "GuiCamera");
            Ui.Button(web.root, "ClosePage", "Close", web, "OnPressClose");
            return web;
        }

        static void BuildLoadScene()
        {
            var root = Ui.Root("LoadScene");
            var load = root.AddComponent<LoadScene>();
            load.background = Ui.Add<Background>(root.transform, "Background");
            load.background.animationBackground = load.background.gameObject.AddComponent<AnimationToTimeMassive>();
            load.background.animationBackground.anumations = new ITime[0];
            load.backgroundImage = Ui.Image(root.transform, "BackgroundImage").transform;
            load.textTip = Ui.Text(root.transform, "Tip");
            load.progressLine = Ui.ProgressLine(root.transform, "Progress");
            Ui.Activate();
        }

        static Object BuildLoadingPrefab()
        {
            var root = new GameObject("Loading", typeof(RectTransform));
            var loader = root.AddComponent<BaseLoader>();
            loader.modalProgressWindow = Ui.ModalQuestion<ModalProgressWindow>(root.transform, "Progress");
            loader.modalProgressWindow.root.gameObject.SetActive(true);
            loader.modalProgressWindow.HideAllButtons();
            loader.modalProgressWindow.windowRoot.Find("ProgressClose").gameObject.SetActive(false);
            loader.modalProgressWindow.progressLine = Ui.ProgressLine(loader.modalProgressWindow.windowRoot, "ProgressLine");
            return root.transform;
        }

        static Object BuildFileLoaderPrefab()
        {
            var root = new GameObject("FileLoader");
            var loader = root.AddComponent<FileLoader>();
            loader.memory = root.AddComponent<MemoryLoaderResource>();
            loader.memory.maxSize = 64 * 1024 * 1024;
            loader.file = root.AddComponent<WWWFileLoaderResource>();
            loader.network = root.AddComponent<WWWLoaderResource2>();
            return root.transform;
        }
    }
}
