/*
 * Wraps cancelling a trade offer by the offerId that MakeTradeOffer returns. Its shape matches
 * AcceptTradeOffer, and only the path string differs.
 */
using Assets.AR_RPG.Scripts;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Trade
{
    public class CancelTradeOffer : CommandApi
    {
        public class Params : BaseParams
        {
            public long offerId;
        }

        public class Reply : BaseReply
        {
        }

        public CancelTradeOffer(){}

        public CancelTradeOffer(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.cancel_trade_offer"; }}
    }
}
