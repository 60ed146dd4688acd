/*
 * A toggle switcher typed on thing types, adding nothing to its base.
 */
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.UI.ScrollItems;

namespace Assets.AR_RPG.Scripts.Workshop
{
    public class WorkshopSwitcherFilterList : ToggleSwitcherBase<ThingTypes.Type>
    {
    }
}
