/*
 * A quote panel's symbol box and Level 1 labels. InitializeSymbolBox must run once to wire the
 * box's keys and to end the data subscription when the control is disposed. Enter raises
 * SymbolChanged with the trimmed, upper-cased text. Escape restores the text saved when the box
 * gained focus. RegisterSymbol swaps the Level 1 subscription, and each update is moved onto the
 * UI thread before it fills the labels.
 */
using System;
using System.Globalization;
using System.Reactive.Disposables;
using System.Windows.Forms;
using RalvoLio.Controls;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Interfaces;
using caltaVan.UI.News;

namespace caltaVan.UserControls
{
    /// <summary>
    /// The quote panel's symbol box and data: a symbol typed and confirmed with Enter is offered
    /// through SymbolChanged (Escape puts back the text from before the edit); RegisterSymbol shows
    /// that symbol's Level 1 data from the data client and names its description once through
    /// SymbolDescriptionChanged.
    /// </summary>
    public partial class L1DataUserControl
    {
        /// <summary>
        /// Holds the current Level 1 subscription; assigning a new one disposes the previous one,
        /// so only one symbol's updates arrive.
        /// </summary>
        private readonly SerialDisposable _level1 = new SerialDisposable();
        /// <summary>
        /// Reset by RegisterSymbol, so the description event fires once per registered symbol, on
        /// the first update that carries a description.
        /// </summary>
        private bool _descriptionShown;

        public event EventHandler<SymbolChangedEventArgs> SymbolChanged;
        public event EventHandler<SymbolDescriptionChangedEventArgs> SymbolDescriptionChanged;

        public string CurrentSymbol { get; set; } = string.Empty;

        /// <summary>The symbol box's text when its editing began.</summary>
        public string TextBeforeSymbolEditing { get; set; }

        private void InitializeSymbolBox()
        {
            comboEditorSymbol.Enter += (_, _) => TextBeforeSymbolEditing = comboEditorSymbol.Text;
            comboEditorSymbol.KeyDown += OnSymbolBoxKeyDown;
            // Ends the subscription with the control, so no update is posted after the control is
            // gone.
            Disposed += (_, _) => _level1.Dispose();
        }

        private void OnSymbolBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Falls back to CurrentSymbol when the box never had focus, since
                // TextBeforeSymbolEditing is only set on Enter.
                comboEditorSymbol.Text = TextBeforeSymbolEditing ?? CurrentSymbol;
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Enter)
            {
                // For example, " msft " becomes "MSFT". A blank box raises nothing but still marks
                // the key handled.
                var symbol = comboEditorSymbol.Text.Trim().ToUpperInvariant();
                if (symbol.Length > 0)
                    SymbolChanged?.Invoke(this, new SymbolChangedEventArgs { Symbol = symbol });
                e.Handled = true;
            }
        }

        /// <summary>Shows the symbol and follows its Level 1 data (an empty symbol shows none).</summary>
        public void RegisterSymbol(string symbol)
        {
            CurrentSymbol = symbol ?? string.Empty;
            comboEditorSymbol.Text = CurrentSymbol;
            _descriptionShown = false;
            // An empty symbol assigns null, which disposes the old subscription and leaves the
            // labels at their last values.
            _level1.Disposable = CurrentSymbol.Length == 0
                ? null
                : ServicesUtils.ServiceForView<IMarketDataProvider>().GetLevel1Observable(CurrentSymbol).Subscribe(OnLevel1);
        }

        private void OnLevel1(ILevel1DataEx l1)
        {
            if (InvokeRequired)
            {
                // Updates arriving on another thread are re-posted to the UI thread before any
                // label is touched.
                BeginInvoke(new Action(() => OnLevel1(l1)));
                return;
            }
            // Drops updates for a symbol that is no longer registered, such as one queued before a
            // switch; the case of the symbol is ignored.
            if (l1 == null || !string.Equals(l1.Symbol, CurrentSymbol, StringComparison.OrdinalIgnoreCase))
                return;

            labelLastPrice.Text = Price(l1.Last);
            labelChange.Text = Price(l1.DayChanged);
            labelPctChange.Text = l1.DayPercentageChanged.ToString("0.00", CultureInfo.CurrentCulture) + "%";
            labelLastSize.Text = l1.LastSize.ToString(CultureInfo.CurrentCulture);
            labelVolume.Text = l1.Volume.ToString("N0", CultureInfo.CurrentCulture);
            labelBidValue.Text = Price(l1.Bid);
            labelBidSizeValue.Text = l1.BidSize.ToString(CultureInfo.CurrentCulture);
            labelAskValue.Text = Price(l1.Ask);
            labelAskSizeValue.Text = l1.AskSize.ToString(CultureInfo.CurrentCulture);
            labelOpenValue.Text = Price(l1.Open);
            labelHighValue.Text = Price(l1.High);
            labelLowValue.Text = Price(l1.Low);
            labelCloseValue.Text = Price(l1.Close);
            labelVWAPValue.Text = Price(l1.VWAP);
            labelExchValue.Text = l1.Exchange;

            if (!_descriptionShown && !string.IsNullOrEmpty(l1.Description))
            {
                _descriptionShown = true;
                var account = ServicesUtils.ServiceForView<IPortfolioAccountProvider>().CurrentAccount?.Account;
                SymbolDescriptionChanged?.Invoke(this, new SymbolDescriptionChangedEventArgs(account, l1.SymbolForTitle ?? l1.Symbol, l1.Description, l1.Currency));
            }
        }

        /// <summary>
        /// Shows two to four decimals: 12.5 shows as "12.50" and 0.125 as "0.125".
        /// </summary>
        private static string Price(double value) => value.ToString("0.00##", CultureInfo.CurrentCulture);

        /// <summary>Takes the panel and text colours of the global options.</summary>
        public void SetColorsOnControls()
        {
            // Sets the control's and the panel's backgrounds together; only the direct children of
            // the panel's client area take the label colour.
            BackColor = doubleBufferPanel.Appearance.BackColor = GlobalOptions.PanelsColor;
            foreach (Control control in doubleBufferPanel.ClientArea.Controls)
                control.ForeColor = GlobalOptions.PassiveLabelColor;
        }
    }
}
