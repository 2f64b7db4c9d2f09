namespace BaseUtils.MarketData
{
    /// <summary>
    /// The feed a trading halt came from (the Trading Halts window's Feed column). Neither the
    /// halt message nor the data client names a feed, so no value is described and the column keeps
    /// its default.
    /// </summary>
    public enum DataFeedType
    {
    }
}
