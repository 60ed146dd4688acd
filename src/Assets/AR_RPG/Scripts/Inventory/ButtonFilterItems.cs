/*
 * Toggle switch button typed on ThingTypes.Type; all its behaviour lives in
 * ButtonToggleSwitchBase.
 */
using static Assets.AR_RPG.Scripts.GameInformation.ThingTypes;
using Assets.AR_RPG.Scripts.UI;

namespace Assets.AR_RPG.Scripts.Inventory
{
    public class ButtonFilterItems : ButtonToggleSwitchBase<Type>
    {
    }
}
