// The host's part: the "Objects/GlobalGameController" prefab that GlobalGameController.InitController
// instantiates on the first touch of GlobalGameController.instance or AccessController<T>.instance: the
// controller with every controller it starts in Init, each on its own child, with their windows (art
// blank); and the "Objects/GameSoundMusic" prefab that Sound and the error windows play through.
using System.Globalization;
using System.Reflection;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Achiviements;
using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.AR_RPG.Scripts.GameControllerScripts.DailyAwardScripts;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Gps;
using Assets.AR_RPG.Scripts.Map3d.Network;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Map3d.Windows.DayTasks;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Notification;
using Assets.AR_RPG.Scripts.Notification.Window;
using Assets.AR_RPG.Scripts.PushNotification;
using Assets.AR_RPG.Scripts.Quests;
using Assets.AR_RPG.Scripts.Sfx;
using Assets.AR_RPG.Scripts.Tutorial;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using Assets.AR_RPG.Scripts.UI.Window;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Utils.AnimationToTime;
using Assets.NetworkApi.Scripts.Api;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ThingList = Assets.AR_RPG.Scripts.Map3d.Windows.ThingScroller.ThingScroller;
using ThingListItem = Assets.AR_RPG.Scripts.Map3d.Windows.ThingScroller.ThingScrollerItem;

namespace Player
{
    public static partial class Boot
    {
        static void RegisterGlobalGameController()
        {
            Resources.Register("Objects/GlobalGameController", BuildGlobalGameControllerPrefab);
            Resources.Register("Objects/GameSoundMusic", BuildSoundMusicPrefab);
        }

        /// <summary>Built inside Resources' asset scope: nothing wakes until InitController instantiates it.</summary>
        static Object BuildGlobalGameControllerPrefab()
        {
            var root = new GameObject("GlobalGameController", typeof(RectTransform));
            root.AddComponent<Canvas>();
            var game = root.AddComponent<GlobalGameController>();
            var t = root.transform;

            // The message box the controllers share for errors and notices.
            var message = Ui.ModalQuestion<ModalQuestionWindow>(t, "Message");
            game.modalQuestionWindow = message;

            game.positionController = BuildPositionController(t);
            game.networkController = BuildNetworkController(t);

            var notifications = Ui.Add<NotificationController>(t, "NotificationController");
            game.gameNotificationController = notifications;
            notifications.modalQuestionWindow = message;
            notifications.windowNotificationInfo = BuildNotificationsWindow(notifications.transform);
            notifications.windowAchiviementsNotification = BuildAchievementWindow(notifications.transform);
            notifications.itemTransferredSprite = BlankSprite("ItemTransferred");
            notifications.groupSprite = BlankSprite("Group");
            notifications.youAreAliveSprite = BlankSprite("YouAreAlive");
            notifications.levelUpSprite = BlankSprite("LevelUp");
            notifications.pushMessageSprite = BlankSprite("PushMessage");

            var downloader = Ui.Add<GameInformationDownloader>(t, "GameInformationDownloader");
            game.gameInformationDownloader = downloader;
            downloader.modalQuestionWindow = message;
            downloader.waitIndicator = BuildWaitIndicator(downloader.transform, "LoadingInfo", "Loading game data…");

            var ban = Ui.Add<BanController>(t, "BanController");
            game.banController = ban;
            ban.modalQuestionWindow = Ui.ModalQuestion<ModalQuestionWindow>(ban.transform, "BanWindow");
            ban.youBanedTextL = new LString { term = "you_are_banned" };
            ban.blockingWindow = BuildBlockingWindow(ban.transform, "BanBlocking", "The account is blocked.");

            var dailyAward = Ui.Add<DailyAwardConroller>(t, "DailyAwardController");
            game.dailyAwardConroller = dailyAward;
            dailyAward.dailyAwardWindow = BuildDailyAwardWindow(dailyAward.transform);

            var tutorial = Ui.Add<TutorialController>(t, "TutorialController");
            game.tutorialController = tutorial;
            tutorial.localHookServer = tutorial.gameObject.AddComponent<LocalHookServer>();
            tutorial.tutorialNetworkActivation = tutorial.gameObject.AddComponent<TutorialNetworkActivation>();

            var battle = Ui.Add<BattleController>(t, "BattleController");
            game.battleController = battle;
            battle.durationTimer = 3;
            battle.windowYouAreAttacked = BuildYouAreAttackedWindow(battle.transform);
            battle.windowResultBattle = BuildResultBattleWindow(battle.transform);

            // Its debug labyrinth (a TextAsset) is read by no path the game runs: left empty.
            game.labyrinthController = Ui.Add<LabyrinthController>(t, "LabyrinthController");

            var anotherDevice = Ui.Add<ConnectedFromAnotherDeviceController>(t, "AnotherDeviceController");
            game.connectedFromAnotherDeviceController = anotherDevice;
            anotherDevice.modalQuestionWindow = Ui.ModalQuestion<ModalQuestionWindow>(anotherDevice.transform, "AnotherDeviceWindow");
            anotherDevice.connectanOtherDeviceTextL = new LString { term = "connected_from_another_device" };
            anotherDevice.blockingWindow = BuildBlockingWindow(anotherDevice.transform, "AnotherDeviceBlocking", "Signed in on another device.");

            var quests = Ui.Add<QuestsController>(t, "QuestsController");
            game.questsController = quests;
            quests.networkCommands = quests.gameObject.AddComponent<NetworkCommands>();
            quests.networkCommands.modalWindow = message;
            quests.networkCommands.waitIndicator = BuildWaitIndicator(quests.transform, "QuestsWait", "Please wait…");
            quests.windowActiveQuests = BuildActiveQuestsWindow(quests.transform);
            quests.windowGetDoneQuest = BuildDoneQuestWindow(quests.transform);

            var push = Ui.Add<PushNotificationController>(t, "PushNotificationController");
            game.pushNotificationController = push;
            push.modalWindow = message;

            // Last, so that it draws over the windows.
            message.transform.SetAsLastSibling();
            return root.transform;
        }

