/*
 * Holds one row of an orders grid for a whole order or a single order leg. Apply copies the source
 * fields into properties and turns default values into null through NullIfDefault. For an order
 * with legs, Apply also keeps Children in step with one child row per leg. BeginReplace and
 * CancelReplace switch Shares, LimitPrice and StopPrice between the values from Apply and editable
 * draft values. Each change is announced through PropertyChanged, and an Apply that leaves the row
 * no longer replaceable ends any edit in progress.
 */
using System.ComponentModel;
using BaseUtils.Markets;
using caltaVan.Core;
using caltaVan.Core.Columns;
using caltaVan.Core.FormatConditions;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.FixAPI.Enums;

namespace caltaVan.UI.PortfolioWatch.Models;

public sealed class PortfolioOrderDataRow : INotifyPropertyChanged
{
  private const string Price = "#,##0.000;-#,##0.000";
  private const string Qty = "#,##0.000;-#,##0.000";

  private decimal _shares;
  private decimal? _limitPrice;
  private decimal? _stopPrice;

  public event PropertyChangedEventHandler PropertyChanged;

  [ColumnDefinition("Symbol", Width = 90, ColumnType = ColumnType.Symbol, FixedPosition = FixedPosition.Left)]
  public string Symbol { get; private set; }

  [ColumnDefinition("Traded Symbol", Width = 90, ColumnType = ColumnType.Default)]
  public string TradedSymbol { get; private set; }

  [ColumnDefinition("Action", Width = 50, ColumnType = ColumnType.Enum)]
  public FixSide OrderSide { get; private set; }

