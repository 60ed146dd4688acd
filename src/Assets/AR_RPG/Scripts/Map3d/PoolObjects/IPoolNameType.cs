namespace Assets.AR_RPG.Scripts.Map3d.PoolObjects
{
    /// <summary>
    /// An object kept in PoolGameObjects: GetName is the name of the pool it belongs to.
    /// </summary>
    public interface IPoolNameType
    {
        string GetName();
    }
}