        // ---- position: fake GPS, device GPS with its windows, position sending ----

        static PositionGPSController BuildPositionController(Transform parent)
        {
            var position = Ui.Add<PositionGPSController>(parent, "PositionController");
            var gps = Ui.Add<GPSController>(position.transform, "GPS");
            position.gpsConroller = gps;

            var gpsWindows = Ui.Add<GPSDisableWindow>(gps.transform, "GpsWindows");
            gps.gpsDisableWindow = gpsWindows;
            gpsWindows.waitIndicator = BuildWaitIndicator(gpsWindows.transform, "GpsWait", "Waiting for GPS…");
            gpsWindows.windowNeedEnableGps = GpsWindow(gpsWindows.transform, "EnableGpsWindow", "Turn on location (GPS) in the device settings.");
            gpsWindows.windowWaitFindSatellite = GpsWindow(gpsWindows.transform, "FindSatelliteWindow", "Looking for GPS satellites…");
            gpsWindows.windowServiceAndroid = GpsWindow(gpsWindows.transform, "GpsServiceWindow", "The location service did not start. Check the location settings and Google Play services.");
            gpsWindows.windowServiceIos = GpsWindow(gpsWindows.transform, "GpsServiceIosWindow", "The location service did not start. Allow location access in Settings.");

            // On in debug builds (GlobalValues.IsDebug): it reports the position of the setting GAME_GPS.
            var fake = Ui.Add<FakeGPSCoordinates>(position.transform, "FakeGPS");
            position.fakeGpsCoordinates = fake;
            fake.gpsController = gps;
            // The fake position defaults to latitude 55.75 and longitude 37.62. GAME_GPS replaces
            // it only when it holds exactly two comma-separated numbers in invariant-culture
            // format; for example "48.85, 2.35" gives 48.85 and 2.35. Anything else keeps the
            // default, such as three parts, a decimal comma or text that does not parse.
            double latitude = 55.75, longitude = 37.62;
            var setting = System.Environment.GetEnvironmentVariable("GAME_GPS");
            var parts = string.IsNullOrEmpty(setting) ? new string[0] : setting.Split(',');
            double a, b;
            if (parts.Length == 2 && double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out a)
                && double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out b)) { latitude = a; longitude = b; }
            fake.latitude = latitude;
            fake.longitude = longitude;

