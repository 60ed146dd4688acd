/*
 * Holds a url together with the receiver waiting for its bytes.
 */
namespace Assets.AR_RPG.Scripts.Utils.SaveLoadResources
{
    public class ChacheTask
    {
        public IChacheLoadDone chacheLoad;
        public string url;
    }
}
