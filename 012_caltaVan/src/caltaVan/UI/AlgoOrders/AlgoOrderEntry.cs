/*
 * Builds a WinForms entry panel for algo orders and turns its inputs into an equity order
 * placement request. InitializeComponent creates and fills the controls and wires their handlers.
 * A click on Send reads the controls into algo parameters and awaits SendOrder, which builds the
 * request for the symbol last given to OnSymbolChange and submits it. The outcome reaches the
 * window only through the OrderUpdate and OrderError callbacks, and nothing is reported when they
 * are unset. The route list is reloaded from the route provider each time it drops down.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using BaseUtils;
using RalvoLio.Controls;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.Algo;

namespace caltaVan.UI.AlgoOrders
{
    /// <summary>
    /// The Algo Orders window's order entry: side, quantity, limit price (none for a market
    /// order), route, the algo (VWAP, TWAP, % VOL) with its start and stop time, volume share and
    /// urgency. Send places a day order for the window's symbol on the current account through
    /// the data client's order placement; its result comes back through OrderUpdate (accepted) or
    /// OrderError (refused or rejected).
    /// </summary>
    public class AlgoOrderEntry : UserControl
    {
        /// <summary>
        /// The array order is the combo order, and index 0 of each is preselected, so Buy and VWAP
        /// are the defaults.
        /// </summary>
        private static readonly FixSide[] Sides = [FixSide.Buy, FixSide.Sell, FixSide.SellShort];
        private static readonly AlgoType[] Algos = [AlgoType.VWAP, AlgoType.TWAP, AlgoType.POV];

        private FlowLayoutPanel panel;
        private ComboBox sideCombo;
        private NumericUpDown quantityEditor;
        private NumericUpDown limitPriceEditor;
        private ComboBox routeCombo;
        private ComboBox algoCombo;
        private DateTimePicker startTimePicker;
        private DateTimePicker stopTimePicker;
        private NumericUpDown minVolEditor;
        private NumericUpDown maxVolEditor;
        private ComboBox urgencyCombo;
        private Button sendButton;
        /// <summary>
        /// Stays empty until OnSymbolChange is called; a null symbol is stored as empty.
        /// </summary>
        private string _symbol = string.Empty;

        public Action<string> OrderError { get; set; }
        public Action<string> OrderUpdate { get; set; }

        public AlgoOrderEntry()
        {
            InitializeComponent();
        }

        /// <summary>The symbol the next order is sent for.</summary>
        public void OnSymbolChange(string symbol) => _symbol = symbol ?? string.Empty;

        public void SetColorsOnControls()
        {
            // Only the panel's direct children are colored: labels get the passive label color,
            // and every other control gets the control colors.
            BackColor = panel.BackColor = GlobalOptions.PanelsColor;
            foreach (Control control in panel.Controls)
            {
                if (control is Label)
                {
                    control.ForeColor = GlobalOptions.PassiveLabelColor;
                    continue;
                }
                control.BackColor = GlobalOptions.ControlBackColor;
                control.ForeColor = GlobalOptions.ControlForeColor;
            }
        }

        /// <summary>
        /// Places the algo order for the entry's symbol: a limit order at the limit price, a
        /// market order without one; sells close, buys and shorts open.
        /// </summary>
        public async Task SendOrder(FixSide side, decimal quantity, decimal limitPrice, string route, IAlgoParams algo)
        {
            try
            {
                // A limit price of 0 selects a market order, but the 0 is still passed as the
                // limit. When there is no current account, a null account is passed. The
                // with-expression sets AlgoData on the built request.
                var request = new EquityOrderPlacementRequestBuilder()
                    .WithInstrument(_symbol)
                    .WithAccount(ServicesUtils.ServiceForView<IPortfolioAccountProvider>().CurrentAccount?.Account)
                    .WithSide(side)
                    .WithType(limitPrice > 0m ? FixOrderType.Limit : FixOrderType.Market)
                    .WithTimeInForce(FixTimeInForce.Day)
                    .WithLimit(limitPrice)
                    .WithStop(0m)
                    .WithQuantity(quantity)
                    .WithMaxDisplay(0m)
                    .WithRoute(route)
                    .WithMethod(OrderMethod.DisplayedAlgo)
                    .WithOpenClose(side == FixSide.Sell ? FixOpenClose.Close : FixOpenClose.Open)
                    .Build() with { AlgoData = algo };

                // A refusal is reported through RejectReason. Any exception from building or
                // submitting is logged and its message sent to OrderError, so failures reach the
                // window the same way.
                var result = await ServicesUtils.ServiceForView<IOrderPlacementService>().Submit(request);
                if (result.Successful)
                    OrderUpdate?.Invoke($"{algo.AlgoType.GetDescription()} {side} {quantity} {_symbol}: order {result.OrderId.Id} accepted");
                else
                    OrderError?.Invoke(result.RejectReason.Text);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                OrderError?.Invoke(ex.Message);
            }
        }

        private async void OnSendClick(object sender, EventArgs e)
        {
            // An unchecked time picker gives no time, and a %vol of 0 means not set. For POV, the
            // max %vol becomes the participation (0 when unset) and the min %vol is ignored. The
            // empty first urgency item yields a null urgency. Any algo other than TWAP or POV gets
            // VWAP parameters.
            DateTime? start = startTimePicker.Checked ? startTimePicker.Value : null;
            DateTime? stop = stopTimePicker.Checked ? stopTimePicker.Value : null;
            int? minVol = minVolEditor.Value > 0m ? (int)minVolEditor.Value : null;
            int? maxVol = maxVolEditor.Value > 0m ? (int)maxVolEditor.Value : null;
            var urgency = urgencyCombo.SelectedItem as Urgency?;
            IAlgoParams algo = (AlgoType)algoCombo.SelectedItem switch
            {
                AlgoType.TWAP => new TWAPAlgoParams { StartTime = start, StopTime = stop, MinVolPct = minVol, MaxVolPct = maxVol, Urgency = urgency },
                AlgoType.POV => new PovAlgoParams { StartTime = start, StopTime = stop, ParticipationPct = maxVol ?? 0, Urgency = urgency },
                _ => new VWAPAlgoParams { StartTime = start, StopTime = stop, MinVolPct = minVol, MaxVolPct = maxVol, Urgency = urgency },
            };

            // Disabled while the order is awaited so that a second click cannot send a duplicate.
            // The finally block re-enables it even if sending throws.
            sendButton.Enabled = false;
            try
            {
                await SendOrder((FixSide)sideCombo.SelectedItem, quantityEditor.Value, limitPriceEditor.Value, routeCombo.Text, algo);
            }
            finally
            {
                sendButton.Enabled = true;
            }
        }

        /// <summary>The account's stock routes, filled each time the list is opened.</summary>
        private void OnRouteDropDown(object sender, EventArgs e)
        {
            // The text is saved before clearing and restored after the refill, so a chosen or
            // typed route is not lost.
            var selected = routeCombo.Text;
            routeCombo.Items.Clear();
            foreach (var route in ServicesUtils.ServiceForView<IRouteFeatureProvider>().AllRoutesNames())
                routeCombo.Items.Add(route);
            routeCombo.Text = selected;
        }

        /// <summary>
        /// The route combo is editable, so a route can be typed. The urgency combo starts with an
        /// empty item for no urgency. The Format handlers show enum descriptions instead of member
        /// names.
        /// </summary>
        private void InitializeComponent()
        {
            panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = true };
            sideCombo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 80 };
            quantityEditor = new NumericUpDown { Maximum = 10_000_000m, Minimum = 0m, Value = 100m, Increment = 100m, Width = 80 };
            limitPriceEditor = new NumericUpDown { Maximum = 1_000_000m, DecimalPlaces = 2, Increment = 0.01m, Width = 80 };
            routeCombo = new ComboBox { Width = 90 };
            algoCombo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 80, FormattingEnabled = true };
            startTimePicker = new DateTimePicker { Format = DateTimePickerFormat.Time, ShowUpDown = true, ShowCheckBox = true, Checked = false, Width = 100 };
            stopTimePicker = new DateTimePicker { Format = DateTimePickerFormat.Time, ShowUpDown = true, ShowCheckBox = true, Checked = false, Width = 100 };
            minVolEditor = new NumericUpDown { Maximum = 100m, Width = 50 };
            maxVolEditor = new NumericUpDown { Maximum = 100m, Width = 50 };
            urgencyCombo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 110, FormattingEnabled = true };
            sendButton = new Button { Text = "Send", Width = 80 };

            foreach (var side in Sides)
                sideCombo.Items.Add(side);
            sideCombo.SelectedIndex = 0;
            foreach (var algo in Algos)
                algoCombo.Items.Add(algo);
            algoCombo.SelectedIndex = 0;
            urgencyCombo.Items.Add(string.Empty);
            foreach (Urgency urgency in Enum.GetValues(typeof(Urgency)))
                urgencyCombo.Items.Add(urgency);
            algoCombo.Format += (_, e) => e.Value = ((AlgoType)e.ListItem).GetDescription();
            urgencyCombo.Format += (_, e) => e.Value = e.ListItem is Urgency urgency ? urgency.GetDescription() : string.Empty;
            routeCombo.DropDown += OnRouteDropDown;
            sendButton.Click += OnSendClick;

            panel.Controls.AddRange(
            [
                new Label { Text = "Side", AutoSize = true }, sideCombo,
                new Label { Text = "Quantity", AutoSize = true }, quantityEditor,
                new Label { Text = "Limit", AutoSize = true }, limitPriceEditor,
                new Label { Text = "Route", AutoSize = true }, routeCombo,
                new Label { Text = "Algo", AutoSize = true }, algoCombo,
                new Label { Text = "Start Time", AutoSize = true }, startTimePicker,
                new Label { Text = "Stop Time", AutoSize = true }, stopTimePicker,
                new Label { Text = "%Vol (min)", AutoSize = true }, minVolEditor,
                new Label { Text = "%Vol (max)", AutoSize = true }, maxVolEditor,
                new Label { Text = "Urgency", AutoSize = true }, urgencyCombo,
                sendButton,
            ]);
            Controls.Add(panel);
            Name = nameof(AlgoOrderEntry);
        }
    }
}
