/*
 * Shows one group's details in a modal and binds its single action button to either join or
 * cancel, depending on whether the player has already requested. CallModal must run before Tap,
 * since it sets the stored group id and the onTap target.
 */
using Assets.AR_RPG.Scripts.Utils;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Group
{
    public class ModalGroup :AboutGroup
    {
        [SerializeField]
        public Group network;
        [SerializeField]
        public Button btn;
        [SerializeField]
        public Text btnText;
        Action<long> onTap;
        long id;
        public void CallModal(GroupInfo info)
        {           
            var iconUrl = "https://game-server.example/" + info.iconUrl;
            // The icon keeps its current state until the download callback enables it and swaps
            // the sprite, whatever isOk reports.
            ImageDowloader.LoadImage(iconUrl, (sprite, isOk) =>
            {
                icon.enabled = true;
                icon.sprite = sprite;
            });
            name.text = info.name;
            description.text = info.description;
            id = info.groupId;
            gameObject.SetActive(true);
            if (info.requested)
            {
                onTap = network.CancelRequest;
                btnText.text = Localization.Localization.GetCommon("remove_applicetion");
            }
            else
            {
                onTap = network.SendRequest;
                btnText.text = Localization.Localization.GetCommon("apply_now");
            }
        }
        public void Tap()
        {
            Debug.Log(id);
            onTap(id);
        }
        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
