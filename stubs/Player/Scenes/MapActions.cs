// The host's part: what the map's actions hang on the map scene: the marker window (WindowActionToObject, with
// the hold-to-inspect button and its progress line), the action handler and the result windows (the cache's
// reward, messages), the window that founds a place and builds one up, the nearby objects' list with the
// distance readout of the tracked one, the day tasks' button (its windows are the GlobalGameController's), and
// the revival for an ad. Their buttons go in the map's row.
using Assets.AR_RPG.Scripts.Ads;
using Assets.AR_RPG.Scripts.ArScene;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Map3d.Windows.ActionToObject;
using Assets.AR_RPG.Scripts.Map3d.Windows.CreatePowerPlace;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Quests;
using Assets.AR_RPG.Scripts.UI.Window.NearObjects;
using UnityEngine;
using UnityEngine.UI;
using ThingList = Assets.AR_RPG.Scripts.Map3d.Windows.ThingScroller.ThingScroller;
using ThingListItem = Assets.AR_RPG.Scripts.Map3d.Windows.ThingScroller.ThingScrollerItem;

namespace Player
{
    public static partial class Boot
    {
        /// <summary>The windows and buttons of the map's actions; sets the Map3dScene's handlers.</summary>
        static void BuildMapActions(MapSceneParts map)
        {
            var layer = Ui.Node(map.windows, "MapActions").transform;
            var message = Ui.ModalQuestion<ModalQuestionWindow>(layer, "ActionMessage");
            var network = Ui.Add<NetworkCommands>(layer, "ActionNetwork");
            network.modalWindow = message;
            network.waitIndicator = BuildWaitIndicator(network.transform, "ActionWait", "Please wait…");

            var results = Ui.Add<WindowSuccessActionObject>(layer, "ActionResults");
            results.modalQuestionWindow = message;
            results.windowCacheSuccess = BuildCacheWindow(layer);

            var placeWindow = BuildPlaceWindow(layer, map, network, message);
            var handler = Ui.Add<ActionToObjectHandler>(layer, "ActionHandler");
            handler.networkMapHandler = network;
            handler.windowSuccessActionObject = results;
            handler.windowCreatePowerPlace = placeWindow;

            var markerWindow = BuildMarkerWindow(layer, map, handler, placeWindow, message);
            map.scene.windowActionToObject = markerWindow;
            map.scene.windowSuccessActionObject = results;
            map.scene.actionToObjectHandler = handler;

            var near = BuildNearObjects(layer, map);
            var row = Ui.Node(map.buttons, "ActionButtons").transform;
            Ui.Button(row, "Nearby", "Nearby", near, "OnShowNearestObjects");
            Ui.Button(row, "FoundPlace", "Found a place", placeWindow, "OnStartCreateClotNoOffset");

            var quests = Ui.Button(row, "Quests", "Quests", null, null);
            var indicator = quests.gameObject.AddComponent<QuestsButtonIndicator>();
            indicator.rootMark = Ui.Text(quests.transform, "QuestsMark", "!").transform;
            quests.onClick.AddPersistentListener(indicator, "OnPressButton");

            var revive = BuildResurrection(layer, network);
            Ui.Button(row, "Revive", "Revive", revive, "OnStartResurrection");
            Ui.Button(row, "ArView", "AR", map.scene, "ShowAR");

            // Messages draw over the other windows.
            message.transform.SetAsLastSibling();
        }

        // ---- the marker window ----

        static WindowActionToObject BuildMarkerWindow(Transform parent, MapSceneParts map, ActionToObjectHandler handler,
            WindowCreatePowerPlace placeWindow, ModalQuestionWindow message)
        {
            var window = Window<WindowActionToObject>(parent, "MarkerWindow", null);
            var w = window.rootWindow;
            window.headerText = Ui.Text(w, "MarkerTitle");
            window.rootAvatar = Ui.Node(w, "MarkerAvatar").transform;
            window.avatarImage = Ui.Image(window.rootAvatar, "Avatar");
            var content = Ui.Node(w, "MarkerContent").transform;
            window.description = Ui.Text(content, "MarkerInfo");
            window.descriptionAndProgress = Ui.Text(content, "MarkerStatus");
            window.progressLine = Ui.ProgressLine(content, "HoldProgress");
            window.pressedButton = HoldButton(w, "MarkerAction", "");
            window.rootButton = window.pressedButton;
            window.buttonText = window.pressedButton.GetComponentInChildren<Text>(true);
            Ui.Button(w, "MarkerClose", "Close", window, "OnPressButtonClose");

            window.autosizeContent = window.gameObject.AddComponent<AutosizeContent>();
            window.autosizeContent.canvasScaler = window.gameObject.AddComponent<CanvasScaler>();
            window.autosizeContent.backgroundSize = (RectTransform)w;
            window.autosizeContent.itemsRect = (RectTransform)content;
            window.autosizeContent.contentScrollerRoot = (RectTransform)content;

            window.actionToObjectHandler = handler;
            window.windowCreatePowerPlace = placeWindow;
            window.modalQuestionWindow = message;
            window.mapMarkers = map.markers;
            return window;
        }

