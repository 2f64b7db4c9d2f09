namespace obmeno.hkex.omd
{
    /// <summary>
    /// Trading session sub-state named by a trading session status message.
    /// </summary>
    public enum OMDTradingSessionSubID
    {
        DayClose,
        PreTrading,
        OpeningAuction,
        ContinuousTrading,
        Quiescent,
        NotYetOpen,
        NoCancelModification,
        ExchangeIntervention,
        Close,
        OrderCancel
    }

    /// <summary>
    /// Trading session state named by a trading session status message.
    /// </summary>
    public enum OMDTradingSessionStatus
    {
        Unknown,
        Halted,
        Open,
        Closed,
        DayClosed
    }

    /// <summary>
    /// Security state named by a security status message.
    /// </summary>
    public enum OMDSecurityTradingStatus
    {
        None,
        TradingHalt,
        Resume
    }
}
