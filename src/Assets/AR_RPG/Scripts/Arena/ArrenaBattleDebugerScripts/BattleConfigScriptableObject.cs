/*
 * Builds a test battle snapshot from an example JSON file. OnPressButtonFromEditor parses the JSON
 * into a BattleSnap and writes fraction, sex, health and equipment count from the two CharConfig
 * entries onto fighters 0 and 1. It then turns the current battleLog into hit messages ending in a
 * death message and prints the result as formatted JSON. OnRemakeLog follows the same steps, but
 * first generates a new random battleLog.
 */
using System.Collections.Generic;
using System.Linq;
using static ServerTypes;
using LitJson;
using UnityEngine;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.AR_RPG.Scripts.Arena.ArrenaBattleDebugerScripts
{
    [System.Serializable]
    public class BattleConfigScriptableObject : ScriptableObject
    {
        public TextAsset exampleJson;

        [Header("Battle log")]
        [HideInInspector]
        public Messages[] battleLog;

        [Header("Attacker")]
        public CharConfig attaker;

        [Header("Defender")]
        public CharConfig defender;

        [Header("Config")]
        public int countSteps;
        public bool playAwake;

        [System.Serializable]
        public class Messages
        {
            public int indexAttack;
            public int indexDefend;
            public bool isMiss;
            public bool isParried;
            public TypeAttack attackType;
        }

        [System.Serializable]
        public class CharConfig
        {
            public GameEnums.Fraction fraction;
            public GameEnums.Sex sex;
            public bool isTwoWeapons;
            public int health = 100;
        }

        [SerializeField]
        BattleSnap createResult;

        void Start()
        {
            Debug.Log("Start");
            if (playAwake)
            {
                OnPressButtonFromEditor();
            }
        }

        public void OnRemakeLog()
        {
            UpdateSteps();
        }

        void UpdateOtherInfo()
        {
            // Fighter 0 always takes the attacker config and fighter 1 the defender config, so the
            // JSON must hold at least two fighters.
            UpdateStats(createResult.fighters[0], attaker);
            UpdateStats(createResult.fighters[1], defender);

            createResult.attackerId = 0;
            createResult.defenderId = 1;
        }

        void UpdateSteps()
        {
            CustomImporters.Init();
            
            // Without an example JSON nothing is rebuilt, and the old battleLog and snapshot stay
            // as they were.
            if (exampleJson != null)
            {
                createResult = JsonMapper.ToObject<BattleSnap>(exampleJson.text);

                UpdateOtherInfo();
                UpdateLog(createResult);
            }
        }

        void UpdateLog(BattleSnap reply)
        {
            var messages = new List<Messages>();

            int indexAttack = 0;
            int indexDefend = 1;

            for (int i = 0; i < countSteps; i++)
            {
                var e = new Messages();
                e.indexAttack = indexAttack;
                e.indexDefend = indexDefend;
                // Range(0, 100) returns 0 to 99, so each "> 50" check passes for 49 of 100 values,
                // slightly under half.
                e.attackType = UnityEngine.Random.Range(0, 100) > 50 ? TypeAttack.phys_attack : TypeAttack.magic_attack;
                e.isMiss = UnityEngine.Random.Range(0, 100) > 50;
                e.isParried = UnityEngine.Random.Range(0, 100) > 50;
                messages.Add(e);

                var attackerConfig = indexAttack == 0 ? attaker : defender;
                // A physical turn by a two-weapon attacker adds a second physical hit by the same
                // side; magic turns never do. For example, 3 steps with a two-weapon side 0 and
                // all physical turns gives 2 + 1 + 2 = 5 messages.
                if (attackerConfig.isTwoWeapons)
                {
                    if (e.attackType != TypeAttack.magic_attack)
                    {
                        var secondWeaponHit = new Messages();
                        secondWeaponHit.indexAttack = indexAttack;
                        secondWeaponHit.indexDefend = indexDefend;
                        secondWeaponHit.attackType = TypeAttack.phys_attack;
                        secondWeaponHit.isMiss = UnityEngine.Random.Range(0, 100) > 50;
                        secondWeaponHit.isParried = UnityEngine.Random.Range(0, 100) > 50;
                        messages.Add(secondWeaponHit);
                    }
                }

                // Sides swap every turn, starting with side 0 attacking.
                if (indexAttack == 0)
                {
                    indexAttack = 1;
                    indexDefend = 0;
                }
                else
                {
                    indexAttack = 0;
                    indexDefend = 1;
                }
            }

            battleLog = messages.ToArray();
            CreateEvent();
        }

        void CreateEvent()
        {
            var fighterDeathMessage = new List<FighterDeathMessage>();

            foreach (var e in battleLog)
            {
                var item = new FighterDeathMessage();
                item.attacker = e.indexAttack;
                item.defender = e.indexDefend;

                // Physical hits always deal 10 damage and use slot 3 or 4, because the integer
                // Range excludes its maximum. Magic hits use slots 0 to 2 and set no damage.
                // isParried is not carried into either message.
                if (e.attackType == TypeAttack.phys_attack)
                {
                    item.physHit = new PhysHit();
                    item.physHit.damage = 10;
                    item.physHit.miss = e.isMiss;
                    item.type = TypeAttack.phys_attack;
                    item.itemSlot = UnityEngine.Random.Range(3, 5);
                }
                else if (e.attackType == TypeAttack.magic_attack)
                {
                    item.magicHit = new MagicHit();
                    item.type = TypeAttack.magic_attack;
                    item.magicHit.miss = e.isMiss;
                    item.itemSlot = UnityEngine.Random.Range(0, 3);
                }

                fighterDeathMessage.Add(item);
            }

            // The defender of the last hit is recorded as dead. The attacker of the last non-death
            // message wins; for example, if the last hit is from 1 on 0, fighter 0 dies and
            // winnerId is 1. An empty battleLog makes Last throw InvalidOperationException.
            var deaths = new FighterDeathMessage();
            deaths.fighter = (int)fighterDeathMessage.Last().defender;
            deaths.type = TypeAttack.fighter_death;
            fighterDeathMessage.Add(deaths);

            createResult.winnerId = (int)fighterDeathMessage.Last(m => m.type != TypeAttack.fighter_death).attacker;

            createResult.log = fighterDeathMessage.ToArray();
        }

        void UpdateStats(CharacterSnap characterSnap, CharConfig charConfig)
        {
            characterSnap.stats.UpdateState("fraction", charConfig.fraction.ToString());
            characterSnap.stats.UpdateState("sex", charConfig.sex.ToString());
            characterSnap.stats.UpdateState("health", charConfig.health.ToString());

            // The array is sized one or two, and its entries are left at their default values.
            characterSnap.equip = new EquippedItemSnap[1];

            if (charConfig.isTwoWeapons)
            {
                characterSnap.equip = new EquippedItemSnap[2];
            }
        }

        public void OnPressButtonFromEditor()
        {
            // Unlike OnRemakeLog, this keeps the existing battleLog. exampleJson must be set here
            // because its text is read without a check.
            createResult = JsonMapper.ToObject<BattleSnap>(exampleJson.text);

            UpdateOtherInfo();
            CreateEvent();

            Debug.Log("OnPressButtonFromEditor");
            Debug.Log(PrettyJson.FormatJson(JsonMapper.ToJson(createResult)));
        }
    }
}
