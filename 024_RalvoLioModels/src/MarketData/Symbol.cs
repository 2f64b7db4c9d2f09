namespace RalvoLio.Models.MarketData
{
    /// <summary>
    /// A symbol as the symbology search returns it.
    /// </summary>
    public class Symbol
    {
        public string Ticker { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Exchange { get; set; }
    }
}