  [ColumnDefinition("Shares", Width = 60, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0")]
  public decimal Shares
  {
    // While a share edit is active the grid shows the draft, otherwise the quantity last copied by
    // Apply; for example, after BeginReplace(true, …, quantity: 200, …) this returns 200 even if
    // the order holds 100.
    get => IsReplacing && EditShares ? DraftQuantity : _shares;
    set
    {
      // Writes only ever change DraftQuantity, never the applied quantity, and are ignored unless
      // a share edit is active; ReplaceQuantity is also notified because it reads the same draft.
      if (!IsReplacing || !EditShares || DraftQuantity == value)
        return;

      DraftQuantity = value;
      Notify(nameof(Shares), nameof(ReplaceQuantity));
    }
  }

  /// <summary>
  /// The third format section renders a zero value as an empty cell.
  /// </summary>
  [ColumnDefinition("Pending", Width = 60, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0;''")]
  public decimal? LeavesQuantity { get; private set; }

  [ColumnDefinition("Executed", Width = 70, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0;''")]
  public decimal? Executed { get; private set; }

  [ColumnDefinition("Cancelled", Width = 70, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0;''")]
  public decimal? Cancelled { get; private set; }

  [ColumnDefinition("Order Type", Width = 70, ColumnType = ColumnType.Enum)]
  public FixOrderType? OrderType { get; private set; }

  [ColumnDefinition("Limit Price", Width = 70, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''")]
  public decimal? LimitPrice
  {
    // Same switch as Shares: the draft price is shown only while replacing with limit editing on.
    get => IsReplacing && EditLimit ? DraftLimitPrice : _limitPrice;
    set
    {
      // A null entry counts as 0 through GetValueOrDefault, so clearing the cell stores a draft
      // limit of 0 rather than null.
      if (!IsReplacing || !EditLimit || DraftLimitPrice == value.GetValueOrDefault())
        return;

      DraftLimitPrice = value.GetValueOrDefault();
      Notify(nameof(LimitPrice));
    }
  }

  [ColumnDefinition("Max Disp. Qty", Width = 70, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0;''")]
  public decimal? MaxDisplay { get; private set; }

  [ColumnDefinition("Stop Price", Width = 70, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''")]
  public decimal? StopPrice
  {
    get => IsReplacing && EditStop ? DraftStopPrice : _stopPrice;
    set
    {
      // Same rule as LimitPrice: clearing the cell sets the draft stop price to 0.
      if (!IsReplacing || !EditStop || DraftStopPrice == value.GetValueOrDefault())
        return;

      DraftStopPrice = value.GetValueOrDefault();
      Notify(nameof(StopPrice));
    }
  }

  [ColumnDefinition("Avg. Price", Width = 70, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''")]
  public decimal? PriceAvg { get; private set; }

  [ColumnDefinition("Trail Amt.", Width = 70, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''")]
  public decimal? TrailAmount { get; private set; }

  [ColumnDefinition("Route", Width = 70)]
  public string Route { get; private set; }

  [ColumnDefinition("Status", Width = 80, ColumnType = ColumnType.Enum)]
  public FixOrderStatus? OrderStatus { get; private set; }

  [ColumnDefinition("Expiration", Width = 50, ColumnType = ColumnType.Enum)]
  public FixTimeInForce TimeInForce { get; private set; }

  [ColumnDefinition("Open/Close", Width = 50, ColumnType = ColumnType.Enum)]
  public FixOpenClose? OpenClose { get; private set; }

  [ColumnDefinition("Security Type", Width = 70, ColumnType = ColumnType.Enum)]
  public SecurityType SecurityType { get; private set; }

  [ColumnDefinition("Put/Call", Width = 40, ColumnType = ColumnType.Enum)]
  public FixPutCall? PutCall { get; private set; }

  [ColumnDefinition("Strike Price", Width = 70, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000")]
  public decimal? PriceStrike { get; private set; }

  [ColumnDefinition("Opt. Exp. Date", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "d")]
  public DateTime? OptionExpirationDate { get; private set; }

  [ColumnDefinition("Account", Width = 90)]
  public string Account { get; private set; }

  [ColumnDefinition("Acc. Type", Width = 60, ColumnType = ColumnType.Enum)]
  public FixAccountType? AccountType { get; private set; }

  [ColumnDefinition("Order Id", Width = 140)]
  public string UserOrderId { get; private set; }

  [ColumnDefinition("ClOrdId", Width = 140)]
  public string ClientOrderId { get; private set; }

  [ColumnDefinition("Time", Width = 80, Alignment = ColumnContentAlignment.Right,
                    Format = "HH:mm:ss", SortOrder = SortOrder.Desc, SortIndex = 0)]
  public DateTime ArrivalTime { get; private set; }

  [ColumnDefinition("Created", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "HH:mm:ss\\ yyyy/MM/dd")]
  public DateTime Created { get; private set; }

  [ColumnDefinition("Updated", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "HH:mm:ss\\ yyyy/MM/dd")]
  public DateTime Updated { get; private set; }

  [ColumnDefinition("Text", Width = 100)]
  public string Text { get; private set; }

  [ColumnDefinition("Root Symbol", Width = 80)]
  public string RootSymbol { get; private set; }

  [ColumnDefinition("Peg Offset", Width = 70, ColumnType = ColumnType.Enum)]
  public FixPegOffsetType? PegOffsetType { get; private set; }

  [ColumnDefinition("Root Price", Width = 70, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''")]
  public decimal? RootPrice { get; private set; }

  /// <summary>
  /// Either the parent passed to Apply or, when the applied source is itself a whole order, that
  /// order; it stays null for a leg applied without a parent.
  /// </summary>
  public IPortfolioOrder ParentOrder { get; private set; }
  /// <summary>
  /// The exact object last given to Apply, which may be the whole order or one of its legs.
  /// </summary>
  public IPortfolioOrderLeg Source { get; private set; }

  /// <summary>
  /// Filled only for a source order that has legs; child rows never get children of their own
  /// because legs are applied as IPortfolioOrderLeg.
  /// </summary>
  public BindingList<PortfolioOrderDataRow> Children { get; } = [];
  public bool IsOpen { get; private set; }
  public bool IsParentOrder => Source is IPortfolioOrder;
  /// <summary>
  /// Cancel is offered for an open order in any status other than FILLED.
  /// </summary>
  public bool CanCancel => IsOpen && OrderStatus != FixOrderStatus.FILLED;
  /// <summary>
  /// Replace additionally excludes pegged orders and the ALGO route, with the route compared
  /// case-insensitively.
  /// </summary>
  public bool CanReplace => CanCancel && OrderType != FixOrderType.PEGGED &&
                            !string.Equals(Route, "ALGO", StringComparison.OrdinalIgnoreCase);

  public bool IsReplacing { get; private set; }
  public bool EditShares { get; private set; }
  public bool EditLimit { get; private set; }
  public bool EditStop { get; private set; }
  public decimal DraftQuantity { get; private set; }
  public decimal DraftLimitPrice { get; private set; }
  public decimal DraftStopPrice { get; private set; }

  /// <summary>
  /// An integer view of the draft quantity for a spin editor; the cast truncates, so a draft of
  /// 150.7 reads as 150. Unlike Shares, the setter writes even when no replace is active.
  /// </summary>
  public int ReplaceQuantity
  {
    get => (int)DraftQuantity;
    set
    {
      if (DraftQuantity == value)
        return;

      DraftQuantity = value;
      Notify(nameof(ReplaceQuantity), nameof(Shares));
    }
  }

  /// <summary>
  /// Options and futures step one unit per spin; all other security types step by 10.
  /// </summary>
  public int ShareSpinStep => SecurityType is SecurityType.OPTION or SecurityType.FUTURE ? 1 : 10;

  /// <summary>
  /// Does not check CanReplace itself. Drafts are written before IsReplacing is set, and one
  /// notification pass at the end refreshes every affected cell.
  /// </summary>
  public void BeginReplace(bool editShares, bool editLimit, bool editStop, decimal quantity,
                           decimal limitPrice, decimal stopPrice)
  {
    DraftQuantity = quantity;
    DraftLimitPrice = limitPrice;
    DraftStopPrice = stopPrice;

    EditShares = editShares;
    EditLimit = editLimit;
    EditStop = editStop;
    IsReplacing = true;

    NotifyReplaceState();
  }

  public void CancelReplace()
  {
    // Returns early only when nothing is active. Draft values are left as they are; they are no
    // longer shown because the getters fall back to the applied values.
    if (!IsReplacing && !EditShares && !EditLimit && !EditStop)
      return;

    IsReplacing = false;
    EditShares = false;
    EditLimit = false;
    EditStop = false;
    NotifyReplaceState();
  }

  /// <summary>
  /// All three edited columns and the flags are notified because their getters change source when
  /// the replace state changes.
  /// </summary>
  private void NotifyReplaceState()
  {
    Notify(nameof(IsReplacing), nameof(EditShares), nameof(EditLimit), nameof(EditStop),
           nameof(Shares), nameof(ReplaceQuantity), nameof(LimitPrice), nameof(StopPrice));
  }

  private void Notify(params string[] names)
  {
    // Reads the event into a local first, so a handler that unsubscribes during the loop cannot
    // leave the loop calling a null delegate.
    var handler = PropertyChanged;

    if (handler is null)
      return;

    foreach (var name in names)
      handler(this, new PropertyChangedEventArgs(name));
  }

  /// <summary>
  /// Refreshes every column from the source. For a child leg, pass the owning order so that IsOpen
  /// and ParentOrder follow it.
  /// </summary>
  public void Apply(IPortfolioOrderLeg order, IPortfolioOrder parent = null)
  {
    Source = order;
    ParentOrder = parent ?? order as IPortfolioOrder;
    // A row counts as open if its parent is open, or if the source is itself an order that reports
    // open.
    IsOpen = ParentOrder?.IsOpen == true || (order is IPortfolioOrder orderWithState && orderWithState.IsOpen);
    Symbol = order.Symbol;
    TradedSymbol = order.TradedSymbol;
    OrderSide = order.OrderSide;
    // Only the backing fields are written, so a replace in progress keeps its drafts and the grid
    // still shows them.
    _shares = order.Shares;
    LeavesQuantity = order.LeavesQuantity.NullIfDefault();
    Executed = order.Executed.NullIfDefault();
    Cancelled = order.Cancelled.NullIfDefault();
    // Enum columns pass the type's default or Unassigned value to NullIfDefault, so the column
    // displays null for that value.
    OrderType = order.OrderType.NullIfDefault(default(FixOrderType));
    _limitPrice = order.LimitPrice.NullIfDefault();
    _stopPrice = order.StopPrice.NullIfDefault();
    PriceAvg = order.PriceAvg.NullIfDefault();
    Route = order.Route;
    OrderStatus = order.OrderStatus.NullIfDefault(default(FixOrderStatus));
    TimeInForce = order.TimeInForce;
    SecurityType = order.SecurityType;
    PutCall = order.PutCall.NullIfDefault(FixPutCall.Unassigned);
    PriceStrike = order.PriceStrike;
    OptionExpirationDate = order.OptionExpirationDate;
    Account = order.Account;
    AccountType = order.AccountType.NullIfDefault(FixAccountType.Unassigned);
    UserOrderId = order.UserOrderId;
    ClientOrderId = order.ClientOrderId;
    ArrivalTime = order.ArrivalTime;
    Text = order.Text;
    RootSymbol = order.RootSymbol;
    RootPrice = order.RootSymbolPrice.NullIfDefault();
    MaxDisplay = order.MaxDisplayQuantity.NullIfDefault();
    TrailAmount = order.PegDifference.NullIfDefault();
    PegOffsetType = order.PegOffsetType.NullIfDefault(FixPegOffsetType.Unassigned);
    OpenClose = order.OpenClose.NullIfDefault(FixOpenClose.Unassigned);
    Created = order.Created;
    Updated = order.Updated;

    // Child rows are synced only when the source order has at least one leg; a leg source or an
    // order without legs empties Children.
    if (order is IPortfolioOrder portfolioOrder &&
        portfolioOrder.Legs is { Count: > 0 } legs)
      SyncChildren(portfolioOrder);
    else
    {
      if (Children.Count > 0)
        Children.Clear();
    }

    // Runs after the new status is applied: for example, a FILLED update makes CanCancel and then
    // CanReplace false and ends the edit.
    if (IsReplacing && !CanReplace)
      CancelReplace();
  }

  /// <summary>
  /// Reuses rows by index instead of rebuilding the list. For example, with 3 rows and 2 legs, rows
  /// 0 and 1 are reapplied and row 2 is removed; with 1 row and 3 legs, row 0 is reapplied and two
  /// rows are added.
  /// </summary>
  private void SyncChildren(IPortfolioOrder parent)
  {
    for (var i = 0; i < parent.Legs.Count; i++)
    {
      if (i < Children.Count)
      {
        Children[i].Apply(parent.Legs[i], parent);
        // ResetItem raises a list change for a reused row so a bound grid repaints it.
        Children.ResetItem(i);
      }
      else
      {
        var row = new PortfolioOrderDataRow();
        row.Apply(parent.Legs[i], parent);
        Children.Add(row);
      }
    }

    while (Children.Count > parent.Legs.Count)
      Children.RemoveAt(Children.Count - 1);
  }

  /// <summary>
  /// Colours rows by OrderSide for four sides; a row with any other side matches no condition.
  /// </summary>
  public static IReadOnlyList<FormatConditionDefinition> FormatConditions { get; } =
  [
    FormatConditionDefinition.EqualTo(nameof(OrderSide), FixSide.BUY,
                                      FormatAppearance.Buy),
    FormatConditionDefinition.EqualTo(nameof(OrderSide), FixSide.SELL,
                                      FormatAppearance.Sell),
    FormatConditionDefinition.EqualTo(nameof(OrderSide), FixSide.SELL_SHORT,
                                      FormatAppearance.Short),
    FormatConditionDefinition.EqualTo(nameof(OrderSide), FixSide.BUY_CLOSE,
                                      FormatAppearance.Cover)
  ];
}
