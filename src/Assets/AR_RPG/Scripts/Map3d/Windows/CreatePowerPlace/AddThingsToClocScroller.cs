/*
 * Lists the items a power place still needs and lets the player choose how many of each to add.
 * The scroller builds one row per DataCreateCloc entry. Each row shows progress toward a fixed
 * total of 450, limits its counter to what is both needed and owned, and downloads the item icon.
 * ResetItem returns a row to the default icon and a zero count for reuse.
 */
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using UnityEngine;
using UnityEngine.UI;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Map3d.Windows.ActionToObject;

namespace Assets.AR_RPG.Scripts.Map3d.Windows.CreatePowerPlace
{
    public class AddThingsToClocScroller : ScrollerBase<AddThingsToClocScrollerItem>
    {
        private DataCreateCloc[] items;

        public void SetInfo(DataCreateCloc[] items)
        {
            this.items = items;
            MakeItems();
        }

        void MakeItems()
        {
            // A null array leaves the existing rows in place.
            if (items == null)
                return;

            RemoveOldItems();

            foreach (var itemInfo in items)
            {
                AddThingsToClocScrollerItem item = CreateScrollItem();
                item.SetInfo(itemInfo);
            }
        }
    }

    public class AddThingsToClocScrollerItem : ScrollerItemBase
    {
        public Image imageItem;
        public Text textName;
        public Text textCountItem;
        public Trade.ButtonsIncDec buttonsIncDec;
        public DataCreateCloc itemInfo { get; private set; }

        public Sprite defaultSprite;
        string urlIcon;

        public void SetInfo(DataCreateCloc item)
        {
            int maxCount = 450;
            // Progress is counted against a fixed 450; with countNead 120 the name line ends in
            // 330 / 450.
            int currentLvl = maxCount - item.countNead;
            this.itemInfo = item;

            textName.text = Localization.Localization.GetThingName(itemInfo.itemId);
            textName.text = textName.text + ": " + currentLvl + " / " + maxCount;

            // The counter's maximum and starting value are the smaller of the owned and needed
            // counts; owning 50 of 120 needed gives a range of 0 to 50, starting at 50.
            if (item.currentInInventory < item.countNead) {
                buttonsIncDec.SetMaxMin(0, item.currentInInventory);
                buttonsIncDec.SetCount(item.currentInInventory);
            }
            else {
                buttonsIncDec.SetMaxMin(0, item.countNead);
                buttonsIncDec.SetCount(item.countNead);
            }

            // Passes false only when countNead is 0 and the total is reached.
            buttonsIncDec.SwitchInactive(!(currentLvl == maxCount));
            SetIcon(item);
        }

        void OnDestroy()
        {
            if (!string.IsNullOrEmpty(urlIcon))
            {
                // Cancels a pending icon download by url when the row is destroyed.
                ImageDowloader.StopLoad(urlIcon);
            }
        }

        void SetIcon(DataCreateCloc item)
        {
            if (defaultSprite == null)
            {
                // The first call records the prefab's sprite so that ResetItem can restore it.
                defaultSprite = this.imageItem.sprite;
            }

            if (GameInformation.GameResources.dictThingsDetails == null)
                return;
            ThingDetails tingDetails = null;
            if (GameInformation.GameResources.dictThingsDetails.TryGetValue(item.itemId, out tingDetails))
            {

                urlIcon = GlobalApiValues.CreateUrlSmallImage(tingDetails.icon);
                ImageDowloader.LoadImage(urlIcon, (sprite, b) =>
                {
                    if (b)
                    {
                        // The row may be destroyed before the download ends, so the image is
                        // checked first.
                        if (this.imageItem != null)
                            this.imageItem.sprite = sprite;
                    }
                });
            }
        }

        public override void ResetItem()
        {
            if (defaultSprite != null)
            {
                this.imageItem.sprite = defaultSprite;
            }

            // Setting the counter back to 0 clears the previous row's choice before reuse.
            this.buttonsIncDec.SetCount(0);
        }
    }
}
