// The host's part: the tutorial's parts of the map scene: its overlay, the follow bot, the death timer, a debug
// button that starts the tutorial over, and the TutorialStartStep with the map's main steps (2: the greeting, a
// cache and the follow bot to attack; 4: death and revival, the day's tasks, the nearby objects; 5, 7, 9: the
// way to the inventory, the shop and the workshop, whose lessons are on those scenes; 11: the end). The arena's
// step 3 is in TutorialArena.cs, the scenes' 6, 8 and 10 in TutorialLessons.cs. Hung on the map by one line of
// BuildMapScene, after the other areas' buttons and windows it points at.
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d.UI;
using Assets.AR_RPG.Scripts.Tutorial;
using Assets.AR_RPG.Scripts.Tutorial.Steps;
using Assets.AR_RPG.Scripts.Tutorial.Steps.Mod;
using Assets.AR_RPG.Scripts.UI.Window.NearObjects;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Boot
    {
        /// <summary>The ids of the caches the tutorial puts beside the player (ids the server never gives).</summary>
        const long TutorialCacheId = -2, TutorialQuestCacheId = -3;

        /// <summary>How far from the player the tutorial puts its caches and keeps its follow bot: 8 m, clear of
        /// the player's own marker, so that a tap finds them.</summary>
        const double TutorialNearKm = 0.008;

        static void BuildMapTutorial(MapSceneParts map)
        {
            var root = Ui.Node(map.root.transform, "MapTutorial").transform;
            var ui = BuildTutorialInterface(map.gui);

            var bot = Ui.Add<FollowBot>(root, "FollowBot");
            bot.localizedString = new LString { term = "Tutorial/follow_bot_name" };
            bot.followBotCharInfoText = Resources.Load<TextAsset>(FollowBotCharInfo);
            bot.followBotAttack = Resources.Load<TextAsset>(FollowBotAttack);
            bot.playerMarker = map.player;
            bot.mapMarkers = map.markers;
            bot.maxDistanceToPlayer = TutorialNearKm;

            // How long the player stays dead (the time left on the death effect), over the map.
            var deathTimer = Ui.Add<DeathTimerController>(map.gui, "DeathTimer");
            deathTimer.textTime = Ui.Text(deathTimer.transform, "DeathTime");

            var tools = map.gui.Find("Debug/DebugTools");
            if (tools != null)
            {
                var debugStart = Ui.Add<DebugStartTuttorial>(tools, "DebugTutorial");
                debugStart.indexTutorial = 2;
                Ui.Button(debugStart.transform, "StartTutorial", "Start the tutorial", debugStart, "OnStartTutorial");
            }

            var revive = FindButton(map.buttons, "Revive") ?? Ui.Button(map.buttons, "Revive", "Revive", null, null);
            var near = map.root.GetComponentInChildren<NearObjectsController>(true);
            var steps = Ui.Node(root, "Steps").transform;

            // ---- 2/0: the greeting and a cache beside the player ----
            var greeting = TutorialStepList(steps, "Greeting", ui);
            Say<TSShowInfoWindowLogin>(greeting, "welcome");
            Say(greeting, "map");
            var gold = FindNamed(map.root.transform, "GoldAmount");
            if (gold != null) Say<TSSelectGuiRect>(greeting, "gold").rectTransform = (RectTransform)gold;
            var cache = Step<TSCreateStash>(greeting);
            cache.idstash = TutorialCacheId;
            cache.playerMarker = map.player;
            cache.maxDistanceToPlayer = TutorialNearKm;
            Say(greeting, "cache", "ok");
            Step<TSWaitStashClearOut>(greeting).goldCount = 8;
            Wait(greeting, 1f);
            Say(greeting, "cache_found");

            // ---- 2/1: the follow bot, attacked: the first bot's battle opens the arena ----
            var followBot = TutorialStepList(steps, "FollowBot", ui);
            Step<TSCreateFollowBot>(followBot).followBot = bot;
            Wait(followBot, 1f);
            Say(followBot, "follow_bot", "ok");
            Step<TSWaitAttackToBot>(followBot).attackJsonFirstBot = Resources.Load<TextAsset>(FirstBotBattle);
            Step<TSWaitReloadScene>(followBot);

            // ---- 4/0: dead after the arena, and revived ----
            var death = TutorialStepList(steps, "Death", ui);
            var dead = Step<TSSetStatusDead>(death);
            dead.timeDeath = 30f;
            var wait = Say<TSWaitPressResurrectionButton>(death, "dead");
            wait.button = revive;
            wait.deathTimerController = deathTimer;
            Step<TSSetStatusDead>(death).setLive = true;
            Say(death, "alive");

            // ---- 4/1: the day's tasks: a cache found through the nearby objects, and the task's award ----
            var quests = TutorialStepList(steps, "Quests", ui);
            Step<TSSetQuestItemWindow>(quests);
            Say(quests, "quests");
            Step<TSShowQuestWindow>(quests);
            Step<TSWaitCloseQuestWindow>(quests);
            var questCache = Step<TSCreateStash>(quests);
            questCache.idstash = TutorialQuestCacheId;
            questCache.playerMarker = map.player;
            questCache.maxDistanceToPlayer = TutorialNearKm;
            SayAndWaitFor(quests, "nearby", FindButton(map.buttons, "Nearby"));
            SayAndWaitFor(quests, "nearby_stashes", near != null ? FindButton(near.windowNearObjects.transform, "Stashes") : null);
            Wait(quests, 0.5f);
            var pick = Say<TSNearObjectShowFirstElement>(quests, "nearby_pick");
            var distance = Step<TSWaitDistanceObject>(quests);
            distance.waitDistance = 0.03;
            if (near != null)
            {
                pick.nearObjectsController = near;
                pick.windowNearObjects = near.windowNearObjects;
                pick.scroller = near.windowNearObjects.nearObjectsScroller.scrollRect;
            }
            pick.tsWaitDistanceObject = distance;
            Say(quests, "cache_again", "ok");
            Step<TSWaitStashClearOut>(quests).goldCount = 8;
            Wait(quests, 1f);
            var done = Step<TSSetQuestItemWindow>(quests);
            done.isDone = true;
            done.current = 1;
            Say(quests, "quest_done", "ok");
            Step<TSShowQuestWindow>(quests);
            Step<TSQuestWaitGetAward>(quests).goldCount = 8;
            Step<TSWaitCloseQuestWindow>(quests);

            // ---- 5, 7, 9: to the inventory with a new amulet, to the shop, to the workshop ----
            var toInventory = TutorialStepList(steps, "ToInventory", ui);
            var amulet = Step<TSUpdateCharInfo>(toInventory);
            amulet.setThings = true;
            amulet.inventoryItems = new[] { new InventoryItem { itemId = "amulet", count = 1, slot = -1 } };
            amulet.addBaseThingFraction = true;
            SayAndWaitFor(toInventory, "to_inventory", FindButton(map.buttons, "Inventory"));
            Step<TSWaitReloadScene>(toInventory);

            var toShop = TutorialStepList(steps, "ToShop", ui);
            SayAndWaitFor(toShop, "to_shop", FindButton(map.buttons, "Shop"));
            Step<TSWaitReloadScene>(toShop);

            var toWorkshop = TutorialStepList(steps, "ToWorkshop", ui);
            SayAndWaitFor(toWorkshop, "to_workshop", FindButton(map.buttons, "Workshop"));
            Step<TSWaitReloadScene>(toWorkshop);

            // ---- 11: the end: the real server's events come back, the tutorial is saved as done ----
            var end = TutorialStepList(steps, "End", ui);
            Say(end, "end", "ok");
            Step<TSEnableAllObjectsInMap>(end);
            Step<TSEndTutorial>(end);

            TutorialStart(root, 2, 0, greeting, 2, 1, followBot, 4, 0, death, 4, 1, quests,
                5, 0, toInventory, 7, 0, toShop, 9, 0, toWorkshop, 11, 0, end);
        }
    }
}
