namespace Assets.AR_RPG.Scripts.Utils.SaveLoadResources
{
    /// <summary>
    /// Receives the end of one load: isLoadOk with the bytes, or false with null bytes. fullUrl
    /// is the url the load was asked for.
    /// </summary>
    public interface IChacheLoadDone
    {
        void OnEndLoad(bool isLoadOk, byte[] loadBytes, string fullUrl);
    }
}
