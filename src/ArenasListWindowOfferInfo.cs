/*
 * Shows one arena offer in a modal window and lets the player attack it. ShowWindow stores the
 * offer id and the optional group name, fills the text labels, starts the owner's avatar image
 * through SetImage, and then opens the window. Pressing attack hides the window and passes the
 * stored offer id to OnPressAttackButton. The SetSprite override sizes the avatar to the shape of
 * whatever sprite arrives.
 */
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.UI.Window;
using Assets.AR_RPG.Scripts.Utils;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ArenasListWindowOfferInfo : ModalWindowImageBase
{
    public Action<string> OnPressAttackButton;

    [Header("Window content")]
    public Text nickNameLabel;
    public Text levelLabel;
    public Text clanLabel;
    public Text fractionLabel;
    public Text goldRateLAbel;
    public RectTransform rectTransformAvatar;

    private string groupName;
    private string offerId;

    public void ShowWindow(ServerTypes.ArenaOfferData offerInfo, string groupName = "")
    {
        offerId = offerInfo.offerId;
        
        // The group name has to be stored before SetInfoInWindow runs, because that method reads
        // it to decide whether the clan label is shown.
        this.groupName = groupName;
        SetInfoInWindow(offerInfo);
        SetImage(offerInfo.owner.avatarUrl);
        Show();
    }

    private void SetInfoInWindow(ServerTypes.ArenaOfferData offerInfo)
    {
        // The clan label is hidden first so that a group from an earlier offer does not stay
        // visible when the same window is reused without one.
        clanLabel.gameObject.SetActive(false);
        var charShortInfo = offerInfo.owner;
        goldRateLAbel.text = offerInfo.rate.ToString();
        nickNameLabel.text = charShortInfo.name;
        levelLabel.text = Localization.GetCommon("level_short") + ". " + charShortInfo.level;
        fractionLabel.text = Localization.GetCommon("fraction") + ": " + Localization.GetFraction(charShortInfo.fraction.ToString());
        if (!string.IsNullOrEmpty(groupName))
        {
            clanLabel.gameObject.SetActive(true);
            clanLabel.text = Localization.GetCommon("group") + ": " + groupName;
        }
    }

    public void OnPressAttack()
    {
        Hide();
        OnPressAttackButton?.Invoke(offerId);
    }

     protected override void SetSprite(Sprite sprite)
    {
        base.SetSprite(sprite);
        // A landscape sprite gets a width delta of 400 and a height delta of 0, so 600x300 gives
        // (400, 0); a square sprite fails the strict test and gets (0, 400).
        if(sprite.rect.width > sprite.rect.height)
        {
            rectTransformAvatar.sizeDelta = new Vector2(400, 0);
        }
        else
        {
            rectTransformAvatar.sizeDelta = new Vector2(0, 400);
        }
    }
}
