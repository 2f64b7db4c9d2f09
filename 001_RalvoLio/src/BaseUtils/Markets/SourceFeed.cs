namespace BaseUtils.Markets
{
    /// <summary>
    /// The feed a Level 2 quote came from, as the raw feed byte of a depth entry. The numbers the
    /// data client names (FEED_L2NXCORE 37, FEED_EDGX 40, FEED_TOTALVIEW 41) keep their values.
    /// </summary>
    public enum SourceFeed : byte
    {
        Unknown = 0,
        Nasdaq = 1,
        ISLD = 2,
        NASQ = 3,
        ARCA = 4,
        SMRT = 5,
        Sip = 37,
        Cboe = 40,
        NasdaqTotalView = 41,
    }
}
