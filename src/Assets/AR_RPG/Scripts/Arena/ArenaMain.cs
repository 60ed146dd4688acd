/*
 * Sets up and runs an arena battle from a battle state kept in a static field. StartSceneBattle
 * stores the state and loads the Arena scene. Start then loads the ground for the battle type and
 * waits until game information has finished downloading. After that, OnWaitLoadJsons picks which
 * side is the local player, builds both character models from the pool, and hands models, indexes
 * and character ids to the animator and the log controller. It then fades the screen in and starts
 * battle log playback. StartFromTutorial runs the same path without loading a scene.
 */
using System;
using System.Linq;
using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Map3d.Objects.Character;
using Assets.AR_RPG.Scripts.Map3d.PoolObjects;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Utils.AnimationToTime;
using Assets.AR_RPG.Scripts.Utils.FrozenUtils;
using Assets.AR_RPG.Scripts.Utils.StatsUtils;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using Assets.NetworkApi.Scripts.Api.Scripts;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Arena
{
    public class ArenaMain : MonoBehaviour
    {
        public ArenaBattleEventsLogController battleLogController;
        public ArenaBattleAnimator battleAnimator;
        public ArenaGUI arenaGui;

        /// <summary>
        /// These index into battleResult.players. Outside debug play InitAttack overwrites them; in
        /// debug play the inspector values are used as set.
        /// </summary>
        public int playerIndexId;
        public int enemyIndexId;

        public Transform playerRootModel;
        public Transform enemyRootModel;

        public ArenaGroundScenaLoader arenaGroundScenaLoader;

        public CharacterModel playerModel;
        public CharacterModel enemyModel;

        public PoolModels poolModels;

        public AnimationToTimeMassive fadeImageAnimation;

        [Header("Debug")]
        public TextAsset debugJsonAttack;

        /// <summary>
        /// Both fields are static so the values set before the scene load can be read by the
        /// ArenaMain in the new scene.
        /// </summary>
        public static bool isDebugPlay = false;

        static EventBattleInfo.BattleStateInfo battleResult;

        public static void StartSceneBattle(EventBattleInfo.BattleStateInfo result, bool isDebug = false)
        {
            isDebugPlay = isDebug;
            battleResult = result;
            LoadScene.Load("Arena", false);
        }

        public void StartFromTutorial(EventBattleInfo.BattleStateInfo result)
        {
            AccessController<BattleController>.instance.initBattleInfo = result;
            battleResult = result;
            // Start is called directly, so the whole setup runs with this state even if Unity has
            // already called Start.
            Start();
        }

        private void Start()
        {
            // With no stored battle state, nothing is set up.
            if (battleResult == null)
            {
                return;
            }

            arenaGroundScenaLoader.LoadGround(battleResult.battleType);
            CustomImporters.Init();
            var gameInformationDownloader = GlobalGameController.instance.gameInformationDownloader;
            fadeImageAnimation.gameObject.SetActive(true);
            // If downloads are still running, setup waits for the download-finished event;
            // otherwise it runs at once.
            if (!gameInformationDownloader.isLoadOk)
            {
                gameInformationDownloader.OnFinishedDownlodJsons += OnWaitLoadJsons;
            }
            else
            {
                OnWaitLoadJsons();
            }
        }

        void StartBattle()
        {
            battleLogController.StartPlay();
        }

        void OnWaitLoadJsons()
        {
            // In debug play InitAttack is skipped, so the side indexes keep their inspector
            // values.
            if (!isDebugPlay)
            {
                InitAttack();
            }

            InitBattlefield();
            // Log playback starts only when the fade-in animation completes, and the fade image is
            // hidden at that moment.
            FadeInScreen((tr) =>
            {
                fadeImageAnimation.gameObject.SetActive(false);
                StartBattle();
            });
            // This runs as soon as the fade starts, not when it ends.
            FrozeEventsUtils.UnfozenStatEvent();
        }

        EventBattleInfo.BattlePlayerData GetDataPlayer(long charId)
        {
            // Returns null when no player has that character id.
            return battleResult.players.FirstOrDefault(x => x.characterId == charId);
        }

        void InitBattlefield()
        {
            // Models must exist before the GUI info is set and before the animator receives them
            // below.
            var player = battleResult.players[playerIndexId];
            CreateModel(player.props, ref playerModel, playerRootModel);

            var enemy = battleResult.players[enemyIndexId];
            CreateModel(enemy.props, ref enemyModel, enemyRootModel);

            InitArena(player, enemy);

            this.arenaGui.SetInfo(player, enemy);

            battleAnimator.enemyModel = enemyModel;
            battleAnimator.playerModel = playerModel;
            battleAnimator.indexEnemy = enemyIndexId;
            battleAnimator.indexPlayer = playerIndexId;

            battleLogController.enemyIndexId = enemyIndexId;
            battleLogController.enemyCharacterId = enemy.characterId;

            battleLogController.playerIndexId = playerIndexId;
            battleLogController.playerCharacterId = player.characterId;

            // Only weapon-type slots that hold an item are counted. Exactly two selects the
            // two-weapon setup; any other count, such as 1 or 3, selects the single-weapon setup.
            battleAnimator.countEnemyWeapons = enemy.slots.Count(x => x.slotType == EventBattleInfo.ItemType.weapon && x.item != null);
            battleAnimator.countPlayerWeapons = player.slots.Count(x => x.slotType == EventBattleInfo.ItemType.weapon && x.item != null);
            enemyModel.SwitchWeaponsOneOrTwo(battleAnimator.countEnemyWeapons == 2);
            playerModel.SwitchWeaponsOneOrTwo(battleAnimator.countPlayerWeapons == 2);

            // The hat is shown when any slot holds an item with this id. Slots with no item are
            // skipped.
            playerModel.SetHat(player.slots.Any(x =>
            {
                if (x.item != null)
                {
                    if (x.item.itemId == "christmas_hat")
                    {
                        return true;
                    }
                }
                return false;
            }));
            
            enemyModel.SetHat(enemy.slots.Any(x =>
            {
                if (x.item != null)
                {
                    if (x.item.itemId == "christmas_hat")
                    {
                        return true;
                    }
                }
                return false;
            }));

            enemyModel.SetArenaMode(true);
            playerModel.SetArenaMode(true);
        }

        void InitArena(EventBattleInfo.BattlePlayerData player, EventBattleInfo.BattlePlayerData enemy)
        {
        }

        /// <summary>
        /// Reads sex and fraction from the stats, takes a matching model from the pool and destroys
        /// the model currently held in the ref argument. It then strips the marker if the new model
        /// has one, parents the new model at the root's origin with unit scale and no rotation, and
        /// calls Init. The ref argument lets the caller's field point to the new model.
        /// </summary>
        void CreateModel(StatsCollection collection, ref CharacterModel model, Transform rootModel)
        {
            var sex = collection.GetEnum<GameEnums.Sex>("sex");
            var fraction = collection.GetEnum<GameEnums.Fraction>("fraction");

            var tempCharacterModel = poolModels.GetObjectFractionAndSex(fraction, sex);

            if (model != null)
            {
                DestroyImmediate(model.gameObject);
            }

            // Only a model that carries a marker has it destroyed, its normal look set and its
            // attack radius effect turned off.
            if (tempCharacterModel != null && tempCharacterModel.marker)
            {
                DestroyImmediate(tempCharacterModel.marker);
                tempCharacterModel.SetNormalModel();
                tempCharacterModel.DisableRadiusAttackEffect();
            }

            model = tempCharacterModel;
            model.transform.SetParent(rootModel);
            model.transform.localPosition = Vector3.zero;
            model.transform.localScale = new Vector3(1f, 1f, 1f);
            model.transform.localRotation = Quaternion.identity;
            model.Init();
        }

        void InitAttack()
        {
            // If the first entry is the current character, the local player is index 0; in every
            // other case index 1 is taken, which assumes the list has exactly two entries.
            if (battleResult.players[0].characterId == GlobalGameInfo.currentPlayerCharacterInfo.characterId)
            {
                playerIndexId = 0;
                enemyIndexId = 1;
            }
            else
            {
                playerIndexId = 1;
                enemyIndexId = 0;
            }
        }

        void FadeInScreen(Action<Transform> OnEndFade)
        {
            fadeImageAnimation.gameObject.SetActive(true);
            // Plays the fade animation up to time 1, then calls OnEndFade through the coroutine
            // helper.
            StartCoroutine(CoroutinesHalpers.WaitCoroutine(this, fadeImageAnimation.PlayToTime(1f), OnEndFade));
        }

        void FadeOutScreen(Action<Transform> OnEndFade)
        {
            fadeImageAnimation.gameObject.SetActive(true);
            StartCoroutine(CoroutinesHalpers.WaitCoroutine(this, fadeImageAnimation.PlayToTime(0.5f, null, true), OnEndFade));
        }

        void OnCloseWindowResult()
        {
            // After the fade-out, the game returns to the labyrinth if the player is in one;
            // otherwise it loads the 3D map scene.
            FadeOutScreen((tr) =>
            {
                if (AccessController<LabyrinthController>.instance.IsInLabyrinth())
                {
                    AccessController<LabyrinthController>.instance.ReturnToLabiryth();
                }
                else
                {
                    LoadScene.Load("Map3dScene", false);
                }
            });
        }
    }
}
