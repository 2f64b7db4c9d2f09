namespace RalvoLio.Models.MarketData
{
    /// <summary>
    /// The option chain of a root as the platform support service sends it (api/options/alloptions):
    /// the root's facts and each expiration with its strikes.
    /// </summary>
    public class AllOptionExpAndStrikes
    {
        public OptionRootInfo Root { get; set; }
        public List<OptionExpiration> All { get; set; } = new List<OptionExpiration>();
    }

    /// <summary>
    /// An option root: its symbol, the underlying it is written on and how many units of the
    /// underlying one contract covers (usually 100).
    /// </summary>
    public class OptionRootInfo
    {
        public string Root { get; set; }
        public string Underlying { get; set; }
        public double ContractUnit { get; set; }
    }

    /// <summary>
    /// One expiration date of a chain and its strikes.
    /// </summary>
    public class OptionExpiration
    {
        public OptionDate Date { get; set; }
        public List<decimal> Strikes { get; set; } = new List<decimal>();
    }

    /// <summary>
    /// A calendar date of the chain (no time, no zone).
    /// </summary>
    public readonly record struct OptionDate(int Year, int Month, int Day)
    {
        public DateTime ToDateTime() => new DateTime(Year, Month, Day);
    }
}
