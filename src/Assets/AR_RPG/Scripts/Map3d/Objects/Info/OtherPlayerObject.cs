/*
 * Marks a MapObjectBase entry as another player, adding no members.
 */
namespace Assets.AR_RPG.Scripts.Map3d.Objects.Info
{
    public class OtherPlayerObject:MapObjectBase
    {
        
    }
}
