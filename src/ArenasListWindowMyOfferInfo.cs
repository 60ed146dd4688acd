/*
 * Shows the player's own arena offer in a modal window with its localized rate, then on cancel
 * hides the window and hands the stored offer id to any subscribed handler.
 */
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.UI.Window;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ArenasListWindowMyOfferInfo : ModalWindowBase
{
    public Action<string> OnPressCancelOffer;

    [Header("Window content")]
    public Text goldRateLAbel;

    private string offerId;

    public void ShowWindow(ServerTypes.ArenaOfferData offerInfo)
    {
        // Kept because the cancel button's handler takes no arguments and must still report which
        // offer to cancel.
        offerId = offerInfo.offerId;
        SetInfoInWindow(offerInfo);
        Show();
    }

    void SetInfoInWindow(ServerTypes.ArenaOfferData offerInfo)
    {
        goldRateLAbel.text = Localization.GetCommon("rate") + ": " + offerInfo.rate;
    }

    public void OnPressButtonCancelOffer()
    {
        Hide();
        if (OnPressCancelOffer != null)
            OnPressCancelOffer(offerId);
    }
}
