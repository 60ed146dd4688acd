/*
 * Sets up the group-creation window: it finds the item the player's fraction needs to create a
 * group and shows that item's name and icon. The buttons are enabled only if that item is in the
 * inventory. Start runs the item search before the inventory check because the check compares
 * inventory items against itemForCreation. The found item's objectId is written into
 * MakeInfo.info, which the creation request later sends.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.UI.Window;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Group
{
    public class GroupCreateWindow : ModalWindowBase
    {
        [SerializeField]
        public MakeInfo makeInfo;
        [SerializeField]
        public Text nameThing;
        [SerializeField]
        public Image imageThing;
        [SerializeField]
        public Button buttonThing;
        [SerializeField]
        public Button buttonCreate;
        [HideInInspector]
        public string itemForCreation;
        Sprite defaultSprite;

        void Start()
        {
            Show();
            SearchItemForCreation();
            SearchItemInInventory();
        }
        public void SearchItemForCreation()
        {
            // Scans every thing definition with no break. When several creation items fit the
            // fraction, the last one wins, and each match restarts the icon load.
            foreach (var item in GameResources.dictThingsDetails)
            {
                if (item.Value.groupCreation)
                {
                    if (item.Value.fraction == GlobalGameInfo.currentPlayerCharacterInfo.stats.GetEnum<GameEnums.Fraction>("fraction"))
                    {
                        nameThing.text = Localization.Localization.GetThingName(item.Value.id);
                        itemForCreation = item.Value.id;
                        LoadImage(item.Value.icon);
                    }
                }
            }
        }
        public void SearchItemInInventory()
        {
            // Both buttons start disabled and are enabled only by a matching inventory item; the
            // first match supplies the objectId.
            buttonThing.interactable = false;
            buttonCreate.interactable = false;
            for (int i = 0; i < GlobalGameInfo.currentPlayerCharacterInfo.inventory.items.Length; i++)
            {
                if (GlobalGameInfo.currentPlayerCharacterInfo.inventory.items[i].itemId == itemForCreation)
                {
                    buttonThing.interactable = true;
                    buttonCreate.interactable = true;
                    makeInfo.info.itemObjectId = GlobalGameInfo.currentPlayerCharacterInfo.inventory.items[i].objectId;
                    break;
                }
            }
        }

        public void LoadImage(string urlImage)
        {
            // The sprite set in the scene is cached on first use so each load can reset to it; a
            // failed download leaves that default in place.
            if (defaultSprite == null)
            {
                defaultSprite = imageThing.sprite;
            }
            imageThing.sprite = defaultSprite;
            string fullUrl = GlobalApiValues.GetUrlWithRootServer(urlImage);
            ImageDowloader.LoadImage(fullUrl, (sprite, ok) =>
            {
                if (ok)
                {
                    imageThing.sprite = sprite;
                }
            });
        }
    }
}
