/*
 * Fills the object-action window for a power place with its name and distance, and enables the
 * button only while the place is within action range. On each delayed tick it re-reads the place
 * from GlobalGameInfo and closes the window when the place is no longer found. It overrides no
 * press handlers, so the inherited empty ones apply.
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

namespace Assets.AR_RPG.Scripts.Map3d.Windows.ActionToObject
{
    public class InfoByPowerPlace : InfoGameMarkerBase
    {
        protected override void StartUpdate()
        {

        }

        public override void CustomUpdateDelay()
        {
            var placeInfo = GlobalGameInfo.GetPlaceInfoById(this.objectId);
            if (placeInfo != null)
            {
                UpdateInfo(placeInfo);
            }
            else
            {
                windowActionToObject.OnPressButtonClose();
            }
        }

        private void UpdateInfo(PlaceInfo placeInfo)
        {
            windowActionToObject.DisableAvatar();

            windowActionToObject.headerText.text = Localization.Localization.GetCommon("power_place");
            StringBuilder builder = new StringBuilder();
            if (!string.IsNullOrEmpty(placeInfo.name))
                builder.Append("\n" + Localization.Localization.GetCommon("name") + ": " + placeInfo.name);



            var powerPlaceObject = windowActionToObject.mapMarkers.GetMarkerToId(this.objectId);
            if (powerPlaceObject != null)
            {
                // Same truncation to metres as in the other handlers: above 1000 m the value gets
                // a plus sign.
                int distance = (int)(powerPlaceObject.distanceToPlayerKm * 1000);
                if (distance > 1000)
                {
                    builder.Append("\n" + Localization.Localization.GetCommon("distance") + ": " + distance + "+ м");
                }
                else
                {
                    builder.Append("\n" + Localization.Localization.GetCommon("distance") + ": " + distance + " м");
                }

                if (MapUtils.CheckActionDistance(powerPlaceObject))
                {
                    windowActionToObject.ShowButton();
                }
                else
                {
                    windowActionToObject.HideButton();
                    builder.Append("\n<color=#808080ff>" + Localization.Localization.GetCommon("aim_too_far") + "</color>\n");
                }

            }
            else
            {
                // No marker means there is no distance to check, so the button is disabled.
                windowActionToObject.HideButton();
            }

            windowActionToObject.description.text = builder.ToString();
        }
    }
}
