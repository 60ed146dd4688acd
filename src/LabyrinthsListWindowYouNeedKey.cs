/*
 * Modal window telling the player which key a labyrinth needs, showing the key's icon and
 * localized name taken from the first entrance fee entry.
 */
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.UI.Window;
using static ServerTypes;
using UnityEngine;
using UnityEngine.UI;

public class LabyrinthsListWindowYouNeedKey : ModalWindowImageBase
{
    public Text needKeyText;


	public void ShowWindow(LabyrinthGetListData itemInfo)
    {
        SetDefaultSprite();
        Show();
        // The default sprite is set before any lookup, so it stays when the key has no thing info;
        // the text is set either way, with the thing name on a new line.
        if (itemInfo != null && itemInfo.entranceFee.Length > 0)
        {
            var keyFee = itemInfo.entranceFee[0];

            var keyDetails = GameResources.GetThingInfo(keyFee.itemId);
            if (keyDetails != null)
            {
                SetImage(keyDetails.icon);
            }
            SetText(keyFee.itemId);
        }
    }

    void SetText(string idThing)
    {
        needKeyText.text = string.Format(Localization.GetLabyrinths("LabelNeedKey"), "\n" + Localization.GetThingName(idThing));
    }
}
