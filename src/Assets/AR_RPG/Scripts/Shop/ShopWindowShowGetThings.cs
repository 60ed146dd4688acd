/*
 * Shows a modal list of received things: SetItems hands the array to the scroller and opens the
 * window only when it is closed, so a repeated call just refreshes the contents.
 */
using Assets.AR_RPG.Scripts.Map3d.Windows.ThingScroller;
using Assets.AR_RPG.Scripts.UI.Window;
using Assets.AR_RPG.Scripts.UserData;
using Assets.NetworkApi.Scripts.Api.Commands.Game;

namespace Assets.AR_RPG.Scripts.Shop
{
    public class ShopWindowShowGetThings:ModalWindowBase
    {
        public ThingScroller thingScroller;
        
        public void SetItems(ItemThing[] items)
        {
            thingScroller.SetInfo(items);
            if (!IsShow())
            {
                Show();    
            }
        }
    }
}
