/*
 * Wraps buying the item set named by setId. The Reply is empty, so the caller sees the result only
 * through BaseReply.
 */
using Assets.AR_RPG.Scripts;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Shop
{
    public class ShopBuySet : CommandApi
    {
        public class Params : BaseParams
        {
            public string setId;
        }

        public class Reply : BaseReply
        {
        }

        public ShopBuySet(){}

        public ShopBuySet(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.shop_buy_set"; }}
    }
}
