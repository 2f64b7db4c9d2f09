namespace RalvoLio.DataClient.Options
{
    /// <summary>
    /// The option strategy a multi-leg order is built as; UNKNOWN when its pair type names none.
    /// </summary>
    public enum Strategy
    {
        UNKNOWN = 0,
        Spread,
        Straddle,
        DiagonalCall,
        DiagonalPut,
        Box,
        Covered,
        BullCall,
        BullPut,
        Butterfly,
        RiskReversal,
        Collar,
    }
}
