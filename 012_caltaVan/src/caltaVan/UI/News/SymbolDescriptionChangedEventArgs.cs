using System;

namespace caltaVan.UI.News
{
    /// <summary>
    /// What a window shows in its title for the symbol it now follows: the account, the symbol,
    /// its description and currency (L1DataUserControl raises it once the symbol's quote names it).
    /// </summary>
    public class SymbolDescriptionChangedEventArgs : EventArgs
    {
        public SymbolDescriptionChangedEventArgs(string account, string symbol, string description, string currency)
        {
            Account = account;
            Symbol = symbol;
            Description = description;
            Currency = currency;
        }

        public string Account { get; }
        public string Symbol { get; }
        public string Description { get; }
        public string Currency { get; }
    }
}
