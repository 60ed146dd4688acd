/*
 * Toggle switch whose options are values of the Type nested in ThingTypes.
 */
using static Assets.AR_RPG.Scripts.GameInformation.ThingTypes;
using Assets.AR_RPG.Scripts.UI;

namespace Assets.AR_RPG.Scripts.Workshop
{
    public class WorkshopButtonFilterSwitch : ButtonToggleSwitchBase<Type>
    {
    }
}
