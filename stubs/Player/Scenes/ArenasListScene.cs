// The host's part: the "ArenasList" scene of arena offers (no Scenes constant names it): the open offers of
// other players (a tap opens one, whose Attack accepts it), the button that creates one's own offer (a window
// with the rate's -/+ counter, from the arena's minimum up to the gold held) or, once there is one, shows it
// (a window that cancels it), and the way back to the map.
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.ArenasList;
using Assets.AR_RPG.Scripts.ArScene;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.UI;
using Assets.AR_RPG.Scripts.Utils.AnimationToTime;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static partial class Boot
    {
        public const string ArenasListScene = "ArenasList";

        /// <summary>The map's button to the arena offers.</summary>
        static void BuildArenaButton(MapSceneParts map)
        {
            var loader = Ui.Node(map.buttons, "ArenaButton").AddComponent<SceneLoader>();
            Ui.Button(loader.transform, "Arena", "Arena", loader, "OpenScene", ArenasListScene);
        }

        static void BuildArenasListScene()
        {
            var root = Ui.Root(ArenasListScene);
            var t = root.transform;
            Ui.Add<EventSystem>(t, "EventSystem");
            Ui.Text(t, "Title", "Arena");
            var main = Ui.Add<ArenasListMain>(t, "ArenasListMain", false);

            var message = Ui.ModalQuestion<ModalQuestionWindow>(t, "ArenasMessage");
            main.modalQuestionWindow = message;
            main.networkCommands = main.gameObject.AddComponent<NetworkCommands>();
            main.networkCommands.modalWindow = message;
            main.networkCommands.waitIndicator = BuildWaitIndicator(t, "ArenasWait", "Please wait…");

            // The list of offers, pulled down to refresh.
            var pull = Ui.PullScroll(t, "Offers");
            main.scrollRectPullUpdate = pull;
            main.scroller = Ui.Add<ArenasListScroller>(pull.transform, "OfferList");
            main.scroller.rootItems = Ui.Node(main.scroller.transform, "Items").transform;
            main.scroller.initPoolSize = 5;
            using (PlayerLoop.AssetScope()) main.scroller.itemPrefab = ArenaOfferRowPrefab();

            main.buttonCreateArrena = Ui.Button(t, "CreateOffer", "Create an offer", main, "OnPressButtonCreateMyOffer");
            main.buttonFindContender = Ui.Button(t, "MyOffer", "My offer", main, "OnPressButtonFindContender");
            main.buttonCreateArrena.gameObject.SetActive(false);
            main.buttonFindContender.gameObject.SetActive(false);
            Ui.Button(t, "Back", "Back", root.AddComponent<SceneLoader>(), "OpenScene", Scenes.Map3d);

            // ---- the windows ----
            var create = Window<ArenasListWindowCreateMyOffer>(t, "CreateOfferWindow", "New arena offer");
            var rate = Ui.Add<ButtonsIncDecMoney>(create.rootWindow, "Rate");
            rate.countText = Ui.Text(rate.transform, "RateCount");
            rate.butttonDec = ArenaHoldButton(rate.transform, "RateDown", "-");
            rate.buttonInc = ArenaHoldButton(rate.transform, "RateUp", "+");
            create.buttonsIncDec = rate;
            var minRate = Ui.Add<ArenasListMinGoldCountLabel>(create.rootWindow, "MinRate");
            minRate.lable = Ui.Text(minRate.transform, "MinRateText");
            create.buttonCreate = Ui.Button(create.rootWindow, "CreateOfferOk", "Create", create, "OnPressCreateOffer");
            Ui.Button(create.rootWindow, "CreateOfferClose", "Close", create, "OnPressClose");
            main.windowCreateMyOffer = create;

            var mine = Window<ArenasListWindowMyOfferInfo>(t, "MyOfferWindow", "My arena offer");
            mine.goldRateLAbel = Ui.Text(mine.rootWindow, "MyRate");
            Ui.Button(mine.rootWindow, "CancelOffer", "Cancel the offer", mine, "OnPressButtonCancelOffer");
            Ui.Button(mine.rootWindow, "MyOfferClose", "Close", mine, "OnPressClose");
            main.windowMyOfferInfo = mine;

            var offer = Window<ArenasListWindowOfferInfo>(t, "OfferWindow", "Arena offer");
            var w = offer.rootWindow;
            offer.imageItem = Ui.Image(w, "OwnerAvatar");
            offer.imageItem.sprite = BlankSprite("Avatar");
            offer.rectTransformAvatar = (RectTransform)offer.imageItem.transform;
            offer.nickNameLabel = Ui.Text(w, "OwnerName");
            offer.levelLabel = Ui.Text(w, "OwnerLevel");
            offer.fractionLabel = Ui.Text(w, "OwnerFraction");
            offer.clanLabel = Ui.Text(w, "OwnerGroup");
            offer.goldRateLAbel = Ui.Text(w, "OfferRate");
            Ui.Button(w, "Attack", "Attack", offer, "OnPressAttack");
            Ui.Button(w, "OfferClose", "Close", offer, "OnPressClose");
            main.windowOfferInfo = offer;

            message.transform.SetAsLastSibling();
            Ui.Activate();
            // On last, once the windows and the list it drives have woken.
            main.gameObject.SetActive(true);
        }

        /// <summary>A row of the list: the owner's avatar, name and level, and the rate; a tap opens it.</summary>
        static Transform ArenaOfferRowPrefab()
        {
            var row = new GameObject("Offer", typeof(RectTransform));
            var item = row.AddComponent<ArenasListScrollerItem>();
            var button = row.AddComponent<Button>();
            button.targetGraphic = row.AddComponent<Image>();
            button.onClick.AddPersistentListener(item, "OnPressMy");
            var avatar = Ui.Add<ImageAutoSetSizeAspect>(row.transform, "OwnerPicture");
            avatar.image = avatar.gameObject.AddComponent<Image>();
            avatar.image.sprite = BlankSprite("Avatar");
            avatar.rectTransform = (RectTransform)avatar.transform;
            item.avatarImage = avatar;
            item.characterNameLabel = Ui.Text(row.transform, "Name");
            item.levelLabel = Ui.Text(row.transform, "Level");
            item.countGoldLabel = Ui.Text(row.transform, "Gold");
            return row.transform;
        }

        /// <summary>A button that counts while it is held (PressedButton plays its own click, so its ButtonSound is off).</summary>
        static PressedButton ArenaHoldButton(Transform parent, string name, string label)
        {
            var button = Ui.Add<PressedButton>(parent, name);
            button.targetGraphic = button.gameObject.AddComponent<Image>();
            button.gameObject.AddComponent<ButtonSound>();
            Ui.Text(button.transform, "Label", label);
            return button;
        }
    }
}