            // A private serialized field, as the inspector sets it.
            SetSerialized(position, "sendPositionController", Ui.Add<SendPositionController>(position.transform, "SendPosition"));
            return position;
        }

        static ModalWindowBase GpsWindow(Transform parent, string name, string text)
        {
            var window = Window<ModalWindowBase>(parent, name, text);
            Ui.Button(window.rootWindow, name + "Close", "Close", window, "OnPressClose");
            return window;
        }

        // ---- network: the request pool and the disconnect window (as GameHarness.BuildNetwork) ----

        static NetworkController BuildNetworkController(Transform parent)
        {
            // A prefab of its own (a root made in the asset scope), not a child of this one.
            var requestPrefab = new GameObject("ApiRequest");
            requestPrefab.AddComponent<ApiRequestWWW>();

            var network = Ui.Add<NetworkController>(parent, "NetworkController");
            var pool = Ui.Add<ApiRequestsPool>(network.transform, "ApiRequestsPool");
            pool.apiRequestPref = requestPrefab.transform;
            network.apiRequestsPool = pool;

            var disconnect = Ui.Node(network.transform, "DisconnectWindow", false);
            disconnect.AddComponent<Image>();
            Ui.Text(disconnect.transform, "ConnectionLost", "Connection to the server lost. Reconnecting…");
            network.disconnectWindow = disconnect;
            return network;
        }

        // ---- notifications ----

        static NotificationWindowInfo BuildNotificationsWindow(Transform parent)
        {
            var window = Window<NotificationWindowInfo>(parent, "NotificationsWindow", "Notifications");
            window.scrollerItems = Scroller<NotificationScroller, NotificationScrollerItem>(window.rootWindow, "NotificationList", NotificationItemPrefab());
            Ui.Button(window.rootWindow, "ClearNotifications", "Clear", window, "OnPressClear");
            Ui.Button(window.rootWindow, "NotificationsClose", "Close", window, "OnPressClose");
            return window;
        }

        static Transform NotificationItemPrefab()
        {
            var root = new GameObject("Notification", typeof(RectTransform));
            var item = root.AddComponent<NotificationScrollerItem>();
            SetSerialized(item, "icon", Ui.Image(root.transform, "Icon"));
            item.imageItem = Ui.Image(root.transform, "Image");
            item.descriptionText = Ui.Text(root.transform, "Notification");
            item.buttonGoToScene = Ui.Button(root.transform, "OpenNotification", "Open", null, null);
            return root.transform;
        }

        static WindowAchiviementsNotification BuildAchievementWindow(Transform parent)
        {
            var window = Window<WindowAchiviementsNotification>(parent, "AchievementWindow", "Achievement unlocked");
            var w = window.rootWindow;
            window.textName = Ui.Text(w, "AchievementName");
            window.textDescription = Ui.Text(w, "AchievementDescription");
            window.achiviementsImageStars = Ui.Add<AchiviementsImageStars>(w, "Cups");
            window.achiviementsImageStars.imagesCup = new[]
            {
                Ui.Image(window.achiviementsImageStars.transform, "Cup1").transform,
                Ui.Image(window.achiviementsImageStars.transform, "Cup2").transform,
                Ui.Image(window.achiviementsImageStars.transform, "Cup3").transform,
            };
            window.textCountExp = Ui.Text(Ui.Node(w, "Exp").transform, "ExpCount");
            window.textCountGold = Ui.Text(Ui.Node(w, "Gold").transform, "GoldCount");
            window.rootItems = Ui.Node(w, "AwardItems").transform;
            window.prefItem = AchievementItemPrefab();
            Ui.Button(w, "AchievementOk", "OK", window, "OnPressClose");
            return window;
        }

        static Transform AchievementItemPrefab()
        {
            var root = new GameObject("AwardItem", typeof(RectTransform));
            var item = root.AddComponent<ItemWindowAchiviementsInfo>();
            item.imageDefault = Ui.Image(root.transform, "Default");
            item.imageThing = Ui.Image(root.transform, "Icon");
            item.nameThing = Ui.Text(root.transform, "Name");
            item.countText = Ui.Text(root.transform, "Count");
            return root.transform;
        }

        // ---- ban and another device ----

        static Transform BuildBlockingWindow(Transform parent, string name, string text)
        {
            var blocking = Ui.Node(parent, name, false);
            blocking.AddComponent<Image>();
            Ui.Text(blocking.transform, name + "Text", text);
            return blocking.transform;
        }

        // ---- daily award ----

        static DailyAwardWindow BuildDailyAwardWindow(Transform parent)
        {
            var window = Window<DailyAwardWindow>(parent, "DailyAwardWindow", "Daily award");
            window.goldRoot = Ui.Node(window.rootWindow, "AwardGold").transform;
            window.textGold = Ui.Text(window.goldRoot, "Gold");
            window.thingScroller = Scroller<ThingList, ThingListItem>(window.rootWindow, "AwardThings", ThingItemPrefab());
            Ui.Button(window.rootWindow, "DailyAwardOk", "Take", window, "OnPressClose");
            return window;
        }

        static Transform ThingItemPrefab()
        {
            var root = new GameObject("Thing", typeof(RectTransform));
            var item = root.AddComponent<ThingListItem>();
            item.imageItem = Ui.Image(root.transform, "Icon");
            item.textName = Ui.Text(root.transform, "Name");
            item.textCountItem = Ui.Text(root.transform, "Count");
            return root.transform;
        }

        // ---- battle ----

        static WindowYouAreAttacked BuildYouAreAttackedWindow(Transform parent)
        {
            var window = Window<WindowYouAreAttacked>(parent, "YouAreAttackedWindow", "You are attacked!");
            var w = window.rootWindow;
            window.avatarImage = Ui.Image(w, "Avatar");
            window.nickText = Ui.Text(w, "Enemy");
            window.levelText = Ui.Text(w, "EnemyLevel");
            window.fractionText = Ui.Text(w, "EnemyFraction");
            window.groupText = Ui.Text(w, "EnemyGroup");
            window.progressLine = Ui.ProgressLine(w, "BattleCountdown");
            return window;
        }

        static WindowResultBattle BuildResultBattleWindow(Transform parent)
        {
            var window = Window<WindowResultBattle>(parent, "BattleResultWindow", null);
            var w = window.rootWindow;
            window.rectWindow = (RectTransform)w;
            window.sizeNoThings = 600;
            window.sizeYesThings = 1100;
            window.winWindow = Ui.Text(w, "Victory", "Victory!").transform;
            window.loseWindow = Ui.Text(w, "Defeat", "Defeat").transform;
            window.expRoot = Ui.Node(w, "ResultExp").transform;
            window.textExp = Ui.Text(window.expRoot, "Exp");
            window.goldRoot = Ui.Node(w, "ResultGold").transform;
            window.textGold = Ui.Text(window.goldRoot, "Gold");
            window.rootItems = Ui.Node(w, "ResultThings").transform;
            var thing = ThingItemPrefab();
            window.receivedRootScroller = Ui.Node(window.rootItems, "Received").transform;
            Ui.Text(window.receivedRootScroller, "ReceivedTitle", "Received");
            window.receivedThingsScroller = Scroller<ThingList, ThingListItem>(window.receivedRootScroller, "ReceivedThings", thing);
            window.lostRootScroller = Ui.Node(window.rootItems, "Lost").transform;
            Ui.Text(window.lostRootScroller, "LostTitle", "Lost");
            window.lostThingsScroller = Scroller<ThingList, ThingListItem>(window.lostRootScroller, "LostThings", thing);
            // A win is shared from the map: a screenshot and a text to the device's share sheet.
            var share = window.gameObject.AddComponent<ShareTextImage>();
            share.textMainScene = new LString { term = "Common/share_main_scene" };
            share.textPowerPlace = new LString { term = "Common/share_power_place" };
            window.buttonShare = Ui.Button(w, "ShareVictory", "Share", share, "ShareFromMainScene").transform;
            Ui.Button(w, "BattleResultOk", "OK", window, "OnPressClose");
            return window;
        }

        // ---- quests ----

        static WindowActiveQuests BuildActiveQuestsWindow(Transform parent)
        {
            var window = Window<WindowActiveQuests>(parent, "QuestsWindow", "Quests");
            window.timerText = Tmp(window.rootWindow, "QuestsRenew");
            window.windowActiveQuestsScroller = Scroller<WindowActiveQuestsScroller, WindowActiveQuestsScrollerItem>(window.rootWindow, "QuestList", QuestItemPrefab());
            Ui.Button(window.rootWindow, "QuestsClose", "Close", window, "OnPressClose");
            return window;
        }

        static Transform QuestItemPrefab()
        {
            var root = new GameObject("Quest", typeof(RectTransform));
            var item = root.AddComponent<WindowActiveQuestsScrollerItem>();
            item.canvasGroup = root.AddComponent<CanvasGroup>();
            item.iconImage = Ui.Image(root.transform, "Icon");
            item.shineImage = Ui.Image(root.transform, "Shine");
            item.spriteDoneQuest = BlankSprite("QuestDone");
            item.rootAllText = Ui.Node(root.transform, "QuestText").transform;
            item.nameTaskText = Tmp(item.rootAllText, "QuestName");
            item.descriptionText = Tmp(item.rootAllText, "QuestDescription");
            item.progressText = Tmp(item.rootAllText, "QuestProgress");
            item.rootTextComplite = Ui.Text(root.transform, "QuestCompleted", "Completed").transform;
            item.rootTextButtonGetDoneQuest = Ui.Button(root.transform, "TakeQuestAward", "Take the award", item, "OnPressMy").transform;
            item.imageLine = Ui.Image(root.transform, "Line").transform;
            return root.transform;
        }

        static WindowGetDoneQuest BuildDoneQuestWindow(Transform parent)
        {
            var window = Window<WindowGetDoneQuest>(parent, "QuestAwardWindow", "Quest completed");
            window.textGold = Ui.Text(Ui.Node(window.rootWindow, "QuestGold").transform, "Gold");
            window.thingScroller = Scroller<ThingList, ThingListItem>(window.rootWindow, "QuestThings", ThingItemPrefab());
            Ui.Button(window.rootWindow, "QuestAwardOk", "OK", window, "OnPressClose");
            return window;
        }

        // ---- the sound prefab ----

        static Object BuildSoundMusicPrefab()
        {
            var root = new GameObject("GameSoundMusic");
            var music = root.AddComponent<GameSoundMusic>();
            var sound = root.AddComponent<Sound>();
            music.sound = sound;
            sound.buttonClickSound = BlankClip("ButtonClick");
            sound.successfulActionSound = BlankClip("SuccessfulAction");
            sound.ussuccessfulActionSound = BlankClip("UnsuccessfulAction");
            sound.pointIsCaptured = BlankClip("PointIsCaptured");
            sound.thingCreateSound = BlankClip("ThingCreate");
            sound.transactionCompletedSound = BlankClip("TransactionCompleted");
            sound.messageInChatSend = BlankClip("MessageInChatSend");
            sound.lelelUp = BlankClip("LevelUp");
            return root.transform;
        }

        // ---- parts ----

        /// <summary>A ModalWindowBase: the holder stays active (it runs the show/hide animation), its
        /// Root is hidden until Show; the input-blocking layer lives under Root.</summary>
        static T Window<T>(Transform parent, string name, string title) where T : ModalWindowBase
        {
            var window = Ui.Add<T>(parent, name);
            window.animationShowHide = window.gameObject.AddComponent<AnimationToTimeMassive>();
            // The show/hide animation gets an empty array of steps, so it has nothing to play.
            window.animationShowHide.anumations = new ITime[0];
            window.rootAll = Ui.Node(window.transform, "Root", false).transform;
            window.rootWindow = Ui.Node(window.rootAll, "Window").transform;
            if (title != null) Ui.Text(window.rootWindow, name + "Title", title);
            window.blockingInputLayer = Ui.Add<BlockingInputLayer>(window.rootAll, "BlockingInput", false);
            window.blockingInputLayer.gameObject.AddComponent<Image>();
            return window;
        }

        static TList Scroller<TList, TItem>(Transform parent, string name, Transform itemPrefab)
            where TList : ScrollerBase<TItem> where TItem : ScrollerItemBase
        {
            var list = Ui.Add<TList>(parent, name);
            list.itemPrefab = itemPrefab;
            list.rootItems = Ui.Node(list.transform, "Items").transform;
            list.initPoolSize = 5;
            return list;
        }

        static WaitIndicator BuildWaitIndicator(Transform parent, string name, string text)
        {
            var wait = Ui.Add<WaitIndicator>(parent, name, false);
            wait.root = Ui.Node(wait.transform, "Circles").transform;
            wait.countCircles = 8;
            wait.radius = 40;
            // This adds eight circle images, one for each of countCircles, all on the same root.
            for (int i = 0; i < wait.countCircles; i++) wait.elements.Add(Ui.Image(wait.root, "Circle"));
            Ui.Text(wait.transform, name + "Text", text);
            return wait;
        }

        static TextMeshProUGUI Tmp(Transform parent, string name, string text = "")
        {
            var tmp = Ui.Add<TextMeshProUGUI>(parent, name);
            tmp.text = text;
            return tmp;
        }

        static Sprite BlankSprite(string name)
        {
            var texture = new Texture2D(4, 4) { name = name };
            // The sprite covers the whole 4×4 texture with its pivot at the centre, and no pixels
            // are written to the texture.
            return Sprite.Create(texture, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        }

        static AudioClip BlankClip(string name)
        {
            // The clip is mono, with 4410 samples at 44100 Hz, which makes it 0.1 s long, and no
            // sample data is set here.
            return AudioClip.Create(name, 4410, 1, 44100, false);
        }

        static void SetSerialized(object target, string field, object value)
        {
            // If the field name is not found, GetField returns null and the SetValue call throws.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }
    }
}