        /// <summary>The cache's reward: gold and things, or "nothing found".</summary>
        static WindowCacheSuccess BuildCacheWindow(Transform parent)
        {
            var window = Window<WindowCacheSuccess>(parent, "CacheWindow", null);
            var w = window.rootWindow;
            window.headerRoot = Ui.Text(w, "CacheFound", "You found").transform;
            window.labelNothingFound = Ui.Text(w, "CacheEmpty", "Nothing found").transform;
            window.labelGold = Ui.Node(w, "CacheGold").transform;
            Ui.Text(window.labelGold, "GoldLabel", "Gold:");
            window.goldCountText = Ui.Text(window.labelGold, "Gold");
            window.thingsRoot = Ui.Node(w, "CacheThings").transform;
            Transform thing;
            using (PlayerLoop.AssetScope()) thing = ThingItemPrefab();
            window.thingScroller = Scroller<ThingList, ThingListItem>(window.thingsRoot, "CacheThingList", thing);
            Ui.Button(w, "CacheOk", "OK", window, "OnPressClose");
            return window;
        }

        // ---- founding and building up a place ----

        static WindowCreatePowerPlace BuildPlaceWindow(Transform parent, MapSceneParts map, NetworkCommands network, ModalQuestionWindow message)
        {
            var window = Window<WindowCreatePowerPlace>(parent, "PlaceWindow", null);
            var w = window.rootWindow;

            var create = Ui.Add<CreateClotController>(w, "Foundation");
            Ui.Text(create.transform, "FoundationTitle", "Found a place of power");
            Transform createRow, addRow;
            using (PlayerLoop.AssetScope())
            {
                createRow = Ui.Add<CreateClotScrollerItem>(null, "Material").transform;
                var item = createRow.GetComponent<CreateClotScrollerItem>();
                item.imageItem = Ui.Image(createRow, "Icon");
                item.textName = Ui.Text(createRow, "Name");
                item.textCountItem = Ui.Text(createRow, "Count");

                addRow = Ui.Add<AddThingsToClocScrollerItem>(null, "Contribution").transform;
                var add = addRow.GetComponent<AddThingsToClocScrollerItem>();
                add.imageItem = Ui.Image(addRow, "Icon");
                add.textName = Ui.Text(addRow, "Name");
                add.textCountItem = Ui.Text(addRow, "Count");
                add.buttonsIncDec = CountBox(addRow, "Give");
            }
            create.clotScroller = Scroller<CreateClotScroller, CreateClotScrollerItem>(create.transform, "FoundationThings", createRow);
            create.textYouNeadThings = Ui.Text(create.transform, "NeedThings", "Not all the things are in your bag.").transform;
            create.buttonCreate = Ui.Button(create.transform, "CreatePlace", "Found", create, "OnPressButtonCreate").transform;
            create.networkCommands = network;
            create.infoWindow = message;
            create.windowRoot = window;
            create.playerCharacterMarker = map.player;
            create.stringClotCreateL = new LString { term = "Common/clot_created" };
            window.createClotController = create;

            var build = Ui.Add<AddThingsToClotController>(w, "Construction");
            Ui.Text(build.transform, "ConstructionTitle", "Build up the place");
            build.textDistance = Ui.Text(build.transform, "ConstructionDistance");
            build.scroller = Scroller<AddThingsToClocScroller, AddThingsToClocScrollerItem>(build.transform, "ConstructionThings", addRow);
            build.labelIsFar = Ui.Text(build.transform, "ConstructionTooFar", "Too far").transform;
            build.buttonRoot = Ui.Button(build.transform, "Contribute", "Give", build, "OnSendAddThings").transform;
            build.networkCommands = network;
            build.windowRoot = window;
            build.mapMarkers = map.markers;
            window.addThingsToClotController = build;

            Ui.Button(w, "PlaceClose", "Close", window, "OnPressClose");
            return window;
        }

        // ---- nearby objects ----

