/*
 * Fills the object-action window for another player's character and turns its button into an
 * attack. On each delayed tick it re-reads the character from GlobalGameInfo and rebuilds the
 * description text. The button is enabled only when the target is in action range, alive and not
 * in the player's group, and the player is alive. If the character is gone, the window closes;
 * pressing the button hides the window and sends the attack for this object id.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Inventory;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;

using Assets.AR_RPG.Scripts.UI.ScrollItems;
using Assets.AR_RPG.Scripts.UI.Window;
using Assets.AR_RPG.Scripts.Map3d.Utils;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Assets.AR_RPG.Scripts.Utils;

namespace Assets.AR_RPG.Scripts.Map3d.Windows.ActionToObject
{
    public class InfoByCharacter : InfoGameMarkerBase
    {

        protected override void StartUpdate()
        {
            // Character targets use no hold-to-act progress, so the bar and its text line are
            // hidden once, when the handler is set.
            windowActionToObject.SetButtonText(Localization.Localization.GetCommon("attack"));
            windowActionToObject.HideProgressBar();
            windowActionToObject.descriptionAndProgress.gameObject.SetActive(false);
        }

        public override void CustomUpdateDelay()
        {
            // Called every timeUpdate seconds by the window; a null lookup means the character no
            // longer exists, so the window is closed.
            var charInfo = GlobalGameInfo.GetCharInfoById(this.objectId);
            if (charInfo != null)
            {
                UpdateInfo(charInfo);
            }
            else { 
                windowActionToObject.OnPressButtonClose();
            }

        }

        public override void OnStartPress()
        {
            // The window hides before the attack is requested, so the attack is sent on press
            // start without waiting for release.
            windowActionToObject.Hide();
            AttacksController.PlayerAttackToOtherPlayer(this.objectId, null);
        }

        public override void OnEndPress()
        {
        }

        private void UpdateInfo(CharInfo charInfo)
        {
            SetAvatar(charInfo);

            windowActionToObject.headerText.text = Localization.Localization.GetCommon("character");
            StringBuilder builder = new StringBuilder();
            var name = charInfo.stats.GetString("name");
            if (!string.IsNullOrEmpty(name))
                builder.AppendLine(Localization.Localization.GetCommon("name") + ": " + name);
            var level = charInfo.stats.GetInt("level");
            if (level.HasValue)
                builder.AppendLine(Localization.Localization.GetCommon("level") + ": " + level);

            var groupName = charInfo.stats.GetString("group_name");
            if (!string.IsNullOrEmpty(groupName))
                builder.AppendLine(Localization.Localization.GetCommon("group") + ": " + groupName);

            var groupId = charInfo.stats.GetLong("group_id");
            GameEnums.Fraction fraction = charInfo.stats.GetEnum<GameEnums.Fraction>("fraction");

            // The fraction line has no presence check and is always written.
            builder.AppendLine(Localization.Localization.GetCommon("fraction") + ": " + Localization.Localization.GetFraction(fraction.ToString()));


            var currientChar = GlobalGameInfo.currentPlayerCharacterInfo;
            var markerCharacter = windowActionToObject.mapMarkers.GetMarkerToId(this.objectId);
            if (markerCharacter != null)
            {
                bool canAttack = true;
                // distanceToPlayerKm is truncated to whole metres, and above 1000 a plus sign is
                // added; for example, 1.2345 km shows as 1234+ м and 0.0505 km as 50 м.
                int distance = (int)(markerCharacter.distanceToPlayerKm * 1000);
                if (distance > 1000)
                {
                    builder.AppendLine(Localization.Localization.GetCommon("distance") + ": " + distance + "+ м");
                }
                else
                {
                    builder.AppendLine(Localization.Localization.GetCommon("distance") + ": " + distance + " м");
                }
                
                var thisGroupId = currientChar.stats.GetLong("group_id");
                // Sharing a group blocks the attack only when both group ids exist, neither is -1,
                // and they match.
                if (thisGroupId.HasValue && groupId.HasValue && (thisGroupId.Value != -1 && groupId.Value != -1) && thisGroupId.Value == groupId.Value)
                {
                    canAttack = false;
                    builder.AppendLine("<color=#808080ff>" + Localization.Localization.GetCommon("cant_attack_you_group") + "</color>");
                }

                var isDeadOtherPlayer = charInfo.stats.GetBool("is_dead");
                if (isDeadOtherPlayer.HasValue && isDeadOtherPlayer.Value)
                {
                    canAttack = false;
                    builder.AppendLine("<color=#808080ff>" + Localization.Localization.GetCommon("cant_attack_dead") + "</color>");
                }

                var isDeadPlayer = currientChar.stats.GetBool("is_dead");
                if (isDeadPlayer.HasValue && isDeadPlayer.Value)
                {
                    canAttack = false;
                    builder.AppendLine("<color=#808080ff>" + Localization.Localization.GetCommon("cant_attack_you_dead") + "</color>");
                }

                // Out of range disables the button whatever the other checks found; in range, the
                // button is enabled only if no earlier check set canAttack to false.
                if (!MapUtils.CheckActionDistance(markerCharacter))
                {
                    windowActionToObject.HideButton();
                    builder.Append("<color=#808080ff>" + Localization.Localization.GetCommon("aim_too_far") + "</color>");
                }
                else
                {
                    if (canAttack)
                        windowActionToObject.ShowButton();
                }

                if (!canAttack)
                    windowActionToObject.HideButton();
            }
            else
            {
                // Without a map marker the distance and range cannot be checked, so the button
                // stays disabled.
                windowActionToObject.HideButton();
            }

            // The text is rebuilt from scratch on each tick, so changes in stats or distance show
            // within one update interval.
            windowActionToObject.description.text = builder.ToString();
        }

        private void SetAvatar(CharInfo charInfo) {
            string avatarUrl = charInfo.stats.GetString("avatar_url");
            // An empty avatar url leaves the avatar area as it was; LoadImageAvatar itself skips
            // repeated downloads of the same url.
            if (!string.IsNullOrEmpty(avatarUrl))
            {
                windowActionToObject.LoadImageAvatar(avatarUrl);
            }
        }
    }
}
