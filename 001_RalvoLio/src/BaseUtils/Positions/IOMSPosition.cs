namespace BaseUtils.Positions
{
    /// <summary>
    /// A position as the order management system sends it: the position fields plus its branch,
    /// profit and loss, exposure and the multi-leg it is a leg of.
    /// </summary>
    public interface IOMSPosition : IPosition
    {
        char ActionType { get; }
        string VirtualId { get; }
        string Branch { get; }
        decimal Unrealized { get; }
        decimal DayRealized { get; }
        decimal DayUnrealized { get; }
        decimal Exposure { get; }
        long MlegID { get; }
        int LegIndex { get; }
    }
}
