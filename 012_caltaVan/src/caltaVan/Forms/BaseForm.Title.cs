namespace caltaVan.Forms
{
    /// <summary>
    /// A WinForms window's title for the symbol it follows.
    /// </summary>
    public partial class BaseForm
    {
        private string _titleWithoutSymbol;

        /// <summary>
        /// Titles the window as the WPF windows title theirs, "Title: SYM : description : currency",
        /// with the account in brackets in front when one is given.
        /// </summary>
        protected void SetTitle(string account, string symbol, string description, string currency)
        {
            _titleWithoutSymbol ??= Text;
            var title = string.IsNullOrEmpty(symbol) ? _titleWithoutSymbol : _titleWithoutSymbol + ": " + symbol;
            if (!string.IsNullOrEmpty(description))
                title += " : " + description + (string.IsNullOrEmpty(currency) ? string.Empty : " : " + currency);
            Text = string.IsNullOrEmpty(account) ? title : $"[{account}] {title}";
        }
    }
}
