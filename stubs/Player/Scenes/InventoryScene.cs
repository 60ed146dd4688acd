// The host's part: the "Inventory" scene (Scenes.Inventory): the bag by thing type, the paper doll with its
// slots, the character's stats and weapon bonuses, the item info window (put on / put off, lifetime) and the
// slot-choice window with its own doll; back to the map. Also NamedByText, which names a list row after the
// thing it shows, so that `click NAME` can pick a row.
using Assets.AR_RPG.Scripts.Inventory;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.UI;
using Assets.AR_RPG.Scripts.Utils.SceneLoaderScripts;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ThingType = Assets.AR_RPG.Scripts.GameInformation.ThingTypes.Type;

namespace Player
{
    public static partial class Boot
    {
        static void RegisterInventory()
        {
            SceneManager.RegisterBuilder("Inventory", BuildInventoryScene);
        }

        static void BuildInventoryScene()
        {
            var root = Ui.Root("Inventory");
            var main = root.AddComponent<InventoryMain>();
            Ui.Text(root.transform, "InventoryTitle", "Inventory");

            // The paper doll: its points in the order the character catalogue's slots are typed.
            main.manAndItems = PaperDoll(root.transform, "Doll", "Doll");

            // Stats: damage, health and dodge (the artifact slots' dodge bonuses), and each hand's weapon bonus.
            main.inventoryInfoCharText = Ui.Add<InventoryInfoCharText>(root.transform, "Stats");
            main.inventoryInfoCharText.text = Tmp(main.inventoryInfoCharText.transform, "StatsText");
            main.inventoryInfoCharText.slotsIndex = new[] { 2, 3 };
            main.leftInfoWeapon = WeaponText(root.transform, "LeftWeapon", 0);
            main.rightInfoWeapon = WeaponText(root.transform, "RightWeapon", 1);

            // The bag, by type tab.
            var bag = Ui.Add<InventoryScroller>(root.transform, "Bag");
            main.listItemsPanel = bag;
            bag.itemPrefab = InventoryItemPrefab();
            bag.rootItems = Ui.Node(bag.transform, "Things").transform;
            bag.initPoolSize = 5;
            bag.currentType = ThingType.Weapon;
            bag.scrollRectFix = bag.gameObject.AddComponent<ScrollRect>();
            bag.empty = Ui.Text(bag.transform, "Empty", "No things of this kind").gameObject;
            bag.switchTypeFilter = Ui.Add<InventorySwitchFilterItems>(root.transform, "Tabs");
            TypeTab<ButtonFilterItems, ThingType>(bag.switchTypeFilter.transform, "Weapons", ThingType.Weapon);
            TypeTab<ButtonFilterItems, ThingType>(bag.switchTypeFilter.transform, "Artifacts", ThingType.Artifact);
            TypeTab<ButtonFilterItems, ThingType>(bag.switchTypeFilter.transform, "Resources", ThingType.Resource);

            // The windows: item info with put on / put off, and the slot choice.
            var windows = Ui.Add<InventoryWindows>(root.transform, "InventoryWindows");
            main.inventoryWindows = windows;
            windows.textHeaderPutOnL = new LString { term = "Inventory/put_on_header" };
            windows.textButtonPutOnL = new LString { term = "Inventory/put_on" };
            windows.textHeaderPutOffL = new LString { term = "Inventory/put_off_header" };
            windows.textButtonPutOffL = new LString { term = "Inventory/put_off" };
            windows.itemInfoWindow = ItemInfoWindow(windows.transform, "ItemInfo", "ItemAction");
            windows.windowSelectManSlot = SelectSlotWindow(windows.transform);

            main.modalWindow = ButtonTexts(Ui.ModalQuestion<ModalQuestionWindow>(root.transform, "InventoryMessage"));
            BackToMap(root.transform);
            BuildInventoryTutorial(root);
            Ui.Activate();
        }

        /// <summary>A paper doll: two weapon and two artifact points, each a button with its icon and selector.</summary>
        static InventoryPaperDollAndSlots PaperDoll(Transform parent, string name, string prefix)
        {
            var doll = Ui.Add<InventoryPaperDollAndSlots>(parent, name);
            doll.items = doll.gameObject.AddComponent<InventorySlotsOnDoll>();
            doll.items.slots = new[]
            {
                DollSlot(doll.transform, prefix + "Weapon1", "Weapon 1", ThingType.Weapon),
                DollSlot(doll.transform, prefix + "Weapon2", "Weapon 2", ThingType.Weapon),
                DollSlot(doll.transform, prefix + "Artifact1", "Artifact 1", ThingType.Artifact),
                DollSlot(doll.transform, prefix + "Artifact2", "Artifact 2", ThingType.Artifact),
            };
            return doll;
        }

