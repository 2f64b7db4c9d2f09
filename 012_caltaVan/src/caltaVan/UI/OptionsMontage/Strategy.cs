namespace caltaVan.Option
{
    /// <summary>
    /// The strategy kinds the option montage orders a multi-leg position's legs by (see
    /// StrategyLegsComparer).
    /// </summary>
    public enum Strategy
    {
        UNKNOWN = 0,
        CoveredCallOrders,
        ProtectivePutOrders,
        CollarOrders,
        BullCallSpread,
        BullPutSpread,
        BearSpread,
        IronButterfly,
        Strangle,
        PutCallRatio1x2,
        PutCallRatio1x3,
        PutCallRatio2x3,
        PutCallRatio2x4,
    }
}
