/*
 * Fills one reward row in the achievement window: the localized thing name, the count with an "x"
 * in front (count 3 shows "x3"), and an icon downloaded in the background.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Notification.Window
{
    public class ItemWindowAchiviementsInfo : MonoBehaviour
    {
        public Image imageDefault;
        public Image imageThing;
        public Text nameThing;
        public Text countText;

        public void SetInfo(ItemThing itemThing)
        {
            nameThing.text = Localization.Localization.GetThingName(itemThing.itemId);
            countText.text = "x" + itemThing.count;

            // The thing image is hidden and the default image made transparent until the download
            // succeeds; if no thing info exists or the download fails, both stay that way.
            imageThing.gameObject.SetActive(false);
            imageDefault.color = new Color(0, 0, 0, 0);

            ThingDetails info = GameResources.GetThingInfo(itemThing.itemId);
            if (info != null)
            {
                string url = GlobalApiValues.CreateUrlSmallImage(info.icon);
                ImageDowloader.LoadImage(url, (sprite, succes) =>
                {
                    if (succes)
                    {
                        imageThing.gameObject.SetActive(true);
                        imageThing.sprite = sprite;
                    }
                });
            }
        }
    }
}
