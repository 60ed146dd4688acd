// The host's part: what the inventory, workshop and shop areas put on the map: the buttons that open their
// scenes, and the "buy gold" window (ModalWindowBuyGold), a shop of its own that it narrows to gold packs and ads
// (rewarded through UnityAds).
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Shop;
using Assets.AR_RPG.Scripts.Shop.ModalWindowBuyGold;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Boot
    {
        /// <summary>The buttons in the map's row, the window over the map (both hidden with the map).</summary>
        static void BuildEconomyHud(MapSceneParts map)
        {
            var loader = Ui.Node(map.buttons, "EconomyButtons").AddComponent<SceneLoader>();
            Ui.Button(loader.transform, "Inventory", "Inventory", loader, "OpenScene", Scenes.Inventory);
            Ui.Button(loader.transform, "Workshop", "Workshop", loader, "OpenScene", WorkshopScene);
            Ui.Button(loader.transform, "Shop", "Shop", loader, "OpenScene", ShopScene);

            var window = Window<ModalWindowBuyGold>(map.windows, "BuyGoldWindow", "Buy gold");
            window.canvasScaler = window.gameObject.AddComponent<CanvasScaler>();
            window.backgroundSize = (RectTransform)window.rootWindow;
            window.contentScrollerRoot = (RectTransform)Ui.Node(window.rootWindow, "BuyGoldContent").transform;
            var holder = Ui.Node(window.contentScrollerRoot, "BuyGoldShop");
            window.shopMain = BuildShop(holder, "BuyGold", ShopItemType.Other, new string[0], new ShopItemType[0], true);
            Ui.Button(window.rootWindow, "BuyGoldClose", "Close", window, "OnPressClose");
            Ui.Button(loader.transform, "BuyGold", "Buy gold", window, "Show");
        }
    }
}