        static NearObjectsController BuildNearObjects(Transform parent, MapSceneParts map)
        {
            var window = Window<WindowNearObjects>(parent, "NearWindow", "Nearby");
            var w = window.rootWindow;
            var tabs = Ui.Add<NearObjectsSwitcherFilterList>(w, "NearTabs");
            Tab(tabs.transform, "Places", NearObjectsButtonFilterSwitch.ButtonType.PowerPlace);
            Tab(tabs.transform, "Stashes", NearObjectsButtonFilterSwitch.ButtonType.Stach);
            window.nearObjectsSwitcherFilterList = tabs;

            Transform row;
            using (PlayerLoop.AssetScope()) row = NearObjectRowPrefab();
            var list = Scroller<NearObjectsScroller, NearObjectItem>(w, "NearList", row);
            list.rectShow = list.gameObject.AddComponent<RectMask2D>();
            list.scrollRect = list.gameObject.AddComponent<ScrollRect>();
            window.nearObjectsScroller = list;
            Ui.Button(w, "NearClose", "Close", window, "OnPressClose");

            // The tracked object's distance, over the map while one is tracked.
            var readout = Ui.Add<NearObjectsDistanceSelectObject>(map.gui, "Tracking");
            readout.root = Ui.Node(readout.transform, "TrackedObject", false).transform;
            readout.textDistance = Ui.Text(readout.root, "TrackedDistance");

            var near = Ui.Add<NearObjectsController>(parent, "NearObjects");
            near.windowNearObjects = window;
            near.playerCharacterMarker = map.player;
            near.nearObjectsDistanceSelectObject = readout;
            return near;
        }

        static void Tab(Transform parent, string name, NearObjectsButtonFilterSwitch.ButtonType type)
        {
            var button = Ui.Button(parent, name, name, null, null);
            var tab = button.gameObject.AddComponent<NearObjectsButtonFilterSwitch>();
            tab.button = button;
            tab.itemType = type;
        }

        /// <summary>A row of the nearby list: a button that selects it, with its picture, text and marks.</summary>
        static Transform NearObjectRowPrefab()
        {
            var button = Ui.Button(null, "NearObject", "", null, null);
            Object.DestroyImmediate(button.GetComponentInChildren<Text>(true).gameObject);
            var item = button.gameObject.AddComponent<NearObjectItem>();
            button.onClick.AddPersistentListener(item, "OnPressMy");
            var t = button.transform;
            item.rectTransform = (RectTransform)t;
            item.canvasGroup = button.gameObject.AddComponent<CanvasGroup>();
            item.imageItem = Ui.Image(t, "Icon");
            item.textDescription = Ui.Text(t, "NearInfo");
            item.selectImage = Ui.Image(t, "Selected");
            item.selectCompas = Ui.Image(t, "Compass");
            item.coinRoot = Ui.Text(t, "KeeperCoin", "(yours)").transform;
            item.spriteStashForest = BlankSprite("StashForest");
            item.spriteStashCave = BlankSprite("StashCave");
            item.spriteStashRift = BlankSprite("StashRift");
            item.spriteNoSetPowerPlace = BlankSprite("PlaceNoKeeper");
            item.spriteBluePowerPlace = BlankSprite("PlaceHunter");
            item.spriteGreenPowerPlace = BlankSprite("PlaceWitch");
            item.spriteOrangePowerPlace = BlankSprite("PlaceWerewolf");
            item.spriteRedPowerPlace = BlankSprite("PlaceVampire");
            item.spriteClotPlace = BlankSprite("PlaceClot");
            return t;
        }

        // ---- revival for an ad ----

        static ResurrectionForAdvertising BuildResurrection(Transform parent, NetworkCommands network)
        {
            var window = Window<ResurrectionForAdvertisingWindow>(parent, "ReviveWindow", null);
            var w = window.rootWindow;
            window.textLabel = Ui.Text(w, "ReviveText");
            window.butttonPlayAds = Ui.Button(w, "WatchAd", "Watch an ad", null, null);
            window.buttonTimer = Ui.Node(w, "ReviveTimer").transform;
            Ui.Text(window.buttonTimer, "ReviveWaitLabel", "Next ad in");
            window.textTimer = Ui.Text(window.buttonTimer, "ReviveWait");
            window.buttonIsOverLimit = Ui.Button(w, "AdsOverLimit", "No more ads today", null, null);
            Ui.Button(w, "ReviveClose", "Close", window, "OnPressClose");

            var revive = Ui.Add<ResurrectionForAdvertising>(parent, "Resurrection");
            revive.adImpl = Ui.Add<UnityAds>(revive.transform, "ReviveAds");
            revive.network = network;
            revive.resurrectionWindow = window;
            revive.textFirstDeadL = new LString { term = "Common/resurrection_first_dead" };
            revive.textPressAvatarL = new LString { term = "Common/resurrection_for_ad" };
            return revive;
        }
    }
}
