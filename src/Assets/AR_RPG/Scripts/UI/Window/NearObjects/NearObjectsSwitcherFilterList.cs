/*
 * Binds the shared toggle switcher to the near-objects filter types.
 */
using Assets.AR_RPG.Scripts.UI.ScrollItems;

namespace Assets.AR_RPG.Scripts.UI.Window.NearObjects
{
    public class NearObjectsSwitcherFilterList : ToggleSwitcherBase<NearObjectsButtonFilterSwitch.ButtonType>
    {

    }
}
