// The host's part: the "Authorization" scene (build index 1): the catalogue and image preload, then
// the login (device id, sign-in, or login and password) that routes to the creator or the map.
using Assets.AR_RPG.Scripts.BuildInfo;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.PreloadResources;
using Assets.AR_RPG.Scripts.StartScene;
using Assets.AR_RPG.Scripts.UserData;
using Assets.AR_RPG.Scripts.Utils.SceneLoaderScripts;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public static partial class Boot
    {
        /// <summary>The build's protocol number; the server's clientInfo may not ask for a newer one.</summary>
        public const int protocol = 1;

        static void RegisterAuthorization()
        {
            // Unity's SceneManager has no RegisterBuilder and loads scenes from the build's scene
            // list. This stub's SceneManager is given BuildAuthorizationScene under the name
            // "Authorization", so the scene's objects are built by that method's code rather than
            // loaded from a saved scene.
            SceneManager.RegisterBuilder("Authorization", BuildAuthorizationScene);
        }

        static void BuildAuthorizationScene()
        {
            var root = Ui.Root("Authorization");
            var scene = root.AddComponent<Assets.AR_RPG.Scripts.AuthorizationScene.AuthorizationScene>();
            var errors = Ui.ModalQuestion<ModalQuestionWindow>(root.transform, "ErrorWindow");

            var preload = Ui.Add<PreloadResourcesController>(root.transform, "Preload");
            scene.preloadResourcesController = preload;
            preload.modalErrorWindow = errors;
            preload.textMaxErrorLoadL = new LString { term = "error_load_resources" };
            preload.OnEndLoadResources = new PreloadResourcesController.EndLoadEvent();
            preload.checkClientVersion = preload.gameObject.AddComponent<CheckProtocolVersion>();
            preload.checkClientVersion.modalErrorWindow = errors;
            preload.checkClientVersion.messageL = new LString { term = "old_version" };
            preload.checkClientVersion.buildInfoAsset = ScriptableObject.CreateInstance<BuildInfoAsset>();
            preload.checkClientVersion.buildInfoAsset.protocol = protocol;

            var login = Ui.Add<AuthorizationController>(root.transform, "Login");
            scene.authorizationController = login;
            login.authorization = login.gameObject.AddComponent<Authorization>();
            login.authorization.modalWindow = errors;
            login.characterCreatorSceneName = Ui.Add<SelectSceneLoader>(login.transform, "CreatorScene");
            login.characterCreatorSceneName.sceneName = "CharacterCreator";
            login.mapSceneName = Ui.Add<SelectSceneLoader>(login.transform, "MapScene");
            login.mapSceneName.sceneName = "Map3dScene";
            login.autorizationMoblieCenter = login.gameObject.AddComponent<AuthorizationMobileCenter>();
            login.autorizationMoblieCenter.authorization = login.authorization;
            login.sceneLoader = login.gameObject.AddComponent<IntermediateLoading>();
            login.sceneLoader.selectScene = login.mapSceneName;
            login.windowIosDontEnterGC = Ui.Add<WindowIosDontEnterGC>(root.transform, "WindowIosDontEnterGC", false);

            var byPassword = Ui.Node(root.transform, "LoginByPassword");
            login.unityAuthorization = byPassword;
            var form = byPassword.AddComponent<UnityAuthorization>();
            form.web = login.authorization;
            form.authorizationController = login;
            form.login = Ui.Input(byPassword.transform, "LoginName");
            form.pass = Ui.Input(byPassword.transform, "Password");
            Ui.Button(byPassword.transform, "SignIn", "Sign in", form, "Login");
            Ui.Button(byPassword.transform, "Register", "Register", form, "Registry");
            BuildAuthorizationDebug(root.transform, form, byPassword.transform.Find("SignIn").GetComponent<UnityEngine.UI.Button>(), login.windowIosDontEnterGC);
            Ui.Activate();
        }
    }
}
