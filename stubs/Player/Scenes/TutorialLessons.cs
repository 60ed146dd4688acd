// The host's part: the tutorial's lessons on the inventory (main step 6: the artifact tab, the new amulet), the
// shop (8: things only, a purchase the tutorial answers itself) and the workshop (10: an artifact's recipe, whose
// parts the tutorial puts in the bag), each with its overlay and TutorialStartStep, ending back on the map; and the
// market's one-off lessons (InfoSteps, shown once each after the tutorial: another's offer, a new offer). Hung on
// each scene by one line of its builder.
using Assets.AR_RPG.Scripts.Inventory;
using Assets.AR_RPG.Scripts.Shop;
using Assets.AR_RPG.Scripts.Trade;
using Assets.AR_RPG.Scripts.Tutorial;
using Assets.AR_RPG.Scripts.Tutorial.Steps;
using Assets.AR_RPG.Scripts.Tutorial.Steps.Mod;
using Assets.AR_RPG.Scripts.Workshop;
using UnityEngine;
using UnityEngine.UI;
using Mentor = Assets.AR_RPG.Scripts.Tutorial.ModaInfoTextLearningWindow.MentorPosition;

namespace Player
{
    public static partial class Boot
    {
        static void BuildInventoryTutorial(GameObject scene)
        {
            var root = Ui.Node(scene.transform, "InventoryTutorial").transform;
            var ui = BuildTutorialInterface(scene.transform);
            var main = scene.GetComponent<InventoryMain>();
            var tabs = scene.GetComponentInChildren<InventorySwitchFilterItems>(true);

            var lesson = TutorialStepList(root, "InventoryLesson", ui);
            Step<TSInitInventoryTabs>(lesson).inventorySwitchFilterItems = tabs;
            var pick = Say<TSShowWindowSelectArtifact>(lesson, "inventory_pick");
            pick.inventorySwitchFilterItems = tabs;
            pick.inventoryMain = main;
            Wait(lesson, 0.5f);
            Say(lesson, "inventory_put_on", "ok");
            SayAndWaitFor(lesson, "back_to_map", FindButton(scene.transform, "Back"));
            Step<TSWaitReloadScene>(lesson);
            TutorialStart(root, 6, 0, lesson);
        }

        static void BuildShopTutorial(GameObject scene)
        {
            var root = Ui.Node(scene.transform, "ShopTutorial").transform;
            var ui = BuildTutorialInterface(scene.transform);

            var lesson = TutorialStepList(root, "ShopLesson", ui);
            Step<TSInitShop>(lesson).shopScroller = scene.GetComponentInChildren<ShopScroller>(true);
            Say(lesson, "shop_buy", "ok");
            Step<TSWaitByItemInShop>(lesson);
            Wait(lesson, 1f);
            Say(lesson, "shop_bought", "ok");
            SayAndWaitFor(lesson, "back_to_map", FindButton(scene.transform, "Back"));
            Step<TSWaitReloadScene>(lesson);
            TutorialStart(root, 8, 0, lesson);
        }

        static void BuildWorkshopTutorial(GameObject scene)
        {
            var root = Ui.Node(scene.transform, "WorkshopTutorial").transform;
            var ui = BuildTutorialInterface(scene.transform);
            var main = scene.GetComponent<WorkshopMain>();

            var lesson = TutorialStepList(root, "WorkshopLesson", ui);
            var pick = Say<TSWorkshopInit>(lesson, "workshop_pick");
            pick.workshopMain = main;
            pick.scrollRectWorkshop = main.scroller.GetComponent<ScrollRect>() ?? main.scroller.gameObject.AddComponent<ScrollRect>();
            pick.exceptionsIds = new string[0];
            Say(lesson, "workshop_create", "ok");
            SayAndWaitFor(lesson, "back_to_map", FindButton(scene.transform, "Back"));
            Step<TSWaitReloadScene>(lesson);
            TutorialStart(root, 10, 0, lesson);
        }

        /// <summary>The market's hints: on another's offer, and on a new offer once its window has opened (the
        /// window waits for the bag's reply).</summary>
        static void BuildTradeLessons(TradeMain main)
        {
            var ui = BuildTutorialInterface(main.transform);
            main.firstOpenWindow.learningGameInterface = ui;
            main.firstOpenWindow.saveNameLearning = "trade_offer";
            Say(main.firstOpenWindow, "trade_offer", "ok", Mentor.Right);
            main.firstOpenCreateOfferts.learningGameInterface = ui;
            main.firstOpenCreateOfferts.saveNameLearning = "trade_new_offer";
            Wait(main.firstOpenCreateOfferts, 0.5f);
            Say(main.firstOpenCreateOfferts, "trade_new_offer", "ok", Mentor.Right);
        }
    }
}
