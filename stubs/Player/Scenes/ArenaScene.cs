// The host's part: the "Arena" scene the battle is fought in (ArenaMain, its log controller, animator and
// sounds, the GUI with both fighters, the turn line and timer, the slots, the give-up and ready buttons, the
// battle log, the floating labels), its two ground scenes loaded beside it ("ArenaGround" for every battle but
// the arena's, "ArenaColiseum" for the arena's; the code leaves their names to the scene), and the character
// animator's controller (its clips: the art is blank, but they take their time and fire their events).
using Assets.AR_RPG.Scripts.Arena;
using Assets.AR_RPG.Scripts.Arena.BattleLogScripts;
using Assets.AR_RPG.Scripts.ArScene;
using Assets.AR_RPG.Scripts.Inventory;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d.Objects.Character;
using Assets.AR_RPG.Scripts.Map3d.PoolObjects;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Sfx;
using Assets.AR_RPG.Scripts.Utils.AnimationToTime;
using Assets.AR_RPG.Scripts.Utils.SceneLoaderScripts;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public static partial class Boot
    {
        public const string ArenaGroundScene = "ArenaGround";
        public const string ArenaColiseumScene = "ArenaColiseum";

        static void RegisterArena()
        {
            SceneManager.RegisterBuilder("Arena", BuildArenaScene);
            SceneManager.RegisterBuilder(ArenaGroundScene, () => BuildArenaGround(ArenaGroundScene));
            SceneManager.RegisterBuilder(ArenaColiseumScene, () => BuildArenaGround(ArenaColiseumScene));
            SceneManager.RegisterBuilder(ArenasListScene, BuildArenasListScene);
        }

        /// <summary>A ground: the scenery the fighters stand on (blank), which keeps itself the only one loaded.</summary>
        static void BuildArenaGround(string name)
        {
            Ui.Root(name).AddComponent<ArenaSceneGround>();
            Ui.Activate();
        }

        static void BuildArenaScene()
        {
            var root = Ui.Root("Arena");
            var t = root.transform;
            Ui.Add<EventSystem>(t, "EventSystem");
            var main = root.AddComponent<ArenaMain>();

            var network = Ui.Add<NetworkCommands>(t, "ArenaNetwork");
            network.waitIndicator = BuildWaitIndicator(network.transform, "ArenaWait", "Please wait…");

            // ---- the fighters' places, their models' pool and the ground ----
            main.playerRootModel = Ui.Node(t, "PlayerPlace").transform;
            main.enemyRootModel = Ui.Node(t, "EnemyPlace").transform;
            var pool = Ui.Add<PoolModels>(t, "ArenaModels");
            pool.models = CharacterModels();
            pool.initPoolSize = 1;
            pool.rootPools = pool.transform;
            main.poolModels = pool;
            var ground = Ui.Add<ArenaGroundScenaLoader>(t, "Ground");
            main.arenaGroundScenaLoader = ground;
            ground.defaultGround = ground.gameObject.AddComponent<SelectSceneLoader>();
            ground.defaultGround.sceneName = ArenaGroundScene;
            ground.coliseumGround = Ui.Add<SelectSceneLoader>(ground.transform, "Coliseum");
            ground.coliseumGround.sceneName = ArenaColiseumScene;

            // ---- the GUI: both fighters, the ready button, the control panel ----
            var gui = Ui.Add<ArenaGUI>(t, "ArenaGui");
            main.arenaGui = gui;
            gui.networkCommands = network;
            gui.playerAvatar = ArenaAvatar(gui.transform, "Player");
            gui.enemyAvatar = ArenaAvatar(gui.transform, "Enemy");
            gui.buttonIsPrepare = Ui.Button(gui.transform, "Ready", "Ready for battle", gui, "OnPressButtonPrepare");
            gui.buttonIsPrepare.gameObject.SetActive(false);

            var panel = Ui.Add<ArenaGuiControlPanel>(gui.transform, "ControlPanel");
            gui.arenaGuiControlPanel = panel;
            panel.networkCommands = network;
            panel.textTimeLine = Tmp(panel.transform, "TurnLine");
            var reveal = panel.textTimeLine.gameObject.AddComponent<AnimationToTime>();
            reveal.animator = panel.textTimeLine.gameObject.AddComponent<Animator>();
            reveal.animationName = "TextShow";
            panel.animationToTimeTextLine = reveal;
            panel.timerLine = Ui.Add<ProgressLineScale>(panel.transform, "TurnTimer");
            panel.timerLine.scaleLine = Ui.Image(panel.timerLine.transform, "TimeLeft").transform;
            var slots = Ui.Node(panel.transform, "Slots").transform;
            panel.arenaThingItem = new ArenaThingItem[5];
            for (int i = 0; i < panel.arenaThingItem.Length; i++)
            {
                // Slots 0-2 hold artifacts (magic), 3 and 4 weapons; a tap uses one, a hold describes its thing.
                var slot = Ui.Add<ArenaThingItem>(slots, "Slot" + i);
                slot.targetGraphic = slot.gameObject.AddComponent<Image>();
                slot.slotId = i;
                slot.delayLongPress = 0.5f;
                slot.imageEnable = Ui.Image(slot.transform, "Usable");
                panel.arenaThingItem[i] = slot;
            }
            panel.infoBubble = Ui.Add<InfoBubble>(panel.transform, "InfoBubble", false);
            panel.infoBubble.textLabel = Tmp(panel.infoBubble.transform, "ThingInfo");
            panel.descriptionInfoText = panel.gameObject.AddComponent<DescriptionInfoText>();
            panel.descriptionInfoText.fractionByImageIdComponent = panel.gameObject.AddComponent<FractionByImageIdComponent>();
            panel.descriptionInfoText.fractionByImageIdComponent.fractionsByImageId = new FractionByImageIdComponent.FractionByImageId[0];

            // ---- the battle log: a row a blow, the newest first ----
            var log = Ui.Add<BattleLog>(t, "BattleLog");
            log.battleLogScroller = log.gameObject.AddComponent<BattleLogScroller>();
            log.battleLogScroller.rootItem = Ui.Node(log.transform, "Rows").transform;
            log.battleLogScroller.maxItems = 5;
            log.battleLogScroller.isUpDown = true;
            using (PlayerLoop.AssetScope()) log.battleLogScroller.itemPrefab = ArenaLogRowPrefab();

            // ---- the labels over the fighters, the sounds, the animator of the blows ----
            var flash = Ui.Add<FlashTextCharacter>(t, "FlashText");
            SetSerialized(flash, "flashTextPlayerCharacter", ArenaFlashLabel(flash.transform, "PlayerLabel"));
            SetSerialized(flash, "flashTextEnemyCharacter", ArenaFlashLabel(flash.transform, "EnemyLabel"));
            var sound = Ui.Add<ArenaSound>(t, "ArenaSound");
            sound.playerSource = Ui.Add<AudioSource>(sound.transform, "PlayerSource");
            sound.enemySource = Ui.Add<AudioSource>(sound.transform, "EnemySource");
            sound.ShareSounds = Ui.Add<SoundCharacter>(sound.transform, "SharedSounds");
            var animator = Ui.Add<ArenaBattleAnimator>(t, "BattleAnimator");
            main.battleAnimator = animator;
            animator.arenaSound = sound;
            animator.battleLog = log;
            animator.flashTextCharacter = flash;
            animator.arenaGui = gui;
            animator.colorDamage = Color.red;
            animator.colorRegeneration = Color.green;
            animator.shieldPlayer = Ui.Add<ParticleSystem>(main.playerRootModel, "Shield");
            animator.shieldEnemy = Ui.Add<ParticleSystem>(main.enemyRootModel, "Shield");
            animator.missTextL = new LString { term = "Common/miss" };
            animator.deadTextL = new LString { term = "Common/dead" };

            // ---- the log controller: server events to blows, hp, turns; the give up and its question ----
            var question = Ui.ModalQuestion<ModalQuestionWindow>(t, "ArenaMessage");
            network.modalWindow = question;
            var controller = Ui.Add<ArenaBattleEventsLogController>(t, "BattleEvents");
            main.battleLogController = controller;
            controller.arenaBattleLogAnimator = animator;
            controller.arenaGui = gui;
            controller.arenaGuiControlPanel = panel;
            controller.networkCommands = network;
            controller.modalQuestionWindow = question;
            controller.battleLog = log;
            Ui.Button(gui.transform, "GiveUp", "Give up", controller, "OnGiveUp");

            // Debug: asks the server for the battle's state (battle.get_info).
            Ui.Button(t, "DebugBattleInfo", "Battle info", root.AddComponent<GetBattleDebug>(), "OnGetBattle");

            // The screen that fades in over one second while the battlefield is set up.
            var fade = Ui.Add<AnimationToTimeMassive>(t, "Fade", false);
            fade.anumations = new ITime[0];
            main.fadeImageAnimation = fade;

            BuildArenaTutorial(root);
            question.transform.SetAsLastSibling();
            Ui.Activate();
        }

        /// <summary>A fighter's portrait: name, health bar (with its reading), avatar, poisoning mark.</summary>
        static AvatarArena ArenaAvatar(Transform parent, string prefix)
        {
            var avatar = Ui.Add<AvatarArena>(parent, prefix + "Avatar");
            SetSerialized(avatar, "characterName", Ui.Text(avatar.transform, prefix + "Name"));
            var bar = Ui.Image(avatar.transform, prefix + "Health");
            SetSerialized(avatar, "healthLine", bar);
            var reading = bar.gameObject.AddComponent<ArenaBarReading>();
            reading.bar = bar;
            reading.text = Ui.Text(bar.transform, prefix + "Hp");
            SetSerialized(avatar, "avatarImage", Ui.Image(avatar.transform, prefix + "Picture"));
            avatar.imagePoisoning = Ui.Image(avatar.transform, prefix + "Poisoning");
            Ui.Text(avatar.imagePoisoning.transform, prefix + "Poisoned", "Poisoned");
            return avatar;
        }

        /// <summary>A label that flashes over a fighter (damage, miss, death).</summary>
        static GUIFlashTextCharacter ArenaFlashLabel(Transform parent, string name)
        {
            var label = Ui.Add<GUIFlashTextCharacter>(parent, name);
            label.thisRoot = label.transform;
            label.markerRect = (RectTransform)parent;
            label.textLabel = Ui.Text(label.transform, name + "Text");
            label.animationFlash = label.gameObject.AddComponent<AnimationToTimeMassive>();
            label.animationFlash.anumations = new ITime[0];
            return label;
        }

        /// <summary>A row of the battle log: whose blow (the shine on the player's or the enemy's side), the
        /// thing's icon, and what came of it (a number, miss, dodge, fail, shield, a lethal blow, win, lose).</summary>
        static Transform ArenaLogRowPrefab()
        {
            var row = new GameObject("LogRow", typeof(RectTransform));
            var item = row.AddComponent<BattleLogScrollerItem>();
            var t = row.transform;
            item.rectTransform = (RectTransform)t;
            item.rectTransform.sizeDelta = new Vector2(80f, 80f);
            item.canvasGroup = row.AddComponent<CanvasGroup>();
            item.playerShine = Ui.Text(t, "Side", "You").transform;
            item.enemyShine = Ui.Text(t, "Side", "Enemy").transform;
            item.itemImage = Ui.Image(t, "Thing");
            item.damageLabel = Ui.Node(t, "Damage", false).transform;
            item.damageCountText = Ui.Text(item.damageLabel, "Amount");
            item.dodgeImage = Ui.Text(t, "Dodge", "Dodge").transform;
            item.missImage = Ui.Text(t, "Miss", "Miss").transform;
            item.shieldImage = Ui.Text(t, "Shield", "Shield").transform;
            item.failImage = Ui.Text(t, "Fail", "Fail").transform;
            item.letalDamage = Ui.Text(t, "Lethal", "Lethal blow").transform;
            item.itemWin = Ui.Text(t, "Win", "Win").transform;
            item.itemLose = Ui.Text(t, "Lose", "Lose").transform;
            foreach (var front in new[] { item.dodgeImage, item.missImage, item.shieldImage, item.failImage, item.letalDamage, item.itemWin, item.itemLose })
                front.gameObject.SetActive(false);
            item.poisonImage = BlankSprite("Poison");
            item.reflectionImage = BlankSprite("Reflection");
            item.vampirRegen = BlankSprite("Regeneration");
            return t;
        }

        /// <summary>The arena's parts of a character's animated model: the Idle state's AnimationWaitEnd (which
        /// tells the code an action has ended) and the clips.</summary>
        internal static void ArenaAnimatorController(CharacterAnimator character)
        {
            character.m_Animator.AddBehaviour("Idle", ScriptableObject.CreateInstance<AnimationWaitEnd>());
            var clips = character.gameObject.AddComponent<CharacterClips>();
            clips.animator = character.m_Animator;
            clips.shootPs = character.shootPs;
        }
    }

    /// <summary>The host's part: what a health bar shows, as a reading ("80%").</summary>
    public class ArenaBarReading : MonoBehaviour
    {
        public Image bar;
        public Text text;

        void Update()
        {
            text.text = Mathf.RoundToInt(bar.fillAmount * 100f) + "%";
        }
    }

    /// <summary>
    /// The host's part: the character animator's controller and clips (the editor's asset, the art blank).
    /// An action the code raises (a bool of the Animator) is taken by its transition and plays its state for
    /// the clip's length; the attack and art clips fire their events (BeforeShot1Event, then Shot1Event, the
    /// blow) half-way; then the state goes back to Idle. Death stays.
    /// </summary>
    public class CharacterClips : MonoBehaviour
    {
        static readonly string[] actions = { "attack", "art", "fail", "damage", "dodge", "dodge2", "death" };

        public Animator animator;
        public ShootPS shootPs;
        public float clipLength = 0.6f;

        string playing;
        float time;
        bool shot;

        void Update()
        {
            if (playing == null)
            {
                foreach (var action in actions)
                    if (animator.GetBool(action))
                    {
                        animator.SetBool(action, false);
                        playing = action;
                        time = 0f;
                        shot = false;
                        animator.EnterState(action);
                        break;
                    }
                return;
            }
            if (playing == "death") return;
            time += Time.deltaTime;
            if (!shot && time >= clipLength / 2f && (playing == "attack" || playing == "art"))
            {
                shot = true;
                shootPs.BeforeShot1Event();
                shootPs.Shot1Event();
            }
            if (time >= clipLength)
            {
                playing = null;
                animator.EnterState("Idle");
            }
        }
    }
}
