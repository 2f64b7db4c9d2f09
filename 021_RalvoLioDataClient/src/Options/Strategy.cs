namespace RalvoLio.DataClient.Options
{
    /// <summary>
    /// The option strategy a multi-leg order is built as; UNKNOWN when its pair type names none.
    /// An order of one leg is SingleLeg; algoOrder is an algorithmic order.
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
        SingleLeg,
        algoOrder,
    }
}
