namespace RalvoLio.Models.Symbology
{
    using RalvoLio.Models.MarketData;

    /// <summary>
    /// Defines the <see cref="SearchResult" />
    /// </summary>
    public class SearchResult : Symbol
    {
        public SearchResult()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchResult"/> class.
        /// </summary>
        /// <param name="fileds">The fileds<see cref="object[]"/></param>
        public SearchResult(object[] fileds)
        {
            // Only index 2 of the row is read, so fileds must hold at least three items and that
            // item must be a string or null, or the cast throws.
            this.Ticker = (string)fileds[2];
            this.Name = this.GetSymbolData((string)fileds[2]);
            this.Description = this.GetSymbolData((string)fileds[2]);
        }

        /// <summary>
        /// Returns empty text for every symbol, so Name and Description always start out empty.
        /// </summary>
        private string GetSymbolData(string symbol)
        {
            return "";
        }
    }
}
