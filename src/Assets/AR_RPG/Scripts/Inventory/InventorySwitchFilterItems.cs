/*
 * A toggle switcher keyed by item type; SetFilterItem selects a filter through the same handler a
 * button press uses.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using static Assets.AR_RPG.Scripts.GameInformation.ThingTypes;
using Assets.AR_RPG.Scripts.UI.ScrollItems;

namespace Assets.AR_RPG.Scripts.Inventory
{
    public class InventorySwitchFilterItems : ToggleSwitcherBase<Assets.AR_RPG.Scripts.GameInformation.ThingTypes.Type>
    {
        public void SetFilterItem(Assets.AR_RPG.Scripts.GameInformation.ThingTypes.Type type)
        {
            OnPressButtonFilter(type);
        }
    }
}
