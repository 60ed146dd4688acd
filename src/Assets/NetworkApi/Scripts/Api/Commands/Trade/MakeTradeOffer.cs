/*
 * Wraps posting a trade offer. It offers offerCount units of the item object itemObjectId in
 * exchange for counterOfferCount units of the item named by the string counterOfferItemId.
 */
using Assets.AR_RPG.Scripts;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Trade
{
    public class MakeTradeOffer : CommandApi
    {
        public class Params : BaseParams
        {
            public long itemObjectId;
            public int offerCount;
            public string counterOfferItemId;
            public int counterOfferCount;
        }

        public class Reply : BaseReply
        {
            /// <summary>
            /// The id to pass later to AcceptTradeOffer or CancelTradeOffer.
            /// </summary>
            public long offerId;
        }

        public MakeTradeOffer(){}

        public MakeTradeOffer(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.make_trade_offer"; }}
    }
}
