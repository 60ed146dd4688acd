// The host's part: the tutorial's part of the arena scene: its overlay and the TutorialStartStep with main step 3,
// the arena lesson: the lesson's fighters (TSArenaInitChars: ArenaMain.StartFromTutorial with the lesson's battle,
// the fraction's base thing in slot 0), the first strike with the mentor's help, then the scripted fight
// (TSBattleCycle) in which the stranger beats the player; on to the map's step 4. Hung on the arena scene by one
// line of BuildArenaScene.
using Assets.AR_RPG.Scripts.Arena;
using Assets.AR_RPG.Scripts.Tutorial;
using Assets.AR_RPG.Scripts.Tutorial.Steps;
using Assets.AR_RPG.Scripts.Tutorial.Steps.BattleInArena;
using UnityEngine;

namespace Player
{
    public static partial class Boot
    {
        static void BuildArenaTutorial(GameObject arena)
        {
            var main = arena.GetComponent<ArenaMain>();
            var slots = arena.GetComponentInChildren<ArenaGuiControlPanel>(true).arenaThingItem;
            var root = Ui.Node(arena.transform, "ArenaTutorial").transform;
            var ui = BuildTutorialInterface(arena.transform);
            var steps = Ui.Node(root, "Steps").transform;

            var lesson = TutorialStepList(steps, "ArenaLesson", ui);
            // The arena starts with the first bot's battle; the lesson's fighters take its place.
            Wait(lesson, 0.5f);
            var fighters = Step<TSArenaInitChars>(lesson);
            fighters.arenaMain = main;
            fighters.jsonInitBattleInfo = Resources.Load<TextAsset>(ArenaLessonBattle);
            fighters.addBaseThingFraction = true;
            Wait(lesson, 1.5f);
            Say(lesson, "arena");
            Step<TSEnableDisableSlots>(lesson).artefact1 = true;
            var turn = Step<TSRunTimer>(lesson);
            turn.isPlayer = true;
            turn.secondsWait = 30;
            Say<TSWindowWaitUsingSlot>(lesson, "arena_strike").arenaThingItem = slots[0];
            Step<TSEnableDisableSlots>(lesson);
            var strike = Step<TSAttackSlotTo>(lesson);
            strike.isPlayer = true;
            strike.slotId = 0;
            strike.damageCount = 25;
            Wait(lesson, 2f);
            Say(lesson, "arena_fight");

            // The fight: the player's turns (a tap on slot 0, or the timer), the stranger's blows, until the
            // player's hp is gone and the result shows. Its parts send the battle's events; they are not steps.
            var cycle = Step<TSBattleCycle>(lesson);
            var parts = Ui.Node(root, "FightParts").transform;
            cycle.enableSlots = Ui.Add<TSEnableDisableSlots>(parts, "EnableSlot");
            cycle.enableSlots.artefact1 = true;
            cycle.disableAllSlots = Ui.Add<TSEnableDisableSlots>(parts, "DisableSlots");
            cycle.timerWaitPlayer = Ui.Add<TSRunTimer>(parts, "PlayerTurn");
            cycle.timerWaitPlayer.isPlayer = true;
            cycle.timerWaitPlayer.secondsWait = 10;
            cycle.waitSeconds = 10;
            cycle.playerAttackToEnemy = Ui.Add<TSAttackSlotTo>(parts, "PlayerStrike");
            cycle.playerAttackToEnemy.isPlayer = true;
            cycle.playerAttackToEnemy.slotId = 0;
            cycle.playerAttackToEnemy.damageCount = 25;
            cycle.enemyAttackToPlayer = Ui.Add<TSAttackSlotTo>(parts, "EnemyStrike");
            cycle.enemyAttackToPlayer.slotId = 3;
            cycle.setHpLevel = Ui.Add<TSSetHpLevel>(parts, "PlayerHp");
            cycle.setHpLevel.isPlayer = true;
            cycle.resultWindow = Ui.Add<TSResultWindow>(parts, "Result");
            cycle.arenaThingItem = slots;
            cycle.hpPlayerLevel = 200;
            cycle.enemyDamage = 50;
            Step<TSWaitReloadScene>(lesson);

            TutorialStart(root, 3, 0, lesson);
        }
    }
}
