/*
 * Shapes LitJson fills from server files: a gold-and-effect reward, an in-app product keyed by
 * productId, and the item counts and default template for place creation.
 */
namespace Assets.AR_RPG.Scripts.GameInformation
{
    public class Reward
    {
        public int gold;
        public string removeEffect;
    }

    public class InAppProduct
    {
        public string icon;
        public string productId;
        public Reward reward;

    }




    public class PlaceCreationInfo
    {
        public ItemInfo[] commissioning;
        public ItemInfo[] foundation;
        public string defaultTemplateId;

        public class ItemInfo
        {
            public int count;
            public string itemId;
        }
    }
}