        static InventorySlotOnDoll DollSlot(Transform parent, string name, string label, ThingType type)
        {
            var button = Ui.Button(parent, name, label, null, null);
            var slot = button.gameObject.AddComponent<InventorySlotOnDoll>();
            button.onClick.AddPersistentListener(slot, "OnPress");
            slot.typePutOn = type;
            slot.indexSlot = -1;
            slot.iconItem = Ui.Image(button.transform, "Icon");
            slot.iconItem.enabled = false;
            slot.selector = Ui.Image(button.transform, "Selector").transform;
            slot.selector.gameObject.SetActive(false);
            return slot;
        }

        static InventoryInfoCharWeaponText WeaponText(Transform parent, string name, int slot)
        {
            var weapon = Ui.Add<InventoryInfoCharWeaponText>(parent, name);
            weapon.text = Tmp(weapon.transform, name + "Bonus");
            weapon.slotInInventory = slot;
            return weapon;
        }

        /// <summary>A type tab of a ToggleSwitcherBase: a button that reports its type.</summary>
        static void TypeTab<TTab, TType>(Transform parent, string name, TType type)
            where TTab : ButtonToggleSwitchBase<TType> where TType : struct, System.IConvertible
        {
            var button = Ui.Button(parent, name, name, null, null);
            var tab = button.gameObject.AddComponent<TTab>();
            tab.itemType = type;
            tab.button = button;
        }

        static Transform InventoryItemPrefab()
        {
            using (PlayerLoop.AssetScope())
            {
                var button = Ui.Button(null, "Thing", "", null, null);
                var item = button.gameObject.AddComponent<InventoryScrollerItem>();
                button.onClick.AddPersistentListener(item, "OnPressMy");
                item.imageItem = Ui.Image(button.transform, "Icon");
                item.waitIndicatorImageDownload = Ui.Add<WaitIndicator>(button.transform, "IconWait", false);
                item.waitIndicatorImageDownload.root = item.waitIndicatorImageDownload.transform;
                item.textName = Ui.Text(button.transform, "Name");
                item.textCountItem = Ui.Text(button.transform, "Count");
                item.lifeTimeThingText = Ui.Text(button.transform, "Lifetime");
                button.gameObject.AddComponent<NamedByText>().text = item.textName;
                return button.transform;
            }
        }

        /// <summary>The item info window: icon, name, description and skills, lifetime, one action button, close.</summary>
        static InventoryWindowModalItemInfo ItemInfoWindow(Transform parent, string name, string actionName)
        {
            var window = Window<InventoryWindowModalItemInfo>(parent, name, null);
            var w = window.rootWindow;
            window.textHeader = Ui.Text(w, name + "Header");
            window.imageItem = Ui.Image(w, "Picture");
            window.textCaptionImage = Ui.Text(w, "ThingName");
            window.textInfo = Tmp(w, "Description");
            window.descriptionInfoText = DescriptionText(w);
            window.lifeTimeThingText = Ui.Text(w, "Lifetime");
            var action = Ui.Button(w, actionName, "", window, "OnPressButtonDown");
            window.buttonDown = action.transform;
            window.buttonText = action.GetComponentInChildren<Text>(true);
            Ui.Button(w, name + "Close", "Close", window, "OnPressClose");
            return window;
        }

        static DescriptionInfoText DescriptionText(Transform parent)
        {
            var description = Ui.Add<DescriptionInfoText>(parent, "Skills");
            description.fractionByImageIdComponent = description.gameObject.AddComponent<FractionByImageIdComponent>();
            description.fractionByImageIdComponent.fractionsByImageId = new FractionByImageIdComponent.FractionByImageId[0];
            return description;
        }

        static WindowSelectPaperDollSlot SelectSlotWindow(Transform parent)
        {
            var window = Window<WindowSelectPaperDollSlot>(parent, "SelectSlot", "Choose a slot");
            window.manAndItems = PaperDoll(window.rootWindow, "SelectDoll", "To");
            window.button = Ui.Button(window.rootWindow, "PutOnHere", "Put on", window, "OnPressButtonDown").transform;
            window.button.gameObject.SetActive(false);
            Ui.Button(window.rootWindow, "SelectSlotClose", "Close", window, "OnPressClose");
            return window;
        }

        /// <summary>The back button: a SelectSceneLoader on it loads the map when tapped.</summary>
        static void BackToMap(Transform parent)
        {
            var back = Ui.Button(parent, "Back", "Back", null, null);
            back.gameObject.AddComponent<SelectSceneLoader>().sceneName = "Map3dScene";
        }
    }

    /// <summary>The host's part: names a list row after the text it shows (the thing's name), so that `click NAME`
    /// finds it; an empty text leaves the prefab's name.</summary>
    public class NamedByText : MonoBehaviour
    {
        public Text text;
        string prefabName;

        void Awake() { prefabName = gameObject.name.Replace("(Clone)", ""); }

        void LateUpdate()
        {
            gameObject.name = string.IsNullOrEmpty(text.text) ? prefabName : text.text;
        }
    }
}
