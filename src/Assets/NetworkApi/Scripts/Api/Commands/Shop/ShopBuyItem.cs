/*
 * Wraps buying count units of the shop item named by itemId. The Reply is empty, so success shows
 * only through BaseReply.
 */
using Assets.AR_RPG.Scripts;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Shop
{
    public class ShopBuyItem : CommandApi
    {
        public class Params : BaseParams
        {
            public string itemId;
            /// <summary>
            /// Passed through as given. This class does not limit the value.
            /// </summary>
            public int count;
        }

        public class Reply : BaseReply
        {
        }

        public ShopBuyItem(){}

        public ShopBuyItem(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.shop_buy_item"; }}
    }
}
