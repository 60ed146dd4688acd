namespace Assets.AR_RPG.Scripts.Trade
{
    /// <summary>
    /// Trade tabs: other players' offers on the market, or the player's own offers.
    /// </summary>
    public enum MarketFilter
    {
        Market,
        MyOffers
    }
}
