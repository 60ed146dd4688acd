/*
 * Marks a MapObjectBase entry as a power place, adding no members.
 */
namespace Assets.AR_RPG.Scripts.Map3d.Objects.Info
{
    public class PowerPlaceObject:MapObjectBase
    {
        
    }
}
