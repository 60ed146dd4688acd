// The host's part: the "SelectKeepers" scene that SelectKeepersMain.LoadSceneByParams loads for one place: the
// keepers' models in a swipe row (HorizontalSwipeKeepers, with Next/Previous) and the current keeper's card
// (AvatarKeeper), the place's colour (PowerPlaceColor), the defender picker (WindowSelectDefenderPowerPoint), the
// capture and its answers (ActionToKeeperHandler: the sharing window, the error window), and Back to the map.
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.PoolObjects;
using Assets.AR_RPG.Scripts.Map3d.SelectKeepers;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Map3d.Windows.DefenderScroller;
using Assets.AR_RPG.Scripts.Network;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public static partial class Boot
    {
        static void RegisterSelectKeepers()
        {
            // Unity's SceneManager has no RegisterBuilder and loads scenes from built scene files;
            // here a scene name is tied to a method, and BuildSelectKeepersScene makes the scene's
            // objects in code instead.
            SceneManager.RegisterBuilder(Scenes.SelectKeepers, BuildSelectKeepersScene);
        }

        static void BuildSelectKeepersScene()
        {
            var root = Ui.Root(Scenes.SelectKeepers).transform;
            Ui.Add<EventSystem>(root, "EventSystem");
            var main = root.gameObject.AddComponent<SelectKeepersMain>();

            // The keepers' models, in a row before their own camera.
            var models = Node3d(root, "KeeperModels").transform;
            var cameraModels = Node3d(root, "KeepersCamera").AddComponent<Camera>();
            main.poolModels = Ui.Add<PoolModels>(root, "PoolKeepers");
            main.poolModels.models = CharacterModels();
            main.poolModels.initPoolSize = 1;
            main.poolModels.rootPools = main.poolModels.transform;

            var gui = Ui.Node(root, "KeepersGui").transform;
            gui.gameObject.AddComponent<Canvas>();
            Ui.Text(gui, "KeepersTitle", "Keepers of the place");
            var swipe = Ui.Add<HorizontalSwipeKeepers>(gui, "KeepersSwipe");
            swipe.rootModels = models;
            swipe.cameraModels = cameraModels;
            swipe.speedScroll = 5f;
            swipe.buttonPrevious = Ui.Button(swipe.transform, "PreviousKeeper", "<", null, null);
            swipe.buttonNext = Ui.Button(swipe.transform, "NextKeeper", ">", null, null);
            main.horizontalSwipeKeepers = swipe;

            var card = Ui.Add<AvatarKeeper>(gui, "KeeperCard");
            card.avatarImage = Ui.Image(card.transform, "KeeperAvatar");
            card.textName = Ui.Text(card.transform, "KeeperName");
            card.textGroup = Ui.Text(card.transform, "KeeperGroup");
            card.level = Ui.Text(card.transform, "KeeperLevel");
            main.avatarKeeper = card;

            var colour = Node3d(root, "PlaceColour").AddComponent<PowerPlaceColor>();
            colour.noSetEffect = Node3d(colour.transform, "NoKeeperEffect", false).transform;
            colour.hunterEffect = Node3d(colour.transform, "HunterEffect", false).transform;
            colour.witchEffect = Node3d(colour.transform, "WitchEffect", false).transform;
            colour.werewolfEffect = Node3d(colour.transform, "WerewolfEffect", false).transform;
            colour.vampireEffect = Node3d(colour.transform, "VampireEffect", false).transform;
            main.powerPlaceColor = colour;

            Ui.Button(gui, "Capture", "Capture", main, "OnPressCapture");
            Ui.Button(gui, "Attack", "Attack a keeper", main, "OnPressAttack");
            var back = gui.gameObject.AddComponent<SceneLoader>();
            Ui.Button(gui, "Back", "Back", back, "OpenScene", Scenes.Map3d);

            var windows = Ui.Node(gui, "KeepersWindows").transform;
            main.windowSelectDefender = BuildDefenderWindow(windows);

            var message = Ui.ModalQuestion<ModalShareQuestionWindow>(windows, "KeepersMessage");
            message.shareButton = Ui.Button(message.windowRoot, "KeepersMessageShare", "Share", message, "OnPressShareButtnon").transform;
            var network = Ui.Add<NetworkCommands>(windows, "KeepersNetwork");
            network.modalWindow = message;
            network.waitIndicator = BuildWaitIndicator(network.transform, "KeepersWait", "Please wait…");
            var handler = Ui.Add<ActionToKeeperHandler>(windows, "KeepersHandler");
            handler.networkCommands = network;
            handler.waitIndicator = network.waitIndicator;
            handler.modalShareQuestionWindow = message;
            handler.sharingWindow = BuildSharingWindow(windows);
            main.actionToKeeperHandler = handler;
            message.transform.SetAsLastSibling();

            Ui.Activate();
        }

        static WindowSelectDefenderPowerPoint BuildDefenderWindow(Transform parent)
        {
            var window = Window<WindowSelectDefenderPowerPoint>(parent, "DefenderWindow", "Whom to fight?");
            Transform row;
            using (PlayerLoop.AssetScope())
            {
                var button = Ui.Button(null, "Defender", "", null, null);
                Object.DestroyImmediate(button.GetComponentInChildren<Text>(true).gameObject);
                var item = button.gameObject.AddComponent<DefenderItemScrollerItem>();
                button.onClick.AddPersistentListener(item, "OnPressMy");
                item.imageBackground = button.GetComponent<Image>();
                item.imageAvatar = Ui.Image(button.transform, "DefenderAvatar");
                item.textName = Ui.Text(button.transform, "DefenderName");
                item.textLevel = Ui.Text(button.transform, "DefenderLevel");
                item.colorSelect = Color.yellow;
                item.colorUnselect = Color.white;
                row = button.transform;
            }
            window.scroller = Scroller<DefenderItemScroller, DefenderItemScrollerItem>(window.rootWindow, "Defenders", row);
            Ui.Button(window.rootWindow, "DefenderAttack", "Attack", window, "OnPressAttack");
            Ui.Button(window.rootWindow, "DefenderClose", "Close", window, "OnPressClose");
            return window;
        }

        /// <summary>After a capture: share a picture of the place (the device's share sheet).</summary>
        static ModalSharingWindow BuildSharingWindow(Transform parent)
        {
            var window = Window<ModalSharingWindow>(parent, "SharingWindow", "The place is yours!");
            window.shareTextImage = window.gameObject.AddComponent<ShareTextImage>();
            window.shareTextImage.textMainScene = new LString { term = "Common/share_main_scene" };
            window.shareTextImage.textPowerPlace = new LString { term = "Common/share_power_place" };
            Ui.Button(window.rootWindow, "Share", "Share", window, "OnSharingInPowerPlace");
            Ui.Button(window.rootWindow, "SharingClose", "Close", window, "OnPressClose");
            return window;
        }
    }
}
