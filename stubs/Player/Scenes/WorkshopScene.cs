// The host's part: the "Workshop" scene (the map's Workshop button names it): WorkshopMain with its type tabs and
// the faction's recipes, the recipe window with its parts (each part opens its info), the "parts missing" question
// that leads to the shop, the "got things" window after crafting; back to the map.
using Assets.AR_RPG.Scripts.Inventory;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Utils.SceneLoaderScripts;
using Assets.AR_RPG.Scripts.Workshop;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ThingType = Assets.AR_RPG.Scripts.GameInformation.ThingTypes.Type;

namespace Player
{
    public static partial class Boot
    {
        const string WorkshopScene = "Workshop";

        static void RegisterWorkshop()
        {
            SceneManager.RegisterBuilder(WorkshopScene, BuildWorkshopScene);
        }

        static void BuildWorkshopScene()
        {
            var root = Ui.Root("Workshop");
            var main = root.AddComponent<WorkshopMain>();
            Ui.Text(root.transform, "WorkshopTitle", "Workshop");
            main.windowShopText = "Some parts are missing. You can buy them in the shop.";
            main.windowButtonText = "To the shop";
            main.exceptionsIds = new string[0];

            main.switcher = Ui.Add<WorkshopSwitcherFilterList>(root.transform, "RecipeTabs");
            main.switcher.currentType = ThingType.Weapon;
            TypeTab<WorkshopButtonFilterSwitch, ThingType>(main.switcher.transform, "Weapons", ThingType.Weapon);
            TypeTab<WorkshopButtonFilterSwitch, ThingType>(main.switcher.transform, "Artifacts", ThingType.Artifact);
            TypeTab<WorkshopButtonFilterSwitch, ThingType>(main.switcher.transform, "Resources", ThingType.Resource);
            TypeTab<WorkshopButtonFilterSwitch, ThingType>(main.switcher.transform, "All", ThingType.All);

            main.scroller = Ui.Add<WorkshopScroller>(root.transform, "Recipes");
            main.scroller.itemPrefab = RecipePrefab();
            main.scroller.rootItems = Ui.Node(main.scroller.transform, "Items").transform;
            main.scroller.initPoolSize = 5;
            main.scroller.switchTypeFilter = main.switcher;
            main.scroller.currentFilterType = ThingType.Weapon;

            var message = ButtonTexts(Ui.ModalQuestion<ModalQuestionWindow>(root.transform, "WorkshopMessage"));
            main.network = Ui.Add<WorkshopNetwork>(root.transform, "WorkshopNetwork");
            main.network.modalWindow = message;
            main.network.waitIndicator = BuildWaitIndicator(main.network.transform, "WorkshopWait", "Please wait…");

            main.window = RecipeWindow(root.transform);
            main.shopWindowShowGetThings = GotThingsWindow(root.transform, "Crafted");

            var question = ButtonTexts(Ui.ModalQuestion<ModalQuestionWindow>(root.transform, "PartsMissing"));
            question.buttonCenterButton.name = "ToTheShop";
            main.modalQuestionWindow = question;
            main.shopSceneLoader = Ui.Node(root.transform, "ShopLoader").AddComponent<SelectSceneLoader>();
            main.shopSceneLoader.sceneName = ShopScene;

            BackToMap(root.transform);
            BuildWorkshopTutorial(root);
            message.transform.SetAsLastSibling();
            Ui.Activate();
        }

        static Transform RecipePrefab()
        {
            using (PlayerLoop.AssetScope())
            {
                var button = Ui.Button(null, "Recipe", "", null, null);
                var item = button.gameObject.AddComponent<WorkshopScrollerItem>();
                button.onClick.AddPersistentListener(item, "OnPressMy");
                item.canvasGroup = button.gameObject.AddComponent<CanvasGroup>();
                item.image = Ui.Image(button.transform, "Icon");
                item.nameText = Ui.Text(button.transform, "Name");
                item.levelText = Ui.Text(button.transform, "Level");
                item.lifeTimeThingText = Ui.Text(button.transform, "Lifetime");
                button.gameObject.AddComponent<NamedByText>().text = item.nameText;
                return button.transform;
            }
        }

        /// <summary>The recipe window: the thing, its skills and lifetime, its parts in two rows, create, close; a
        /// part's info opens in its own window.</summary>
        static WorkshopWindowCreateThing RecipeWindow(Transform parent)
        {
            var window = Window<WorkshopWindowCreateThing>(parent, "RecipeWindow", null);
            var w = window.rootWindow;
            window.imageItem = Ui.Image(w, "Picture");
            window.nameThing = Ui.Text(w, "RecipeName");
            window.descriptionText = Tmp(w, "RecipeSkills");
            window.descriptionInfoText = DescriptionText(w);
            window.lifeTimeThingText = Ui.Text(w, "RecipeLifetime");

            var parts = Ui.Add<WorkshopItemsToNeedCreateThing>(w, "Parts");
            window.itemsToNeedCreateThing = parts;
            parts.firstLineThings = Ui.Node(parts.transform, "PartsRow1").transform;
            parts.secondLineThings = Ui.Node(parts.transform, "PartsRow2").transform;
            parts.maxThingsToFirstLine = 4;
            parts.prefItem = PartPrefab();

            window.buttonCreate = Ui.Button(w, "Create", "Create", window, "OnPressDownButton");
            Ui.Button(w, "RecipeClose", "Close", window, "OnPressClose");
            window.windowModalItemInfo = ItemInfoWindow(parent, "PartInfo", "PartInfoAction");
            return window;
        }

        /// <summary>A part of a recipe: name, "held/needed", icon; a tap opens its info.</summary>
        static Transform PartPrefab()
        {
            using (PlayerLoop.AssetScope())
            {
                var button = Ui.Button(null, "Part", "", null, null);
                var part = button.gameObject.AddComponent<WorkshopItemNeedThing>();
                button.onClick.AddPersistentListener(part, "PressToIcon");
                part.canvasGroup = button.gameObject.AddComponent<CanvasGroup>();
                part.imageDefault = Ui.Image(button.transform, "Placeholder");
                part.imageThing = Ui.Image(button.transform, "Icon");
                part.textName = Ui.Text(button.transform, "Name");
                part.textCount = Ui.Text(button.transform, "Count");
                button.gameObject.AddComponent<NamedByText>().text = part.textName;
                return button.transform;
            }
        }
    }
}
