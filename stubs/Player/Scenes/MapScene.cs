// The host's part: the "Map3dScene" scene, where the login and the creator lead and where the game
// returns from the other scenes: the tiled map with its camera and gestures, the markers and their pools
// (character models, power places, stashes), the player's marker following the GPS, the scene's own
// controllers (re-entry through Map3dUploadScene, the screen status, attacks) and the map's GUI with the
// debug tools. Other areas hang their buttons, panels and windows on it, each by one line in BuildMapScene
// that calls their own builder with the MapSceneParts.
using System.Collections.Generic;
using System.Globalization;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.ArScene;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.DebugTools;
using Assets.AR_RPG.Scripts.Map3d.GestureRecognition;
using Assets.AR_RPG.Scripts.Map3d.Objects.Character;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.Map3d.PoolObjects;
using Assets.AR_RPG.Scripts.Map3d.SwitchMaterials;
using Assets.AR_RPG.Scripts.NewMap;
using Assets.AR_RPG.Scripts.SceneDispatcher;
using Assets.AR_RPG.Scripts.Sfx;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Utils.AnimationToTime;
using Assets.AR_RPG.Scripts.Utils.Asset;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// What the map scene is built of, for the builders that add to it. Buttons go on <see cref="buttons"/>,
    /// panels and windows on <see cref="windows"/> (drawn over the map); a builder that owns one of the
    /// Map3dScene's handlers sets it on <see cref="scene"/> (windowActionToObject, windowSuccessActionObject,
    /// actionToObjectHandler), and the AR view fills <see cref="ar"/>, which the map already shows and hides.
    /// </summary>
    public class MapSceneParts
    {
        /// <summary>The scene's root: hidden while another scene is shown over the kept map.</summary>
        public GameObject root;
        public Map3dScene scene;
        public MapMarkers markers;
        public PlayerCharacterMarker player;
        public MapComponent map;
        public Camera camera;
        /// <summary>The map's canvas.</summary>
        public Transform gui;
        /// <summary>The row of the map's buttons.</summary>
        public Transform buttons;
        /// <summary>Panels and windows over the map, drawn after the buttons.</summary>
        public Transform windows;
        /// <summary>The AR view (hidden while the map shows): its component, with the map's markers and its ground.</summary>
        public ArComponent ar;
        /// <summary>The character models every marker of a player takes (shared by the map's pools).</summary>
        public ModelsAssets models;
    }

    public static partial class Boot
    {
        /// <summary>The tile URL template (MapTilesDownloader.workUrl): the game's own tile host, whose path
        /// the server stand-in serves.</summary>
        public const string MapTilesUrl = "https://tiles.game.example/tiles/{zoom}/{x}/{y}.png";

        /// <summary>The layer of the ground under the tiles, which the map's drag casts its ray on.</summary>
        const int TilesLayer = 8;

        static ModelsAssets characterModels;

        static void RegisterMap()
        {
            SceneManager.RegisterBuilder("Map3dScene", BuildMapScene);
        }

        static void BuildMapScene()
        {
            var map = BuildMapParts();
            BuildMapDebugTools(map);
            // Other areas' buttons, panels and windows, one line each:
            BuildMetaHud(map);
            BuildSocialButtons(map);
            BuildEconomyHud(map);
            BuildAccountHud(map.root.transform);
            BuildArenaButton(map);
            BuildLabyrinthButton(map);
            BuildMapActions(map); BuildMapActionsAr(map);
            BuildMapTutorial(map);

            Ui.Activate();
        }

        /// <summary>The map itself; its parts wake in this order: models and pools first (the player's
        /// marker takes its model from them in Awake), then the map, the markers, the camera and the GUI.</summary>
        static MapSceneParts BuildMapParts()
        {
            var map = new MapSceneParts();
            map.root = Ui.Root("Map3dScene");
            var root = map.root.transform;

            // Kept loaded while another scene is shown: LoadScene hides and shows it through Map3dUploadScene.
            var upload = map.root.AddComponent<Map3dUploadScene>();
            var dontUpload = map.root.AddComponent<DontUploadSceneController>();
            dontUpload.sceneAction = upload;
            var status = map.root.AddComponent<SendStatusPlayer>();
            status.sendAwake = true;
            status.statusString = "map";
            upload.sendStatusPlayer = status;
            upload.unfrozenEvents = map.root.AddComponent<UnfrozenEvents>();
            upload.unfrozenEvents.events = new[] { "event.update_stat", "event.update_timed_effect", "event.place_update", "event.achievement_unlocked" };
            Ui.Add<EventSystem>(root, "EventSystem");

            // ---- the character models and the markers' pools ----
            map.models = CharacterModels();
            var pools = Node3d(root, "Pools").transform;
            var poolModels = Ui.Add<PoolModels>(pools, "PoolModels");
            poolModels.models = map.models;
            poolModels.initPoolSize = 1;
            poolModels.rootPools = poolModels.transform;
            var poolPlaces = Ui.Add<PoolPowerPlaceMarker>(pools, "PoolPlaces");
            using (PlayerLoop.AssetScope()) poolPlaces.prefPowerPlace = PowerPlacePrefab();
            poolPlaces.initPoolSize = 2;
            poolPlaces.rootPools = poolPlaces.transform;
            var poolStash = Ui.Add<PoolStash>(pools, "PoolStashes");
            poolStash.models = map.models;
            poolStash.initPoolSize = 1;
            poolStash.rootPools = poolStash.transform;

            // ---- the tiled map: the tiles, their pool and downloader, the ground the drag hits ----
            var mapObject = Node3d(root, "Map");
            var map3d = mapObject.AddComponent<Map3d>();
            map.map = mapObject.AddComponent<MapComponent>();
            map.map.zoom = 17;
            map.map.countTilesAround = 2;
            map.map.rootTiles = Node3d(mapObject.transform, "Tiles").transform;
            var downloader = mapObject.AddComponent<MapTilesDownloader>();
            downloader.workUrl = MapTilesUrl;
            downloader.maxLoadingThreads = 10;
            downloader.mapTilesFileChache = mapObject.AddComponent<MapTilesFileChache>();
            map.map.mapTilesDownloader = downloader;
            var tilesPool = Ui.Add<TilesPool>(mapObject.transform, "TilesPool");
            using (PlayerLoop.AssetScope()) tilesPool.prefab = TilePrefab();
            tilesPool.initPoolSize = 25;
            tilesPool.rootPool = tilesPool.transform;
            map.map.tilesPool = tilesPool;
            var ground = Node3d(mapObject.transform, "Ground");
            ground.layer = TilesLayer;
            ground.AddComponent<BoxCollider>().size = new Vector3(1000f, 0.01f, 1000f);

            // ---- the markers and the player's own ----
            var markersObject = Node3d(root, "Markers");
            map.markers = markersObject.AddComponent<MapMarkers>();
            map.markers.rootMarkers = markersObject.transform;
            map.markers.poolMarkers = poolPlaces;
            map.markers.poolModels = poolModels;
            map.markers.poolStash = poolStash;
            var updater = markersObject.AddComponent<MarkersUpdater>();
            updater.mapMarkers = map.markers;
            upload.markerUpdater = updater;
            upload.mapMarkers = map.markers;
            upload.mapComponent = map.map;

            var playerObject = Node3d(root, "Player");
            map.player = playerObject.AddComponent<PlayerCharacterMarker>();
            map.player.rootModel = Node3d(playerObject.transform, "Model").transform;
            map.player.pointCreatePowerPoint = Node3d(playerObject.transform, "PlacePoint").transform;
            map.player.poolModels = poolModels;
            map.markers.playerMarker = map.player;
            map3d.player = playerObject.transform;

            // ---- the camera over the player, and the gestures: pinch zoom, tap a marker, drag the map ----
            var cameraRoot = Node3d(root, "CameraRoot").transform;
            var cameraObject = Node3d(cameraRoot, "MapCamera");
            cameraObject.transform.localPosition = new Vector3(0f, 12f, 0f);
            cameraObject.transform.localRotation = Quaternion.Euler(90f, 180f, 0f);
            map.camera = cameraObject.AddComponent<Camera>();
            cameraObject.AddComponent<MapCamera>();
            map.markers.mapCamera = map.camera;
            map3d.cameraPlayer = cameraRoot;

            var gestures = Node3d(root, "Gestures");
            var recognition = gestures.AddComponent<GestureRecognitionController>();
            var scroll = gestures.AddComponent<ScrollMapController>();
            scroll.cameraRoot = cameraRoot;
            scroll.cameraMap = map.camera;
            scroll.map = map.map;
            scroll.rayTileMask = 1 << TilesLayer;
            var cameraControl = gestures.AddComponent<CameraControlGesture>();
            cameraControl.gestureRecognitionController = recognition;
            cameraControl.scrollMapController = scroll;
            cameraControl.mapMarkers = map.markers;
            cameraControl.playerCharacterMarker = map.player;
            cameraControl.cameraRoot = cameraRoot;
            cameraControl.zoomAnimation = NoAnimation(gestures);
            cameraControl.maxValue = 1f;
            var follow = gestures.AddComponent<PlayerMapController>();
            follow.playerCharacterMarker = map.player;
            follow.cameraControlGesture = cameraControl;

            // ---- the sky, the AR view (hidden while the map shows) and the scene's controller ----
            var sky = Node3d(root, "Sky");
            var dayNight = sky.AddComponent<DayNightSwitcher>();
            dayNight.dayGroundSkybox = new Material((Shader)null) { name = "DaySkybox" };
            dayNight.nightGroundSkybox = new Material((Shader)null) { name = "NightSkybox" };
            dayNight.dayLight = Node3d(sky.transform, "DayLight").transform;
            dayNight.nightLight = Node3d(sky.transform, "NightLight").transform;

            map.ar = BuildMapArView(map, root, dayNight);

            map.scene = map.root.AddComponent<Map3dScene>();
            map.scene.map3d = map3d;
            map.scene.mapMarkers = map.markers;
            map.scene.arComponent = map.ar;
            map.scene.dayNightSwitcher = dayNight;
            map.scene.attacksHandler = map.root.AddComponent<AttacksHandler>();
            map.scene.cameraControl = cameraControl;
            map.scene.eventSystem = map.root.GetComponentInChildren<EventSystem>(true);
            map.scene.animatioMapZoom = NoAnimation(cameraObject);

            // ---- the map's GUI: the buttons' row, the AR view's GUI (hidden), the windows' layer ----
            map.gui = Ui.Node(root, "MapGui").transform;
            map.gui.gameObject.AddComponent<Canvas>();
            map.buttons = Ui.Node(map.gui, "MapButtons").transform;
            Ui.Button(map.buttons, "Follow", "Follow me", follow, "OnPressButtonChangeFallow");
            map.scene.arGuiRoot = Ui.Node(map.gui, "ArGui", false).transform;
            map.scene.arAimRoot = Ui.Node(map.gui, "ArAim", false).transform;
            var guiAnimator = map.gui.gameObject.AddComponent<Map3dGuiAnimator>();
            guiAnimator.animationHide = NoAnimation(map.gui.gameObject);
            map.scene.map3dGuiAnimator = guiAnimator;
            map.windows = Ui.Node(map.gui, "MapWindows").transform;
            return map;
        }

        /// <summary>The AR view's own part that the map needs to hide it (Map3dScene.Start) and show it: the
        /// component with the map's markers, its ground and the ground switch. The AR view's builder adds its
        /// camera, aim, bubble and use button to map.ar.</summary>
        static ArComponent BuildMapArView(MapSceneParts map, Transform root, DayNightSwitcher dayNight)
        {
            var ar = Ui.Add<ArComponent>(root, "ArView", false);
            ar.mapMarkers = map.markers;
            ar.playerCharacterMarker = map.player;
            ar.arGroundSwitch = ar.gameObject.AddComponent<ArGroundSwitch>();
            ar.arGroundSwitch.vrCamera = Node3d(ar.transform, "VrCamera").transform;
            ar.arGroundSwitch.gyroCamera = Node3d(ar.transform, "GyroCamera").AddComponent<Camera>();
            var ground = Node3d(ar.transform, "ArGround").AddComponent<ArGround>();
            ground.dayNightSwitcher = dayNight;
            ground.rootGround = ground.transform;
            ground.groundMeshs = new MeshRenderer[0];
            ground.textureNames = new string[0];
            ar.arGroundSwitch.arGround = ground;
            return ar;
        }

        // ---- the debug tools (debug builds only): fake GPS, moving it, a recorded track, the info overlay ----

        static void BuildMapDebugTools(MapSceneParts map)
        {
            var debug = Ui.Node(map.gui, "Debug").transform;
            debug.gameObject.AddComponent<HideIsNoDebug>();
            var tools = Ui.Node(debug, "DebugTools", false);
            var open = Ui.Add<Toggle>(debug, "DebugToggle");
            Ui.Text(open.transform, "Label", "Debug");
            open.isOn = false;
            open.onValueChanged.AddPersistentListener(tools, "SetActive");
            var t = tools.transform;

            var fakeGps = Ui.Button(t, "FakeGps", "", null, null);
            var fakeGpsButton = fakeGps.gameObject.AddComponent<FakeGpsButton>();
            fakeGpsButton.button = fakeGps;
            fakeGpsButton.textInfo = fakeGps.GetComponentInChildren<Text>(true);

            var moves = Ui.Add<MoveButtons>(t, "MoveButtons");
            moves.pressUp = HoldButton(moves.transform, "MoveNorth", "N");
            moves.pressDown = HoldButton(moves.transform, "MoveSouth", "S");
            moves.pressLeft = HoldButton(moves.transform, "MoveWest", "W");
            moves.pressRight = HoldButton(moves.transform, "MoveEast", "E");

            // A walk north from where the fake GPS starts, one point a second; it takes over the fake GPS
            // from the moment it is switched on.
            var track = Node3d(t, "GpsTrack", false).AddComponent<DebugGpsTrack>();
            var fake = AccessController<PositionGPSController>.instance.fakeGpsCoordinates;
            var points = new List<string>();
            for (int i = 0; i < 10; i++)
                points.Add((fake.latitude + i * 0.00005).ToString("R", CultureInfo.InvariantCulture) + "_" + fake.longitude.ToString("R", CultureInfo.InvariantCulture));
            track.textTrack = new TextAsset(string.Join("\n", points));
            track.time = 1f;
            Ui.Button(t, "PlayGpsTrack", "Walk the track", track.gameObject, "SetActive", true);

            Ui.Button(t, "DayNight", "Day / night", map.scene.dayNightSwitcher, "OnEditorSwitchDayNight");

            var info = Ui.Add<DebugInfo>(t, "DebugInfo");
            info.text = Ui.Text(info.transform, "Info");
            info.markers = map.markers;
            info.playerCharacterMarker = map.player;
            var fps = Ui.Text(t, "Fps");
            fps.gameObject.AddComponent<FPS>();
            fps.gameObject.AddComponent<SetFps>().fps = 30;
        }

        /// <summary>A button that reports press and release (PressedButton plays its own click, so it
        /// carries the ButtonSound it turns off).</summary>
        static PressedButton HoldButton(Transform parent, string name, string label)
        {
            var button = Ui.Add<PressedButton>(parent, name);
            button.targetGraphic = button.gameObject.AddComponent<Image>();
            button.gameObject.AddComponent<ButtonSound>();
            Ui.Text(button.transform, "Label", label);
            return button;
        }

        // ---- the prefabs (built as assets; the pools instantiate them) ----

        /// <summary>One map tile: a quad that shows its downloaded image, lying flat.</summary>
        static Transform TilePrefab()
        {
            var tile = new GameObject("Tile");
            tile.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
            var tileNew = tile.AddComponent<TileNew>();
            tileNew.meshFilter = tile.AddComponent<MeshFilter>();
            tileNew.rendererTile = tile.AddComponent<MeshRenderer>();
            tileNew.rendererTile.sharedMaterial = new Material((Shader)null) { name = "Tile", color = new Color(0.85f, 0.85f, 0.8f) };
            return tile.transform;
        }

        /// <summary>A power place: its model's animator, the keeper's flag, one effect per fraction, the coin
        /// of its keepers, and the looks it switches between when another marker stands in it.</summary>
        static PowerPlaceMarker PowerPlacePrefab()
        {
            var place = new GameObject("PowerPlace");
            var marker = place.AddComponent<PowerPlaceMarker>();
            place.AddComponent<BoxCollider>().center = new Vector3(0f, 0.5f, 0f);
            var t = place.transform;
            var model = Node3d(t, "Model");
            marker.animatorNormal = model.AddComponent<Animator>();
            var renderer = model.AddComponent<MeshRenderer>();
            var flag = Node3d(t, "Flag").AddComponent<FlagToPowerPlace>();
            flag.defaultMaterial = new Material((Shader)null) { name = "FlagNone" };
            flag.flagMeshRenderers = new[] { flag.gameObject.AddComponent<MeshRenderer>() };
            flag.imageFlags = new Image[0];
            var flags = new List<FlagToPowerPlace.FlagToFraction>();
            foreach (GameEnums.Fraction fraction in System.Enum.GetValues(typeof(GameEnums.Fraction)))
                flags.Add(new FlagToPowerPlace.FlagToFraction { fraction = fraction, material = new Material((Shader)null) { name = "Flag_" + fraction }, flagSprite = BlankSprite("Flag_" + fraction) });
            flag.flags = flags.ToArray();
            marker.flagToPowerPlace = flag;
            marker.noSetEffect = Node3d(t, "NoKeeperEffect").transform;
            marker.hunterEffect = Node3d(t, "HunterEffect", false).transform;
            marker.witchEffect = Node3d(t, "WitchEffect", false).transform;
            marker.werewolfEffect = Node3d(t, "WerewolfEffect", false).transform;
            marker.vampireEffect = Node3d(t, "VampireEffect", false).transform;
            marker.coiRoot = Node3d(t, "KeeperCoin", false).transform;
            Looks(marker, renderer);
            return marker;
        }

        /// <summary>A stash of one kind (the pool takes it by StashInfo.subType).</summary>
        static StashMarker StashPrefab(string name, StashInfo.StashType type)
        {
            var stash = new GameObject(name);
            var marker = stash.AddComponent<StashMarker>();
            marker.stashType = type;
            stash.AddComponent<BoxCollider>().center = new Vector3(0f, 0.5f, 0f);
            Looks(marker, Node3d(stash.transform, "Model").AddComponent<MeshRenderer>());
            return marker;
        }

        /// <summary>Normal and transparent looks of a marker's model, and the radius another marker makes it
        /// transparent within.</summary>
        static void Looks(CollisionTransparency marker, MeshRenderer renderer)
        {
            marker.normalMaterials = Look(marker.transform, "NormalLook", renderer);
            marker.transparentMaterials = Look(marker.transform, "TransparentLook", renderer);
            marker.rootTransparencyRadius = marker.transform;
            marker.minDisTransparency = 0.3f;
        }

        static SwitchMaterialsToModel Look(Transform parent, string name, Renderer renderer)
        {
            var look = Node3d(parent, name).AddComponent<SwitchMaterialsToModel>();
            look.renderers = new[]
            {
                new SwitchMaterialsToModel.RendererMaterials { renderer = renderer, materials = new[] { new Material((Shader)null) { name = name } } },
            };
            return look;
        }

        /// <summary>The asset of the character models: one configuration per fraction and sex, the model
        /// every player's marker is made from, and the stash models. Built once: the models it makes live
        /// for the whole run, as the editor's asset's do.</summary>
        internal static ModelsAssets CharacterModels()
        {
            if (characterModels != null) return characterModels;
            using (PlayerLoop.AssetScope())
            {
                var models = ScriptableObject.CreateInstance<ModelsAssets>();
                var configurations = new List<ModelConfigurationAsset>();
                foreach (GameEnums.Fraction fraction in System.Enum.GetValues(typeof(GameEnums.Fraction)))
                    foreach (GameEnums.Sex sex in System.Enum.GetValues(typeof(GameEnums.Sex)))
                    {
                        var configuration = ScriptableObject.CreateInstance<ModelConfigurationAsset>();
                        configuration.fraction = fraction;
                        configuration.sex = sex;
                        configuration.colorRadiusAttackEffect = Color.red;
                        configuration.normalModelPrefab = CharacterAnimatorPrefab(fraction + "_" + sex + "_model");
                        configurations.Add(configuration);
                    }
                models.modelsAssets = configurations.ToArray();
                models.shareModelPref = CharacterModelPrefab();
                models.stashModels = new[]
                {
                    StashPrefab("Stash", StashInfo.StashType.stash_all_items),
                    StashPrefab("ForestStash", StashInfo.StashType.stash_forest),
                    StashPrefab("CaveStash", StashInfo.StashType.stash_cave),
                    StashPrefab("RiftStash", StashInfo.StashType.stash_rift),
                };
                characterModels = models;
            }
            return characterModels;
        }

        /// <summary>A character on the map: the model (set per fraction and sex), the marker another player's
        /// character is drawn with, its name label, sounds, direction arrow, effects, attack radius and
        /// level-up particles.</summary>
        static Transform CharacterModelPrefab()
        {
            var character = new GameObject("Character");
            var model = character.AddComponent<CharacterModel>();
            model.marker = character.AddComponent<OtherPlayerMarker>();
            model.marker.model = model;
            character.AddComponent<BoxCollider>().center = new Vector3(0f, 0.5f, 0f);
            var t = character.transform;

            var info = Node3d(t, "Info").AddComponent<InfoStatusCharacter>();
            info.spriteRenderStatus = info.gameObject.AddComponent<SpriteRenderer>();
            info.textInfo = Node3d(info.transform, "Name").AddComponent<TextMeshPro>();
            model.infoStatusCharacter = info;
            model.soundCharacter = Node3d(t, "Sound").AddComponent<SoundCharacter>();

            var arrow = Node3d(t, "Arrow").AddComponent<ArrowToDirectionObject>();
            arrow.particles = arrow.gameObject.AddComponent<ParticleSystemRenderer>();
            arrow.normalMaterial = new Material((Shader)null) { name = "ArrowNone" };
            arrow.arrowMaterial = new Material((Shader)null) { name = "Arrow" };
            model.arrowToDirectionObject = arrow;

            var effects = Node3d(t, "Effects").AddComponent<CharacterEffect>();
            effects.effectCreate = Node3d(effects.transform, "CreateEffect", false).transform;
            effects.effectTutorialMarker = Node3d(effects.transform, "TutorialEffect", false).transform;
            model.characterEffect = effects;

            var radius = Node3d(t, "AttackRadius").AddComponent<RadiusAttackEffect>();
            radius.particleSystems = new[] { radius.gameObject.AddComponent<ParticleSystem>() };
            SetSerialized(model, "radiusAttackEffect", radius);
            SetSerialized(model, "levelUpParticle", Node3d(t, "LevelUp", false).AddComponent<ParticleSystem>());
            return t;
        }

        /// <summary>A character's animated model: its animator, the shooting effects, one or two weapons, and
        /// its normal, invisible and dead looks.</summary>
        static CharacterAnimator CharacterAnimatorPrefab(string name)
        {
            var body = new GameObject(name);
            var animator = body.AddComponent<CharacterAnimator>();
            animator.m_Animator = body.AddComponent<Animator>();
            animator.shootPs = body.AddComponent<ShootPS>();
            var renderer = body.AddComponent<SkinnedMeshRenderer>();
            animator.oneWeapon = new CharacterAnimator.Weapons { enableObjects = new[] { Node3d(body.transform, "Weapon").transform } };
            animator.twoWeapon = new CharacterAnimator.Weapons { enableObjects = new[] { Node3d(body.transform, "SecondWeapon", false).transform } };
            animator.oneWeapon.disableObjects = new[] { animator.twoWeapon.enableObjects[0] };
            animator.twoWeapon.disableObjects = new Transform[0];
            animator.normalMaterials = Look(body.transform, "NormalLook", renderer);
            animator.invisibleMaterials = Look(body.transform, "InvisibleLook", renderer);
            animator.deadMaterials = Look(body.transform, "DeadLook", renderer);
            ArenaAnimatorController(animator);
            return animator;
        }

        // ---- parts ----

        /// <summary>An object of the 3D world (a plain Transform).</summary>
        static GameObject Node3d(Transform parent, string name, bool active = true)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            if (!active) go.SetActive(false);
            return go;
        }

        /// <summary>An animation with nothing to move (the art is blank): it only takes its time.</summary>
        static AnimationToTimeMassive NoAnimation(GameObject holder)
        {
            var animation = holder.AddComponent<AnimationToTimeMassive>();
            animation.anumations = new ITime[0];
            return animation;
        }
    }
}
