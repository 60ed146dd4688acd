/*
 * Wraps fetching the list of trade offers. Params is empty, and the Reply returns an array of
 * OfferInfo entries.
 */
using Assets.AR_RPG.Scripts;
using Assets.NetworkApi.Scripts.Api.Scripts;
using static ServerTypes;

namespace Assets.NetworkApi.Scripts.Api.Commands.Trade
{
    public class GetTradeOffers : CommandApi
    {
        public class Params : BaseParams
        {
        }

        public class Reply : BaseReply
        {
            /// <summary>
            /// Each entry's id is what AcceptTradeOffer and CancelTradeOffer take as offerId.
            /// </summary>
            public OfferInfo[] offers;
        }

        public GetTradeOffers(){}

        public GetTradeOffers(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.get_trade_offers"; }}
    }
}
