/*
 * Shows one required component of a recipe: its name, an owned/required count and an icon. The row
 * dims when the player holds too few, and SetInfo reports whether the requirement is met. SetInfo
 * first turns a fraction base item placeholder into the player's faction item, then counts
 * matching inventory stacks, fills the texts and starts an icon download. Pressing the icon passes
 * the stored component to OnPressToIcon.
 */
using System;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using Assets.AR_RPG.Scripts.UserData;
using UnityEngine;
using UnityEngine.UI;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Localization;

namespace Assets.AR_RPG.Scripts.Workshop
{
    public class WorkshopItemNeedThing : MonoBehaviour
    {
        public Image imageThing;
        public Image imageDefault;
        public Text textName;
        public Text textCount;

        public CanvasGroup canvasGroup;

        private ReceiptItem.ComponentReceipt componentReceipt;
        public Action<ReceiptItem.ComponentReceipt> OnPressToIcon;

        public void PressToIcon()
        {
            if (OnPressToIcon != null)
            {
                OnPressToIcon(componentReceipt);
            }
        }

        public void SetDeactive()
        {
            // Half opacity marks a component the player cannot yet supply.
            canvasGroup.alpha = 0.5f;
        }

        public bool SetInfo(ReceiptItem.ComponentReceipt componentReceipt)
        {
            // Returns false before touching the row if the fraction base item cannot be resolved.
            if (!SetBaseItemIfNeed(componentReceipt))
            {
                return false;
            }
            // Sums every inventory stack with the same item id, so stacks of 3 and 2 count as 5.
            int countComponentThing = 0;
            var things = GlobalGameInfo.currentPlayerCharacterInfo.inventory.items;
            foreach (var item in things)
            {
                if (item.itemId == componentReceipt.item)
                {
                    countComponentThing += item.count;
                }
            }

            if(countComponentThing < componentReceipt.count)
            {
                SetDeactive();
            }

            this.componentReceipt = componentReceipt;

            // The real icon stays hidden until the download succeeds, so the default image shows
            // meanwhile.
            imageThing.gameObject.SetActive(false);

            textName.text = Localization.Localization.GetThingName(componentReceipt.item);

            var thingInfo = GameResources.GetThingInfo(componentReceipt.item);
            // When no thing info is found, the count text is left as it was and no icon is loaded.
            if (thingInfo != null)
            {
                string url = GlobalApiValues.CreateUrlSmallImage(thingInfo.icon);

                
				// Clamps only the displayed owned amount, so holding 7 of a required 5 shows 5/5;
				// the clamped value still satisfies the return check below.
				if (countComponentThing > componentReceipt.count) {
					countComponentThing = componentReceipt.count;
				}
                textCount.text = countComponentThing + "/" + componentReceipt.count;

                ImageDowloader.LoadImage(url, (sprite, isLoad) =>
				{
					if (isLoad)
					{
						imageThing.gameObject.SetActive(true);
						imageThing.sprite = sprite;
					}
					// The default image turns fully transparent whether or not the load succeeded.
					imageDefault.color = new Color(0, 0, 0, 0);
				});
            }
			// True when owned is at least required; for example 2 owned of 3 required returns
			// false.
			return (countComponentThing >= componentReceipt.count);
        }

        /// <summary>
        /// Only components flagged baseFractionItem are rewritten, to the base item id of the
        /// character's fraction. Other components return true unchanged. Logs an error and returns
        /// false when there is no current character or no entry for its fraction.
        /// </summary>
        private bool SetBaseItemIfNeed(ReceiptItem.ComponentReceipt componentReceipt)
        {
            if (componentReceipt.baseFractionItem)
            {
                var charInfo = GlobalGameInfo.currentPlayerCharacterInfo;
                if (charInfo == null)
                {
                    Debug.LogError("GlobalGameInfo.currentPlayerCharacterInfo == null");
                    return false;
                }

                var fraction = charInfo.stats.GetEnum<GameEnums.Fraction>("fraction");

                FractionJsonInfo fractionInfo = null;

                if (GameResources.dictFractionsInfo.TryGetValue(fraction, out fractionInfo))
                {
                    componentReceipt.item = fractionInfo.baseItemId;
                }
                else
                {
                    Debug.LogError("Dont find fraction"); 
                    return false;
                }
            }
            return true;
        }
    }
}
