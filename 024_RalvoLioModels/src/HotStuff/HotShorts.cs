using RalvoLio.Models.MarketData;

namespace RalvoLio.Models.HotStuff
{
    /// <summary>
    /// A symbol much located for short selling at the firm, with the shares located on it.
    /// </summary>
    public class HotShorts : Symbol
    {
        public int SharesLocatedSum { get; set; }
    }
}
