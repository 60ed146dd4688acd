/*
 * Wraps submitting a store purchase receipt. The Reply lists the granted ItemInfo entries and the
 * gold. The Store enum names two store values, while Params.store is a plain string.
 */
using Assets.AR_RPG.Scripts;
using Assets.NetworkApi.Scripts.Api.Scripts;
using static ServerTypes;

namespace Assets.NetworkApi.Scripts.Api.Commands.Shop
{
    public class ShopBuyProduct : CommandApi
    {
        public enum Store
        {
            google_play,
            itunes
        }

        public class Params : BaseParams
        {
            public string receipt;
            /// <summary>
            /// Because this is a string, a Store value must be converted first: for example,
            /// Store.google_play.ToString() gives "google_play".
            /// </summary>
            public string store;
        }

        public class Reply : BaseReply
        {
            public ItemInfo[] items;
            public int gold;
        }

        public ShopBuyProduct(){}

        public ShopBuyProduct(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.shop_buy_product"; }}
    }
}
