/*
 * Builds and reads one conditional order entry panel: action, quantity, order type, price fields,
 * route, expiration and an optional trigger condition. On Load the drop downs are filled from
 * enumConditionalOrders, DataManager.TIF and the LevelIIRoutesList property, which must be set
 * before the control loads. The handlers form a chain: picking an order type enables the matching
 * price editors and rebuilds the route list from the routes allowed for that type, and picking a
 * route rebuilds the expiration list from that route's features. RetrieveConditionalOrder then
 * reads every field back into a ConditionalOrdersForm.ConditionalOrder, with LevelIIHelper turning
 * the editors into price, stop price, route, volume and type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;

using BaseUtils;

using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using RalvoLio.DataClient.ErrorTypes;
using RalvoLio.DataClient.Types;
using RalvoLio.Models.OldFixXml;
using RalvoLio.Models.OldFixXml.Enums;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Subscriptions;


namespace caltaVan.ConditionalOrders
{
	/// <summary>
	/// Summary description for ConditionalOrderUserControl.
	/// </summary>
	public class ConditionalOrderUserControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Holds designer components and is released in Dispose when disposing is true.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Filled with enumConditionalOrders values on Load and hidden with its label unless
		/// ShowCondition is true.
		/// </summary>
		private System.Windows.Forms.ComboBox condition1DropDown;
		private System.Windows.Forms.ComboBox expiration1DropDown;

		private Infragistics.Win.Misc.UltraGroupBox conditionalOrderGroupBox;
		private Infragistics.Win.Misc.UltraLabel conditionLabel;
		private Infragistics.Win.Misc.UltraLabel quantityLabel;
		private Infragistics.Win.Misc.UltraLabel highPriceLabel;
		private Infragistics.Win.Misc.UltraLabel lowPriceLabel;
		private Infragistics.Win.Misc.UltraLabel expirationLabel;
		private Infragistics.Win.Misc.UltraLabel priceLabel;
		private Infragistics.Win.Misc.UltraLabel stopPriceLabel;
		private Infragistics.Win.Misc.UltraLabel actionLabel;
		private Infragistics.Win.Misc.UltraLabel typeLabel;
		private Infragistics.Win.Misc.UltraLabel routeLabel;

		private Infragistics.Win.UltraWinGrid.UltraCombo action1DropDown;
		private Infragistics.Win.UltraWinGrid.UltraCombo type1DropDown;
		/// <summary>
		/// The low and high price editors start hidden and disabled in the designer, and
		/// typeDropDownRowSelected enables them only for the "Range" type.
		/// </summary>
		public Infragistics.Win.UltraWinEditors.UltraNumericEditor lowPrice1NumericEditor;
		public Infragistics.Win.UltraWinEditors.UltraNumericEditor highPrice1NumericEditor;
		public Infragistics.Win.UltraWinEditors.UltraNumericEditor stopPrice1NumericEditor;
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor volume1NumericEditor;
		public Infragistics.Win.UltraWinEditors.UltraNumericEditor price1NumericEditor;
		/// <summary>
		/// Rebuilt with a fresh DataTable by InitRouteControl each time the order type changes; its
		/// text decides HasValidRoute.
		/// </summary>
		private Infragistics.Win.UltraWinGrid.UltraCombo route1DropDown;

		#region Constructors/Deconstructor

		#region Properties
		/// <summary>
		/// Gets or sets the level 2 routes list.
		/// </summary>
		/// <value>The level 2 routes list.</value>
		public LevelIIRoutesList LevelIIRoutesList { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether [show condition].
		/// </summary>
		/// <value><c>true</c> if [show condition]; otherwise, <c>false</c>.</value>
		public bool ShowCondition { get; set; }
		/// <summary>
		/// Gets or sets the name of the conditional order.
		/// </summary>
		/// <value>The name of the conditional order.</value>
		public string ConditionalOrderName { get; set; }
		/// <summary>
		/// Gets or sets the index.
		/// </summary>
		/// <value>The index.</value>
		public int Index { get; set; }
		/// <summary>
		/// Gets a value indicating whether [updating UI].
		/// </summary>
		/// <value><c>true</c> if [updating UI]; otherwise, <c>false</c>.</value>
		public bool UpdatingUI { get; private set; }

		/// <summary>
		/// Gets a value indicating whether this instance has valid route.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance has valid route; otherwise, <c>false</c>.
		/// </value>
		public bool HasValidRoute
		{
			// Blank or whitespace text counts as no route, which is what InitRouteControl leaves
			// behind when it is given an empty route list.
			get { return (!String.IsNullOrWhiteSpace(route1DropDown.Text)); }
		}

		#endregion

		/// <summary>
		/// Applies the font.
		/// </summary>
		/// <param name="font">The font.</param>
		public void ApplyFont(Font font) { }

		/// <summary>
		/// Clears the form values.
		/// </summary>
		public void ClearFormValues()
		{
			// Only the limit price editor is reset; action, quantity, type, route and the other
			// prices keep their values.
			price1NumericEditor.Value = 0;
		}

		/// <summary>
		/// Focuses this instance.
		/// </summary>
		public void Focus()
		{
			// Sends focus to the action drop down, which has TabIndex 1 and so is the first field
			// in tab order.
			action1DropDown.Focus();
		}

		public ConditionalOrderUserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#endregion

		#region InitializeComponent Methods
		/// <summary>
		/// UpdatingUI reads true while the drop downs are filled and is reset in finally even if a
		/// step throws. A null LevelIIRoutesList makes the route step throw, because
		/// InitTypeControl catches its own errors but InitRouteControl does not.
		/// </summary>
		private void ConditionalOrderUserControl_Load(object sender, System.EventArgs e)
		{
			UpdatingUI = true;
			try
			{
				InitConditionControl(condition1DropDown);
				List<string> dates = DataManager.TIF.AllDisplays();
				InitExpirationControl(expiration1DropDown, dates);
				InitTypeControl(type1DropDown);
				InitActionControl(action1DropDown);
                // Runs after InitTypeControl, so the route drop down ends with the full trader
                // route list whatever the type handler may have loaded into it.
                InitRouteControl(route1DropDown, LevelIIRoutesList.traderRoutesList);

				condition1DropDown.Visible = ShowCondition;
				conditionLabel.Visible = ShowCondition;
				conditionalOrderGroupBox.Text = ConditionalOrderName;
				// Set default quantity, also make the up down buttons increase by 1.
				volume1NumericEditor.Value = 1;
				volume1NumericEditor.SpinIncrement = 1;
			}
			finally
			{
				UpdatingUI = false;
			}
		}

		private void InitConditionControl(ComboBox conditionControl)
		{
			conditionControl.Items.Clear();

			// The foreach casts each value to int, which requires an int-based enum. The items are
			// added back as enum values, so SelectedItem can be unboxed in
			// RetrieveConditionalOrder.
			Array conditionList = Enum.GetValues(typeof(enumConditionalOrders));
			foreach(int conditionType in conditionList)
			{
				conditionControl.Items.Add((enumConditionalOrders)conditionType);
			}

			if(conditionControl.Items.Count > 0)
				conditionControl.SelectedItem = enumConditionalOrders.Greater;
		}

		/// <summary>
		/// The old items are replaced; an empty source leaves no selection and an empty Text, which
		/// RetrieveConditionalOrder then sends as the Expiration.
		/// </summary>
		private void InitExpirationControl(ComboBox expirationControl, List<string> source)
		{
			expirationControl.Items.Clear();
			foreach(string destination in source)
			{
				expirationControl.Items.Add(destination);
			}

			if(expirationControl.Items.Count > 0)
				expirationControl.SelectedIndex = 0;
		}

		/// <summary>
		/// Inits the route control.
		/// </summary>
		private void InitRouteControl(UltraCombo routeControl, List<string> source)
		{
			// Clearing the text first means an empty source leaves the route blank instead of
			// keeping the previous route.
			routeControl.Text = "";

			// A new single-column table is built on each call, replacing the earlier data source;
			// ValueMember "Route" makes Value return the route string.
			System.Data.DataTable groupByItems = new DataTable();

			groupByItems.Columns.Add("Route", typeof(string));

			for(int i = 0;i < source.Count;i++)
			{
				groupByItems.Rows.Add(new object[] { source[i] });
			}

			routeControl.DataSource = groupByItems;

			routeControl.DisplayLayout.Bands[0].ColHeadersVisible = false;

			routeControl.ValueMember = "Route";

			if(source.Count > 0)
				routeControl.Value = source[0];
		}

		/// <summary>
		/// Inits the type control.
		/// </summary>
		private void InitTypeControl(UltraCombo typeControl)
		{
			try
			{
				// Any failure is logged and the type drop down is left as it was; a table with no
				// rows leaves nothing selected.
				DataTable orderTypeSource = LevelIIHelper.RetrieveOrderTypeValues(LevelIIRoutesList);

				typeControl.DataSource = orderTypeSource;

				typeControl.ValueMember = "Type";

				typeControl.DisplayLayout.Bands[0].ColHeadersVisible = false;

				// Default to first row
				if(orderTypeSource.Rows.Count > 0)
					typeControl.SelectedRow = typeControl.Rows[0];
			}
			catch(Exception ex)
			{
				ExceptionLogging.LogException(ex, null);
			}
		}

		/// <summary>
		/// Inits the action control.
		/// </summary>
		private void InitActionControl(UltraCombo actionControl)
		{
			// The four action strings here are the same ones RetrieveActionType checks to pick an
			// ActionTypeEnum.
			DataTable actionGroupByItems = new DataTable();

			actionGroupByItems.Columns.Add("Action", typeof(string));
			actionGroupByItems.Rows.Add(new object[] { "BUY" });
			actionGroupByItems.Rows.Add(new object[] { "SELL" });
			actionGroupByItems.Rows.Add(new object[] { "SHORT" });
			actionGroupByItems.Rows.Add(new object[] { "COVER" });

			actionControl.DataSource = actionGroupByItems;
			actionControl.ValueMember = "Action";
			actionControl.DisplayLayout.Bands[0].ColHeadersVisible = false;

			//default to first row
			if(actionControl.Rows.Count > 0)
				actionControl.SelectedRow = actionControl.Rows[0];
		}
		#endregion

		#region Event Handlers

		private void bringParentToFront_Click(object sender, EventArgs e)
		{
		}

		private void typeDropDown_RowSelected(object sender, Infragistics.Win.UltraWinGrid.RowSelectedEventArgs e)
		{
			// The order type returned here filters LevelIIRoutesList down to the routes allowed
			// for it, and the route drop down is rebuilt from that subset.
			OrderTypeEnum orderType = typeDropDownRowSelected((string)type1DropDown.Value, highPrice1NumericEditor, lowPrice1NumericEditor, price1NumericEditor, stopPrice1NumericEditor);

			List<string> routes = LevelIIRoutesList.AllowedRoutes(orderType);

			InitRouteControl(route1DropDown, routes);
		}

		/// <summary>
		/// Types the drop down_ row selected.
		/// </summary>
		/// <param name="typeControlValue">The type control value.</param>
		/// <param name="highPriceControl">The high price control.</param>
		/// <param name="lowPriceControl">The low price control.</param>
		/// <param name="priceControl">The price control.</param>
		/// <param name="stopPriceControl">The stop price control.</param>
		/// <returns></returns>
		private OrderTypeEnum typeDropDownRowSelected(string typeControlValue, UltraNumericEditor highPriceControl, UltraNumericEditor lowPriceControl, UltraNumericEditor priceControl, UltraNumericEditor stopPriceControl)
		{
			// Every change of type disables high and low and zeroes price and stop before the
			// matching case re-enables fields, so prices typed for the previous type are cleared.
			highPriceControl.Enabled = false;
			lowPriceControl.Enabled = false;
			priceControl.Value = "0";
			stopPriceControl.Text = "0";

			// A value that matches no case returns 0 and leaves the price and stop editors enabled
			// or disabled as they were.
			OrderTypeEnum orderType = 0;

			switch(typeControlValue)
			{
				// "2", "LMT"
				case "LMT":
				{
					priceControl.Enabled = true;
					stopPriceControl.Enabled = false;
					orderType = OrderTypeEnum.Limit;
					break;
				}
				case "MKT":
				{
					priceControl.Enabled = false;
					stopPriceControl.Enabled = false;
					orderType = OrderTypeEnum.Market;
					break;
				}
				// "4", "Stop-LMT"
				case "Stop-LMT":
				{
					priceControl.Enabled = true;
					stopPriceControl.Enabled = true;
					orderType = OrderTypeEnum.StopLimit;
					break;
				}
				// "3", "Stop-MKT"
				case "Stop-MKT":
				{
					priceControl.Enabled = false;
					stopPriceControl.Enabled = true;
					orderType = OrderTypeEnum.Stop;
					break;
				}
				// "B", "LMT on Close"
				case "LMT on Close":
				{
					priceControl.Enabled = true;
					stopPriceControl.Enabled = false;
					orderType = OrderTypeEnum.LimitOnClose;
					break;
				}
				// "5", "MKT on Close"
				case "MKT on Close":
				{
					priceControl.Enabled = false;
					stopPriceControl.Enabled = false;
					orderType = OrderTypeEnum.MarketOnClose;
					break;
				}
				// "P", "Pegged"
				case "Pegged":
				{
					priceControl.Enabled = true;
					stopPriceControl.Enabled = false;
					orderType = OrderTypeEnum.Pegged;
					break;
				}
				// "9", "Range"
				case "Range":
				{
					priceControl.Enabled = false;
					stopPriceControl.Enabled = false;
					highPriceControl.Enabled = true;
					lowPriceControl.Enabled = true;
					orderType = OrderTypeEnum.Range;
					break;
				}
			}

			return orderType;
		}

		private void routeDropDown_RowSelected(object sender, Infragistics.Win.UltraWinGrid.RowSelectedEventArgs e)
		{
			RouteDropDownSelected(route1DropDown, expiration1DropDown, LevelIIRoutesList);
		}

		private void RouteDropDownSelected(UltraCombo routeControl, ComboBox expirationControl, LevelIIRoutesList routesList)
		{
			try
			{
				List<string> tifList = new List<string>();
				// Value is null when no row is selected, and then the expiration list is cleared.
				var route = routeControl.Value as string;
				if(route != null)
				{
					foreach(var features in routesList.routeFeaturesList)
					{
						// Both sides are trimmed and upper-cased, so "x1 " matches "X1"; only the
						// first matching feature is used.
						if(route.Trim().ToUpper() == features.Route.Trim().ToUpper())
						{
							// Tif is a comma-separated list, and only the first character of each
							// trimmed token is cast to enumTIF. For "A, B" the tokens "A" and " B"
							// give 'A' and 'B'. An empty token, such as one left by a trailing
							// comma, throws on [0]; the catch logs it and the expiration list
							// keeps its old items.
							var tifs = features.Tif.Split(',').ToList();
							for(int i = 0;i < tifs.Count;i++)
							{
								tifs[i] = tifs[i].Trim();
								tifList.Add(DataManager.TIF.DisplayByTif((enumTIF)tifs[i][0]));
							}
							break;
						}
					}
				}

				// When no feature matches, the empty list clears the expiration drop down.
				InitExpirationControl(expirationControl, tifList);
			}
			catch(Exception ex)
			{
				ExceptionLogging.LogException(ex, null);
			}
		}
		#endregion

		/// <summary>
		/// Reads the current state of every editor; l1Data.Last is passed to LevelIIHelper along
		/// with the editors, which produces price, stop price, route, volume and type.
		/// condition1DropDown must have a selection, which Load sets to Greater.
		/// </summary>
		public ConditionalOrdersForm.ConditionalOrder RetrieveConditionalOrder(Level1Data l1Data)
		{
			string openClose;
			var actionType = RetrieveActionType(out openClose);
			double price;
			double stopPrice;
			string route;
			int volume;
			string type;

			LevelIIHelper.PrepareNewOrderSingleValues(l1Data.Last, route1DropDown, price1NumericEditor, stopPrice1NumericEditor, volume1NumericEditor, highPrice1NumericEditor, lowPrice1NumericEditor, type1DropDown, out price, out stopPrice, out route, out volume, out type);

			// The condition is sent as its integer enum value written as text, so a member whose
			// value is 2 becomes "2".
			string condition = ((int)(enumConditionalOrders)(condition1DropDown.SelectedItem)).ToString() ?? "";

			return new ConditionalOrdersForm.ConditionalOrder
				{
					ActionType = actionType
					,
					OpenClose = openClose
					,
					Price = price
					,
					StopPrice = stopPrice
					,
					Route = route
					,
					Volume = volume
					,
					Type = type
					,
					Expiration = expiration1DropDown.Text
					,
					Condition = condition
					,
					OrderIndex = this.Index
				};
		}

		/// <summary>
		/// Maps "BUY" to BuyOpen with "O", "SELL" to SellClose with "C", "SHORT" to ShortOpen with
		/// "O" and "COVER" to BuyClose with "C". Anything else returns null with openClose left as
		/// "".
		/// </summary>
		private ActionTypeEnum? RetrieveActionType(out string openClose)
		{
			UltraCombo ultraCombo = action1DropDown;
			openClose = "";
			object value = ultraCombo.Value;
			if(value == "BUY")
			{
				openClose = "O";
				return ActionTypeEnum.BuyOpen;
			}
			if(value == "SELL")
			{
				openClose = "C";
				return ActionTypeEnum.SellClose;
			}
			if(value == "SHORT")
			{
				openClose = "O";
				return ActionTypeEnum.ShortOpen;
			}
			if(value == "COVER")
			{
				openClose = "C";
				return ActionTypeEnum.BuyClose;
			}

			return null;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Designer components are disposed only on an explicit Dispose, not from a finalizer.
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
			this.conditionalOrderGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
			this.lowPrice1NumericEditor = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.lowPriceLabel = new Infragistics.Win.Misc.UltraLabel();
			this.condition1DropDown = new System.Windows.Forms.ComboBox();
			this.highPrice1NumericEditor = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.conditionLabel = new Infragistics.Win.Misc.UltraLabel();
			this.quantityLabel = new Infragistics.Win.Misc.UltraLabel();
			this.highPriceLabel = new Infragistics.Win.Misc.UltraLabel();
			this.stopPrice1NumericEditor = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.volume1NumericEditor = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.price1NumericEditor = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.stopPriceLabel = new Infragistics.Win.Misc.UltraLabel();
			this.action1DropDown = new Infragistics.Win.UltraWinGrid.UltraCombo();
			this.actionLabel = new Infragistics.Win.Misc.UltraLabel();
			this.typeLabel = new Infragistics.Win.Misc.UltraLabel();
			this.priceLabel = new Infragistics.Win.Misc.UltraLabel();
			this.routeLabel = new Infragistics.Win.Misc.UltraLabel();
			this.route1DropDown = new Infragistics.Win.UltraWinGrid.UltraCombo();
			this.expirationLabel = new Infragistics.Win.Misc.UltraLabel();
			this.type1DropDown = new Infragistics.Win.UltraWinGrid.UltraCombo();
			this.expiration1DropDown = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.conditionalOrderGroupBox)).BeginInit();
			this.conditionalOrderGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.lowPrice1NumericEditor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.highPrice1NumericEditor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.stopPrice1NumericEditor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.volume1NumericEditor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.price1NumericEditor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.action1DropDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.route1DropDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.type1DropDown)).BeginInit();
			this.SuspendLayout();
			// 
			// conditionalOrderGroupBox
			// 
			this.conditionalOrderGroupBox.Controls.Add(this.lowPrice1NumericEditor);
			this.conditionalOrderGroupBox.Controls.Add(this.lowPriceLabel);
			this.conditionalOrderGroupBox.Controls.Add(this.condition1DropDown);
			this.conditionalOrderGroupBox.Controls.Add(this.highPrice1NumericEditor);
			this.conditionalOrderGroupBox.Controls.Add(this.conditionLabel);
			this.conditionalOrderGroupBox.Controls.Add(this.quantityLabel);
			this.conditionalOrderGroupBox.Controls.Add(this.highPriceLabel);
			this.conditionalOrderGroupBox.Controls.Add(this.stopPrice1NumericEditor);
			this.conditionalOrderGroupBox.Controls.Add(this.volume1NumericEditor);
			this.conditionalOrderGroupBox.Controls.Add(this.price1NumericEditor);
			this.conditionalOrderGroupBox.Controls.Add(this.stopPriceLabel);
			this.conditionalOrderGroupBox.Controls.Add(this.action1DropDown);
			this.conditionalOrderGroupBox.Controls.Add(this.actionLabel);
			this.conditionalOrderGroupBox.Controls.Add(this.typeLabel);
			this.conditionalOrderGroupBox.Controls.Add(this.priceLabel);
			this.conditionalOrderGroupBox.Controls.Add(this.routeLabel);
			this.conditionalOrderGroupBox.Controls.Add(this.route1DropDown);
			this.conditionalOrderGroupBox.Controls.Add(this.expirationLabel);
			this.conditionalOrderGroupBox.Controls.Add(this.type1DropDown);
			this.conditionalOrderGroupBox.Controls.Add(this.expiration1DropDown);
			this.conditionalOrderGroupBox.Location = new System.Drawing.Point(3, 3);
			this.conditionalOrderGroupBox.Name = "conditionalOrderGroupBox";
			this.conditionalOrderGroupBox.Size = new System.Drawing.Size(544, 113);
			this.conditionalOrderGroupBox.TabIndex = 31;
			this.conditionalOrderGroupBox.Text = "Conditional order";
			// 
			// lowPrice1NumericEditor
			// 
			appearance1.TextHAlignAsString = "Right";
			appearance1.TextTrimming = Infragistics.Win.TextTrimming.Character;
			this.lowPrice1NumericEditor.Appearance = appearance1;
			this.lowPrice1NumericEditor.Enabled = false;
			this.lowPrice1NumericEditor.Location = new System.Drawing.Point(439, 76);
			this.lowPrice1NumericEditor.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.lowPrice1NumericEditor.MaskInput = "nnnn.nnnn";
			this.lowPrice1NumericEditor.MaxValue = 999999;
			this.lowPrice1NumericEditor.MinValue = 0;
			this.lowPrice1NumericEditor.Name = "lowPrice1NumericEditor";
			this.lowPrice1NumericEditor.NullText = "0.00";
			this.lowPrice1NumericEditor.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.lowPrice1NumericEditor.PromptChar = ' ';
			this.lowPrice1NumericEditor.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.lowPrice1NumericEditor.Size = new System.Drawing.Size(90, 21);
			this.lowPrice1NumericEditor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.lowPrice1NumericEditor.SpinIncrement = 0.01;
			this.lowPrice1NumericEditor.TabIndex = 11;
			this.lowPrice1NumericEditor.Visible = false;
			this.lowPrice1NumericEditor.Click += new System.EventHandler(this.bringParentToFront_Click);
			// 
			// lowPriceLabel
			// 
			this.lowPriceLabel.AutoSize = true;
			this.lowPriceLabel.Location = new System.Drawing.Point(439, 59);
			this.lowPriceLabel.Name = "lowPriceLabel";
			this.lowPriceLabel.Size = new System.Drawing.Size(90, 21);
			this.lowPriceLabel.TabIndex = 25;
			this.lowPriceLabel.Text = "LowPrice";
			this.lowPriceLabel.Visible = false;
			// 
			// condition1DropDown
			// 
			this.condition1DropDown.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.condition1DropDown.FormattingEnabled = true;
			this.condition1DropDown.Location = new System.Drawing.Point(17, 77);
			this.condition1DropDown.Margin = new System.Windows.Forms.Padding(0);
			this.condition1DropDown.Name = "condition1DropDown";
			this.condition1DropDown.Size = new System.Drawing.Size(90, 21);
			this.condition1DropDown.TabIndex = 32;
			this.condition1DropDown.Click += new System.EventHandler(this.bringParentToFront_Click);
			// 
			// highPrice1NumericEditor
			// 
			appearance2.TextHAlignAsString = "Right";
			appearance2.TextTrimming = Infragistics.Win.TextTrimming.Character;
			this.highPrice1NumericEditor.Appearance = appearance2;
			this.highPrice1NumericEditor.Enabled = false;
			this.highPrice1NumericEditor.Location = new System.Drawing.Point(332, 76);
			this.highPrice1NumericEditor.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.highPrice1NumericEditor.MaskInput = "nnnn.nnnn";
			this.highPrice1NumericEditor.MaxValue = 999999;
			this.highPrice1NumericEditor.MinValue = 0;
			this.highPrice1NumericEditor.Name = "highPrice1NumericEditor";
			this.highPrice1NumericEditor.NullText = "0.00";
			this.highPrice1NumericEditor.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.highPrice1NumericEditor.PromptChar = ' ';
			this.highPrice1NumericEditor.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.highPrice1NumericEditor.Size = new System.Drawing.Size(90, 21);
			this.highPrice1NumericEditor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.highPrice1NumericEditor.SpinIncrement = 0.01;
			this.highPrice1NumericEditor.TabIndex = 10;
			this.highPrice1NumericEditor.Visible = false;
			this.highPrice1NumericEditor.Click += new System.EventHandler(this.bringParentToFront_Click);
			// 
			// conditionLabel
			// 
			this.conditionLabel.AutoSize = true;
			this.conditionLabel.Location = new System.Drawing.Point(17, 60);
			this.conditionLabel.Name = "conditionLabel";
			this.conditionLabel.Size = new System.Drawing.Size(90, 21);
			this.conditionLabel.TabIndex = 33;
			this.conditionLabel.Text = "Condition";
			// 
			// quantityLabel
			// 
			this.quantityLabel.AutoSize = true;
			this.quantityLabel.Location = new System.Drawing.Point(117, 20);
			this.quantityLabel.Name = "quantityLabel";
			this.quantityLabel.Size = new System.Drawing.Size(90, 16);
			this.quantityLabel.TabIndex = 13;
			this.quantityLabel.Text = "Quantity";
			// 
			// highPriceLabel
			// 
			this.highPriceLabel.AutoSize = true;
			this.highPriceLabel.Location = new System.Drawing.Point(332, 59);
			this.highPriceLabel.Name = "highPriceLabel";
			this.highPriceLabel.Size = new System.Drawing.Size(90, 21);
			this.highPriceLabel.TabIndex = 14;
			this.highPriceLabel.Text = "HighPrice";
			this.highPriceLabel.Visible = false;
			// 
			// stopPrice1NumericEditor
			// 
			appearance3.TextHAlignAsString = "Right";
			this.stopPrice1NumericEditor.Appearance = appearance3;
			this.stopPrice1NumericEditor.Enabled = false;
			this.stopPrice1NumericEditor.Location = new System.Drawing.Point(225, 76);
			this.stopPrice1NumericEditor.Margin = new System.Windows.Forms.Padding(0);
			this.stopPrice1NumericEditor.MaxValue = 999999D;
			this.stopPrice1NumericEditor.MinValue = 0;
			this.stopPrice1NumericEditor.Name = "stopPrice1NumericEditor";
			this.stopPrice1NumericEditor.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.stopPrice1NumericEditor.PromptChar = ' ';
			this.stopPrice1NumericEditor.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.stopPrice1NumericEditor.Size = new System.Drawing.Size(90, 21);
			this.stopPrice1NumericEditor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.stopPrice1NumericEditor.SpinIncrement = 0.01;
			this.stopPrice1NumericEditor.TabIndex = 7;
			this.stopPrice1NumericEditor.Click += new System.EventHandler(this.bringParentToFront_Click);
			// 
			// volume1NumericEditor
			// 
			appearance4.TextHAlignAsString = "Right";
			this.volume1NumericEditor.Appearance = appearance4;
			this.volume1NumericEditor.Location = new System.Drawing.Point(120, 37);
			this.volume1NumericEditor.Margin = new System.Windows.Forms.Padding(0);
			this.volume1NumericEditor.MaskInput = "nnn,nnn,nnn,nnn";
			this.volume1NumericEditor.MaxValue = 1000000000;
			this.volume1NumericEditor.MinValue = 1;
			this.volume1NumericEditor.Name = "volume1NumericEditor";
			this.volume1NumericEditor.NullText = "0";
			this.volume1NumericEditor.PromptChar = ' ';
			this.volume1NumericEditor.Size = new System.Drawing.Size(90, 21);
			this.volume1NumericEditor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.volume1NumericEditor.SpinIncrement = 100;
			this.volume1NumericEditor.TabIndex = 2;
			this.volume1NumericEditor.Value = 100;
			this.volume1NumericEditor.Click += new System.EventHandler(this.bringParentToFront_Click);
			// 
			// price1NumericEditor
			// 
			appearance5.TextHAlignAsString = "Right";
			appearance5.TextTrimming = Infragistics.Win.TextTrimming.Character;
			this.price1NumericEditor.Appearance = appearance5;
			this.price1NumericEditor.Location = new System.Drawing.Point(120, 76);
			this.price1NumericEditor.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.price1NumericEditor.MaskInput = "nnnn.nnnn";
			this.price1NumericEditor.MaxValue = 999999;
			this.price1NumericEditor.MinValue = 0;
			this.price1NumericEditor.Name = "price1NumericEditor";
			this.price1NumericEditor.NullText = "0.00";
			this.price1NumericEditor.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.price1NumericEditor.PromptChar = ' ';
			this.price1NumericEditor.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.price1NumericEditor.Size = new System.Drawing.Size(90, 21);
			this.price1NumericEditor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.price1NumericEditor.SpinIncrement = 0.01;
			this.price1NumericEditor.TabIndex = 6;
			this.price1NumericEditor.Click += new System.EventHandler(this.bringParentToFront_Click);
			// 
			// stopPriceLabel
			// 
			this.stopPriceLabel.AutoSize = true;
			this.stopPriceLabel.Enabled = false;
			this.stopPriceLabel.Location = new System.Drawing.Point(225, 60);
			this.stopPriceLabel.Name = "stopPriceLabel";
			this.stopPriceLabel.Size = new System.Drawing.Size(90, 21);
			this.stopPriceLabel.TabIndex = 13;
			this.stopPriceLabel.Text = "Stop Price";
			// 
			// action1DropDown
			// 
			this.action1DropDown.CheckedListSettings.CheckStateMember = "";
			appearance7.BackColor = System.Drawing.SystemColors.Window;
			appearance7.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			this.action1DropDown.DisplayLayout.Appearance = appearance7;
			this.action1DropDown.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.action1DropDown.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance8.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance8.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance8.BorderColor = System.Drawing.SystemColors.Window;
			this.action1DropDown.DisplayLayout.GroupByBox.Appearance = appearance8;
			appearance9.ForeColor = System.Drawing.SystemColors.GrayText;
			this.action1DropDown.DisplayLayout.GroupByBox.BandLabelAppearance = appearance9;
			this.action1DropDown.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			appearance10.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance10.BackColor2 = System.Drawing.SystemColors.Control;
			appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance10.ForeColor = System.Drawing.SystemColors.GrayText;
			this.action1DropDown.DisplayLayout.GroupByBox.PromptAppearance = appearance10;
			this.action1DropDown.DisplayLayout.MaxColScrollRegions = 1;
			this.action1DropDown.DisplayLayout.MaxRowScrollRegions = 1;
			this.action1DropDown.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.action1DropDown.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance11.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.action1DropDown.DisplayLayout.Override.CellAppearance = appearance11;
			this.action1DropDown.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.action1DropDown.DisplayLayout.Override.CellPadding = 0;
			appearance12.TextHAlignAsString = "Left";
			this.action1DropDown.DisplayLayout.Override.HeaderAppearance = appearance12;
			this.action1DropDown.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.action1DropDown.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.action1DropDown.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.action1DropDown.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.action1DropDown.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.action1DropDown.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
			this.action1DropDown.EditAreaDisplayStyle = Infragistics.Win.UltraWinGrid.EditAreaDisplayStyle.TextAndButtons;
			this.action1DropDown.LimitToList = true;
			this.action1DropDown.Location = new System.Drawing.Point(17, 37);
			this.action1DropDown.Margin = new System.Windows.Forms.Padding(0);
			this.action1DropDown.Name = "action1DropDown";
			this.action1DropDown.Padding = new System.Drawing.Size(0, 0);
			this.action1DropDown.PreferredDropDownSize = new System.Drawing.Size(0, 0);
			this.action1DropDown.Size = new System.Drawing.Size(90, 20);
			this.action1DropDown.TabIndex = 1;
			this.action1DropDown.UseAppStyling = false;
			this.action1DropDown.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.action1DropDown.Click += new System.EventHandler(this.bringParentToFront_Click);
			// 
			// actionLabel
			// 
			this.actionLabel.AutoSize = true;
			this.actionLabel.Location = new System.Drawing.Point(17, 20);
			this.actionLabel.Name = "actionLabel";
			this.actionLabel.Size = new System.Drawing.Size(90, 21);
			this.actionLabel.TabIndex = 31;
			this.actionLabel.Text = "Action";
			// 
			// typeLabel
			// 
			this.typeLabel.AutoSize = true;
			this.typeLabel.Location = new System.Drawing.Point(223, 19);
			this.typeLabel.Name = "typeLabel";
			this.typeLabel.Size = new System.Drawing.Size(90, 16);
			this.typeLabel.TabIndex = 29;
			this.typeLabel.Text = "Type";
			// 
			// priceLabel
			// 
			this.priceLabel.AutoSize = true;
			this.priceLabel.Location = new System.Drawing.Point(120, 61);
			this.priceLabel.Name = "priceLabel";
			this.priceLabel.Size = new System.Drawing.Size(90, 21);
			this.priceLabel.TabIndex = 12;
			this.priceLabel.Text = "Price";
			// 
			// routeLabel
			// 
			this.routeLabel.AutoSize = true;
			this.routeLabel.Location = new System.Drawing.Point(331, 19);
			this.routeLabel.Name = "routeLabel";
			this.routeLabel.Size = new System.Drawing.Size(90, 16);
			this.routeLabel.TabIndex = 13;
			this.routeLabel.Text = "Route";
			// 
			// route1DropDown
			// 
			this.route1DropDown.CheckedListSettings.CheckStateMember = "";
			appearance13.BackColor = System.Drawing.SystemColors.Window;
			appearance13.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			this.route1DropDown.DisplayLayout.Appearance = appearance13;
			this.route1DropDown.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.route1DropDown.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance14.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance14.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance14.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance14.BorderColor = System.Drawing.SystemColors.Window;
			this.route1DropDown.DisplayLayout.GroupByBox.Appearance = appearance14;
			appearance15.ForeColor = System.Drawing.SystemColors.GrayText;
			this.route1DropDown.DisplayLayout.GroupByBox.BandLabelAppearance = appearance15;
			this.route1DropDown.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			appearance16.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance16.BackColor2 = System.Drawing.SystemColors.Control;
			appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance16.ForeColor = System.Drawing.SystemColors.GrayText;
			this.route1DropDown.DisplayLayout.GroupByBox.PromptAppearance = appearance16;
			this.route1DropDown.DisplayLayout.MaxColScrollRegions = 1;
			this.route1DropDown.DisplayLayout.MaxRowScrollRegions = 1;
			appearance17.BackColor = System.Drawing.SystemColors.Window;
			appearance17.ForeColor = System.Drawing.SystemColors.ControlText;
			this.route1DropDown.DisplayLayout.Override.ActiveCellAppearance = appearance17;
			appearance18.BackColor = System.Drawing.SystemColors.Highlight;
			appearance18.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.route1DropDown.DisplayLayout.Override.ActiveRowAppearance = appearance18;
			this.route1DropDown.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.route1DropDown.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance19.BackColor = System.Drawing.SystemColors.Window;
			this.route1DropDown.DisplayLayout.Override.CardAreaAppearance = appearance19;
			appearance20.BorderColor = System.Drawing.Color.Silver;
			appearance20.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.route1DropDown.DisplayLayout.Override.CellAppearance = appearance20;
			this.route1DropDown.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.route1DropDown.DisplayLayout.Override.CellPadding = 0;
			appearance21.BackColor = System.Drawing.SystemColors.Control;
			appearance21.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance21.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance21.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance21.BorderColor = System.Drawing.SystemColors.Window;
			this.route1DropDown.DisplayLayout.Override.GroupByRowAppearance = appearance21;
			appearance22.TextHAlignAsString = "Left";
			this.route1DropDown.DisplayLayout.Override.HeaderAppearance = appearance22;
			this.route1DropDown.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.route1DropDown.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.route1DropDown.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.route1DropDown.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.route1DropDown.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.route1DropDown.Location = new System.Drawing.Point(332, 35);
			this.route1DropDown.Margin = new System.Windows.Forms.Padding(0);
			this.route1DropDown.MaxDropDownItems = 65;
			this.route1DropDown.Name = "route1DropDown";
			this.route1DropDown.PreferredDropDownSize = new System.Drawing.Size(0, 0);
			this.route1DropDown.Size = new System.Drawing.Size(90, 22);
			this.route1DropDown.TabIndex = 9;
			this.route1DropDown.UseAppStyling = false;
			this.route1DropDown.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.route1DropDown.RowSelected += new Infragistics.Win.UltraWinGrid.RowSelectedEventHandler(this.routeDropDown_RowSelected);
			this.route1DropDown.Click += new System.EventHandler(this.bringParentToFront_Click);
			// 
			// expirationLabel
			// 
			this.expirationLabel.AutoSize = true;
			this.expirationLabel.Location = new System.Drawing.Point(439, 18);
			this.expirationLabel.Name = "expirationLabel";
			this.expirationLabel.Size = new System.Drawing.Size(90, 16);
			this.expirationLabel.TabIndex = 13;
			this.expirationLabel.Text = "Expiration";
			this.expirationLabel.UseAppStyling = false;
			this.expirationLabel.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			// 
			// type1DropDown
			// 
			this.type1DropDown.CheckedListSettings.CheckStateMember = "";
			this.type1DropDown.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.type1DropDown.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			this.type1DropDown.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.type1DropDown.DisplayLayout.MaxColScrollRegions = 1;
			this.type1DropDown.DisplayLayout.MaxRowScrollRegions = 1;
			this.type1DropDown.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.type1DropDown.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance24.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.type1DropDown.DisplayLayout.Override.CellAppearance = appearance24;
			this.type1DropDown.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.type1DropDown.DisplayLayout.Override.CellPadding = 0;
			appearance25.TextHAlignAsString = "Left";
			this.type1DropDown.DisplayLayout.Override.HeaderAppearance = appearance25;
			this.type1DropDown.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.type1DropDown.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.type1DropDown.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.type1DropDown.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.type1DropDown.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.type1DropDown.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
			this.type1DropDown.Location = new System.Drawing.Point(225, 36);
			this.type1DropDown.Margin = new System.Windows.Forms.Padding(0);
			this.type1DropDown.Name = "type1DropDown";
			this.type1DropDown.Padding = new System.Drawing.Size(0, 0);
			this.type1DropDown.PreferredDropDownSize = new System.Drawing.Size(0, 0);
			this.type1DropDown.Size = new System.Drawing.Size(90, 20);
			this.type1DropDown.TabIndex = 5;
			this.type1DropDown.UseAppStyling = false;
			this.type1DropDown.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.type1DropDown.RowSelected += new Infragistics.Win.UltraWinGrid.RowSelectedEventHandler(this.typeDropDown_RowSelected);
			this.type1DropDown.Click += new System.EventHandler(this.bringParentToFront_Click);
			// 
			// expiration1DropDown
			// 
			this.expiration1DropDown.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.expiration1DropDown.FormattingEnabled = true;
			this.expiration1DropDown.Location = new System.Drawing.Point(439, 35);
			this.expiration1DropDown.Margin = new System.Windows.Forms.Padding(0);
			this.expiration1DropDown.Name = "expiration1DropDown";
			this.expiration1DropDown.Size = new System.Drawing.Size(90, 21);
			this.expiration1DropDown.TabIndex = 8;
			this.expiration1DropDown.Click += new System.EventHandler(this.bringParentToFront_Click);
			// 
			// ConditionalOrderUserControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.conditionalOrderGroupBox);
			this.Name = "ConditionalOrderUserControl";
			this.Size = new System.Drawing.Size(553, 122);
			this.Load += new System.EventHandler(this.ConditionalOrderUserControl_Load);
			((System.ComponentModel.ISupportInitialize)(this.conditionalOrderGroupBox)).EndInit();
			this.conditionalOrderGroupBox.ResumeLayout(false);
			this.conditionalOrderGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.lowPrice1NumericEditor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.highPrice1NumericEditor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.stopPrice1NumericEditor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.volume1NumericEditor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.price1NumericEditor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.action1DropDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.route1DropDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.type1DropDown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

	}
}
