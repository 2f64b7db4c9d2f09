/*
 * Holds one row of a positions grid for a position or a single leg. Apply passes the source to
 * three part objects for book, P&L and quote columns, and for a position with legs keeps Children
 * at one row per leg. Existing child rows are refreshed in place on the calling thread. Adding or
 * removing rows can be marshalled to a scheduler on request when the call is not on the UI thread.
 * _childLock guards every read and change of Children.
 */
using System.ComponentModel;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using RalvoLio.DataClient.Portfolio.Interfaces;

namespace caltaVan.UI.PortfolioWatch.Models;

public sealed class PortfolioPositionDataRow
{
  private readonly IScheduler _childListScheduler;
  /// <summary>
  /// Assigning a new scheduled action disposes the previous one, so a structural change that has
  /// not run yet is cancelled by a newer one.
  /// </summary>
  private readonly SerialDisposable _childStructure = new();
  private readonly object _childLock = new();

  public PositionBookPart Position { get; } = new();
  public PositionPnlPart Pnl { get; } = new();
  public PositionQuotePart MarketData { get; } = new();
  public BindingList<PortfolioPositionDataRow> Children { get; } = [];

  public PortfolioPositionDataRow(IScheduler childListScheduler = null)
  {
    _childListScheduler = childListScheduler;
  }

  public IPortfolioPosition ParentPosition { get; private set; }
  public IPortfolioPositionLeg Source => Position.Source;
  public string UniquePositionId => Position.UniquePositionId;
  public string Symbol => Position.Symbol;
  public BaseUtils.Markets.SecurityType SecurityType => Position.SecurityType;

  /// <summary>
  /// includeLegs is false for child rows, so legs are expanded only one level deep.
  /// </summary>
  public void Apply(IPortfolioPositionLeg position, IPortfolioPosition parent = null,
                    bool includeLegs = true, bool marshalChildStructure = false)
  {
    ParentPosition = parent ?? position as IPortfolioPosition;
    Position.Apply(position);
    Pnl.Apply(position);
    MarketData.Apply(position);

    if (includeLegs && position is IPortfolioPosition portfolioPosition &&
        portfolioPosition.Legs is { Count: > 0 } legs)
    {
      SyncChildren(portfolioPosition, marshalChildStructure);
    }
    else if (Children.Count > 0)
    {
      RunChildStructure(marshalChildStructure, () => { lock (_childLock) Children.Clear(); });
    }
  }

  private void SyncChildren(IPortfolioPosition parent, bool marshalChildStructure)
  {
    // Update existing rows in place; only add or remove rows if the leg count changed.
    PortfolioPositionDataRow[] rows;
    lock (_childLock)
    {
      // Copies the rows under the lock so the in-place Apply loop runs without holding it.
      rows = new PortfolioPositionDataRow[Children.Count];
      Children.CopyTo(rows, 0);
    }
    var shared = Math.Min(rows.Length, parent.Legs.Count);
    for (var i = 0; i < shared; i++)
      rows[i].Apply(parent.Legs[i], parent, includeLegs: false);

    // An unchanged leg count means no rows need to be added or removed, so nothing is scheduled.
    if (rows.Length == parent.Legs.Count)
      return;

    RunChildStructure(marshalChildStructure, () => AlignChildren(parent));
  }

  private void AlignChildren(IPortfolioPosition parent)
  {
    lock (_childLock)
      AlignChildrenLocked(parent);
  }

  private void AlignChildrenLocked(IPortfolioPosition parent)
  {
    var legs = parent.Legs;
    var count = legs?.Count ?? 0;

    for (var i = Children.Count; i < count; i++)
    {
      var row = new PortfolioPositionDataRow(_childListScheduler);
      row.Apply(legs[i], parent, includeLegs: false);
      Children.Add(row);
    }

    while (Children.Count > count)
      Children.RemoveAt(Children.Count - 1);

    // Reapplies every shared row, because when marshalled this runs later and the legs may have
    // changed since the snapshot.
    for (var i = 0; i < Children.Count && i < count; i++)
      Children[i].Apply(legs[i], parent, includeLegs: false);
  }

  private void RunChildStructure(bool marshal, System.Action action)
  {
    // Runs inline when marshalling is off, when no scheduler was given, or when the call is
    // already on the UI thread.
    if (!marshal || _childListScheduler is null || IsOnUiThread())
    {
      action();
      return;
    }

    _childStructure.Disposable = _childListScheduler.Schedule(action);
  }

  /// <summary>
  /// Also true when there is no WPF Application or dispatcher, so such calls run inline.
  /// </summary>
  private static bool IsOnUiThread() =>
    System.Windows.Application.Current?.Dispatcher is not { } dispatcher || dispatcher.CheckAccess();
}
