using Infragistics.Win;
using RalvoLio.Controls;

namespace caltaVan.Forms
{
    /// <summary>
    /// A WinForms window's title for the symbol it follows, and the label looks its status lines
    /// take.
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

        /// <summary>
        /// The label appearances of the colouring manager (UI/WinFormsColoringManager, out of the
        /// build), made from the global options as it makes them.
        /// </summary>
        protected static class Coloring
        {
            /// <summary>Neutral text on the panel colour.</summary>
            public static Appearance AppearanceLabelNeutral => new Appearance("LabelNeutral")
            {
                BackColor = GlobalOptions.PanelsColor,
                BackColorDisabled = GlobalOptions.PanelsColor,
                BorderColor = GlobalOptions.PanelsColor,
                ForeColor = GlobalOptions.NeutralColor,
                ForeColorDisabled = GlobalOptions.NeutralColor,
            };

            /// <summary>White text on the negative colour.</summary>
            public static Appearance AppearanceLabelNegativeInverted => new Appearance("LabelNegativeInverted")
            {
                BackColor = GlobalOptions.NegativeColor,
                BackColorDisabled = GlobalOptions.NegativeColor,
                BorderColor = GlobalOptions.PanelsColor,
                ForeColor = System.Drawing.Color.White,
                ForeColorDisabled = System.Drawing.Color.Gray,
            };
        }
    }
}
