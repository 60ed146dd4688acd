/*
 * Plain data for a trade offer keyed by offerId: the offered thing and its count, and the thing
 * and count asked in exchange.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Newtonsoft.Json;

namespace Assets.AR_RPG.Scripts.Trade
{
    public class TenderItemData
    {
        public long offerId;
        public ThingInfo offerThing;
        
        public ThingInfo exchangeToThing;

        public int countOfferThings;
        
        public int countExchangeToThing;
    }
}
