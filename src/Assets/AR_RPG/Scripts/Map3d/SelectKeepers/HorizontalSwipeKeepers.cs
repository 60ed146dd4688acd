/*
 * Binds the generic swipe carousel to keeper records without adding any behaviour.
 */
using Assets.AR_RPG.Scripts.DataFromApi;

namespace Assets.AR_RPG.Scripts.Map3d.SelectKeepers
{
    public class HorizontalSwipeKeepers : HorizontalSwipeObjects<PlaceInfo.Keeper>
    {
        
    }
}
