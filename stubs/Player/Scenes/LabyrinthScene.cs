// The host's part: the labyrinth's scenes. "LabyrinthsList" (the map's Labyrinths button opens it): the
// labyrinths the server lists, a tap enters one or, without its key, tells which key it needs. "Labyrinth": the
// player's avatar (moved by the move stick's axes relative to the camera rig, with the trigger that finds what it
// stands at), the camera rig, the sticks, the time left, the gate key count, the Use and Exit buttons, the loot,
// unlock and question windows; it loads the map beside it. "LabyrinthMap1": the level's map, made as the map
// editor made it, by LabyrinthConstructor from the map's text (below), its chests and monster bound by
// LabyrinthGround. The art is blank: walls, chests, the monster and the gate are boxes one cell wide.
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.ArenasList;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.UI;
using Assets.AR_RPG.Scripts.Utils.AnimationToTime;
using Assets.Labyrinth.Scripts.Labyrinth;
using Assets.Labyrinth.Scripts.Labyrinth.MapScene;
using Assets.Labyrinth.Scripts.Labyrinth.Objects;
using Assets.Scripts.Editor;
using Scripts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public static partial class Boot
    {
        /// <summary>The map of level 1 as the map editor saves it (LabyrinthMapSaveLoad): a row a line, from y = 0,
        /// each cell "id*angle" (-1 empty, 1 wall, 2 the start, 3 a monster, 4 a chest, 5 the gate). Cell (x, y) is at
        /// x east, y north. From the start (2,1): the chest one cell west, the locked chest one east, the monster two
        /// north, the gate four north.</summary>
        public const string LabyrinthMap1 =
            "/-StartMap-/\n" +
            "1*0,1*0,1*0,1*0,1*0\n" +
            "1*0,4*0,2*0,4*0,1*0\n" +
            "1*0,-1*0,-1*0,-1*0,1*0\n" +
            "1*0,-1*0,3*0,-1*0,1*0\n" +
            "1*0,-1*0,-1*0,-1*0,1*0\n" +
            "1*0,1*0,5*0,1*0,1*0\n" +
            "/-EndMap-/\n";

        static void RegisterLabyrinth()
        {
            SceneManager.RegisterBuilder(Scenes.LabyrinthsList, BuildLabyrinthsListScene);
            SceneManager.RegisterBuilder(Scenes.Labyrinth, BuildLabyrinthScene);
            SceneManager.RegisterBuilder("LabyrinthMap1", () => BuildLabyrinthMap("LabyrinthMap1", LabyrinthMap1));
        }

        /// <summary>The move stick held at (x, y), each -1 to 1 (the Player's "move" command): the touch that
        /// Crossinput turns into the axes CharacterMove reads.</summary>
        public static void Move(float x, float y)
        {
            var sticks = Object.FindObjectOfType<Crossinput>();
            if (sticks != null) sticks.leftController.SetTouchPosition(new Vector2(x, y));
        }

        /// <summary>The map's button to the labyrinths.</summary>
        static void BuildLabyrinthButton(MapSceneParts map)
        {
            var loader = Ui.Node(map.buttons, "LabyrinthsButton").AddComponent<SceneLoader>();
            Ui.Button(loader.transform, "Labyrinths", "Labyrinths", loader, "OpenScene", Scenes.LabyrinthsList);
        }

        // ---- the list ----

        static void BuildLabyrinthsListScene()
        {
            var root = Ui.Root(Scenes.LabyrinthsList);
            var t = root.transform;
            Ui.Add<EventSystem>(t, "EventSystem");
            Ui.Text(t, "Title", "Labyrinths");
            var main = Ui.Add<LabyrinthsListMain>(t, "LabyrinthsListMain", false);

            var message = Ui.ModalQuestion<ModalQuestionWindow>(t, "LabyrinthsMessage");
            main.networkCommands = main.gameObject.AddComponent<NetworkCommands>();
            main.networkCommands.modalWindow = message;
            main.networkCommands.waitIndicator = BuildWaitIndicator(t, "LabyrinthsWait", "Please wait…");

            // The list, pulled down to refresh; each labyrinth's picture by its template id.
            var pull = Ui.PullScroll(t, "LabyrinthScroll");
            main.scrollRectPullUpdate = pull;
            main.scroller = Ui.Add<LabyrinthsListScroller>(pull.transform, "LabyrinthList");
            main.scroller.rootItems = Ui.Node(main.scroller.transform, "Items").transform;
            main.scroller.initPoolSize = 2;
            using (PlayerLoop.AssetScope()) main.scroller.itemPrefab = LabyrinthRowPrefab();
            var images = Ui.Add<LabyrinthsListImages>(t, "LabyrinthImages");
            images.imageKeyToLabyrinths = new[]
            {
                new LabyrinthsListImages.ImageKeyToLabyrinth { labyrinthId = "labyrinth_1", labyrinths = BlankSprite("Labyrinth1"), key = BlankSprite("LabyrinthKey1") },
            };
            SetSerialized(main.scroller, "labyrinthsListImages", images);
            Ui.Button(t, "Back", "Back", root.AddComponent<SceneLoader>(), "OpenScene", Scenes.Map3d);

            var needKey = Window<LabyrinthsListWindowYouNeedKey>(t, "NeedKeyWindow", "A key is needed");
            needKey.imageItem = Ui.Image(needKey.rootWindow, "KeyPicture");
            needKey.imageItem.sprite = BlankSprite("Key");
            needKey.needKeyText = Ui.Text(needKey.rootWindow, "NeedKey");
            Ui.Button(needKey.rootWindow, "NeedKeyClose", "Close", needKey, "OnPressClose");
            main.labyrinthsListWindowYouNeedKey = needKey;

            message.transform.SetAsLastSibling();
            Ui.Activate();
            // On last, once the window and the list it drives have woken.
            main.gameObject.SetActive(true);
        }

        /// <summary>A row: the labyrinth's picture and key, its name and level, "Completed" for one done; a tap enters.</summary>
        static Transform LabyrinthRowPrefab()
        {
            var row = new GameObject("LabyrinthRow", typeof(RectTransform));
            var item = row.AddComponent<LabyrinthsListScrollerItem>();
            item.buttonPressItem = row.AddComponent<Button>();
            item.buttonPressItem.targetGraphic = row.AddComponent<Image>();
            item.buttonPressItem.onClick.AddPersistentListener(item, "OnPressMy");
            item.labyrinthImage = Ui.Image(row.transform, "Picture");
            item.keyImage = Ui.Image(row.transform, "Key");
            item.textLabel = Ui.Text(row.transform, "Name");
            item.levelLabel = Ui.Text(row.transform, "Level");
            item.labelComplite = Ui.Text(row.transform, "Completed", "Completed");
            item.labelComplite.gameObject.SetActive(false);
            return row.transform;
        }

        // ---- the labyrinth ----

        static void BuildLabyrinthScene()
        {
            var root = Ui.Root(Scenes.Labyrinth);
            var t = root.transform;
            Ui.Add<EventSystem>(t, "EventSystem");
            var main = root.AddComponent<LabyrinthMain>();
            var network = Ui.Add<NetworkCommands>(t, "LabyrinthNetwork");
            network.waitIndicator = BuildWaitIndicator(t, "LabyrinthWait", "Please wait…");

            // ---- the avatar: moved by CharacterMove, its model made per fraction and sex, its trigger ----
            var avatar = Node3d(t, "Avatar");
            var player = avatar.AddComponent<LabyrinthPlayer>();
            var move = avatar.AddComponent<CharacterMove>();
            var trigger = avatar.AddComponent<EnterColliderTriger>();
            var sphere = avatar.AddComponent<SphereCollider>();
            sphere.isTrigger = true;
            sphere.radius = 0.3f;
            trigger.colliderSet = sphere;
            var models = Ui.Add<LabyrinthModelsCollection>(t, "LabyrinthModels");
            var list = new System.Collections.Generic.List<LabyrinthModelsCollection.Model>();
            foreach (var configuration in CharacterModels().modelsAssets)
                list.Add(new LabyrinthModelsCollection.Model { prefab = configuration.normalModelPrefab.transform, fraction = configuration.fraction, sex = configuration.sex });
            SetSerialized(models, "models", list.ToArray());

            // ---- the camera rig over the avatar, turned by the turn stick ----
            var rig = Node3d(t, "CameraRig").AddComponent<CameraRotate>();
            rig.ball = avatar.transform;
            rig.turnSpeed = 90f;
            var camera = Node3d(rig.transform, "LabyrinthCamera");
            camera.transform.localPosition = new Vector3(0f, 6f, -4f);
            camera.transform.localRotation = Quaternion.Euler(55f, 0f, 0f);
            camera.AddComponent<Camera>();
            move.cameraRotate = rig;

            // ---- the GUI: the sticks, the time left, the gate key, where the avatar is, Use and Exit ----
            var gui = Ui.Node(t, "LabyrinthGui").transform;
            gui.gameObject.AddComponent<Canvas>();
            var sticks = Ui.Add<Crossinput>(gui, "Sticks");
            sticks.leftController = Ui.Add<SimpleTouchController>(sticks.transform, "MoveStick");
            sticks.rightController = Ui.Add<SimpleTouchController>(sticks.transform, "TurnStick");
            var timer = Ui.Add<LabyrinthTimer>(gui, "Timer");
            timer.textInTimer = Ui.Text(timer.transform, "TimeLeft");
            var gateKey = Ui.Add<LabyrinthImageKey>(gui, "GateKey");
            SetSerialized(gateKey, "label", Ui.Text(gateKey.transform, "GateKeys"));
            var cell = Ui.Add<LabyrinthCellReading>(gui, "Where");
            cell.avatar = avatar.transform;
            cell.text = Ui.Text(cell.transform, "Cell");
            var use = Ui.Button(gui, "Use", "Use", player, "OnPressUse");
            Ui.Button(gui, "Exit", "Exit", main, "OnExit");

            // ---- the windows: the loot, the locked chest, the questions and errors ----
            var windows = Ui.Node(t, "LabyrinthWindows").transform;
            var loot = RewardWindow(windows, "Loot");
            var unlock = Window<LabyrinthWindowUnlockChest>(windows, "UnlockChestWindow", "The chest is locked");
            Ui.Text(unlock.rootWindow, "UnlockHint", "A chest opening spell opens it. You have:");
            var count = Ui.Add<LabyrinthCountMagicKeyOpenChest>(unlock.rootWindow, "Spells");
            SetSerialized(count, "label", Ui.Text(count.transform, "SpellCount"));
            unlock.usingButton = Ui.Button(unlock.rootWindow, "UseSpell", "Use the spell", unlock, "OnPressButton");
            Ui.Button(unlock.rootWindow, "UnlockChestClose", "Close", unlock, "OnPressClose");
            var message = Ui.ModalQuestion<ModalQuestionWindow>(windows, "LabyrinthMessage");
            network.modalWindow = message;

            SetSerialized(player, "enterColliderTriger", trigger);
            SetSerialized(player, "buttonUse", use);
            SetSerialized(player, "modelCollections", models);
            SetSerialized(player, "rootModel", Node3d(avatar.transform, "Model").transform);
            SetSerialized(player, "characterMove", move);
            SetSerialized(player, "cameraRotate", rig);
            SetSerialized(player, "networkCommands", network);
            SetSerialized(player, "labyrinthWindowUnlockChest", unlock);
            player.windowCacheSuccess = loot;

            SetSerialized(main, "networkCommands", network);
            SetSerialized(main, "labyrinthPlayer", player);
            SetSerialized(main, "labyrinthTimer", timer);
            SetSerialized(main, "gateCountKeyText", gateKey);
            SetSerialized(main, "windowExitQuestion", message);
            Ui.Activate();
        }

        // ---- the map ----

        /// <summary>A level's map. The map editor made the scene: LabyrinthConstructor built the objects from the map's
        /// text, and the scene keeps them (and the constructor, which rebuilds only when its offset is changed). The
        /// editor runs no Awake, so its objects are taken inactive and switched on as the saved scene holds them.</summary>
        static void BuildLabyrinthMap(string name, string mapText)
        {
            var root = Ui.Root(name);
            var ground = root.AddComponent<LabyrinthGround>();
            ground.rootMap = Node3d(root.transform, "Map").transform;
            var constructor = root.AddComponent<LabyrinthConstructor>();
            constructor.labyrinthObjectsAsset = LabyrinthObjects(false);
            constructor.mapText = new TextAsset(mapText);
            constructor.rootMap = ground.rootMap;
            constructor.CreateMap(LabyrinthMapSaveLoad.ParseMapText(mapText.Split('\n')));
            foreach (Transform labyrinthObject in ground.rootMap) labyrinthObject.gameObject.SetActive(true);
            Ui.Activate();
        }

        /// <summary>The map editor's objects (LabyrinthObjectsAsset): a wall, the start, a monster, a chest with its
        /// opening animation, the gate; each but the start a box one cell wide that the avatar's trigger meets.</summary>
        public static LabyrinthObjectsAsset LabyrinthObjects(bool active)
        {
            using (PlayerLoop.AssetScope())
            {
                var asset = ScriptableObject.CreateInstance<LabyrinthObjectsAsset>();
                asset.labyrinthObjects = new LabyrinthObject[]
                {
                    LabyrinthObjectPrefab<Wall>("Wall", true, active),
                    LabyrinthObjectPrefab<StartPlayerPoint>("StartPlayerPoint", false, active),
                    LabyrinthObjectPrefab<Enemy>("Enemy", true, active),
                    LabyrinthObjectPrefab<Chest>("Chest", true, active),
                    LabyrinthObjectPrefab<Gate>("Gate", true, active),
                };
                var chest = (Chest)asset.labyrinthObjects[3];
                chest.animationOpenChest = chest.gameObject.AddComponent<AnimationToTime>();
                chest.animationOpenChest.animator = chest.gameObject.AddComponent<Animator>();
                chest.animationOpenChest.animationName = "Open";
                return asset;
            }
        }

        static T LabyrinthObjectPrefab<T>(string name, bool box, bool active) where T : LabyrinthObject
        {
            var prefab = new GameObject(name);
            var labyrinthObject = prefab.AddComponent<T>();
            labyrinthObject.nameTypeObject = name;
            labyrinthObject.spriteInMapEditor = BlankSprite(name);
            if (box) prefab.AddComponent<BoxCollider>();
            prefab.SetActive(active);
            return labyrinthObject;
        }
    }

    /// <summary>The host's part: where the avatar stands, as the cell of the map ("2,1"; x east, y north).</summary>
    public class LabyrinthCellReading : MonoBehaviour
    {
        public Transform avatar;
        public Text text;

        void Update()
        {
            var p = avatar.position;
            text.text = Mathf.RoundToInt(p.x) + "," + Mathf.RoundToInt(p.z);
        }
    }
}
