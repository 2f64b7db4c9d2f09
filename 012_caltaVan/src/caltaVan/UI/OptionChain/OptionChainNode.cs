/*
 * Defines the shared shape of a row in the option chain grid, whether an expiration row or a
 * strike row. Each displayable value is a virtual property tagged with a ColumnDefinition that
 * gives its header, width, alignment and number format. The base returns null, false or empty, so
 * rows that do not override a member leave that cell blank, while the strike row overrides them
 * with call and put values. Call-side columns use the C prefix and put-side columns the P prefix,
 * so both sides can share the same header text.
 */
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using caltaVan.Core.Columns;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.Options;

namespace caltaVan.UI.OptionChain;

public abstract class OptionChainNode : CommunityToolkit.Mvvm.ComponentModel.ObservableObject
{
    private bool _isExpanded;
    private int _rowId;
    private int _parentRowId;

    /// <summary>
    /// These must be constants because attribute arguments have to be compile-time values; changing
    /// one resizes every column that uses it on both the call and put side.
    /// </summary>
    private const int DefaultPriceWidth = 45;
    private const int DefaultPriceMinWidth = 40;
    private const int DefaultIVWidth = 55;

    /// <summary>
    /// Label is the only column here pinned to the left edge; strike rows return an empty label, so
    /// this text appears on expiration rows.
    /// </summary>
    [ColumnDefinition("Expiration", Width = 78, MinWidth = 48, FixedPosition = FixedPosition.Left, Alignment = ColumnContentAlignment.Left)]
    public abstract string Label { get; }

    /// <summary>
    /// RowId and ParentRowId raise PropertyChanged only when the value actually changes, since
    /// SetProperty skips equal values.
    /// </summary>
    public int RowId
    {
        get => _rowId;
        set => SetProperty(ref _rowId, value);
    }

    public int ParentRowId
    {
        get => _parentRowId;
        set => SetProperty(ref _parentRowId, value);
    }

    public abstract bool IsExpiration { get; }

    public virtual bool IsWeekly => false;

    /// <summary>
    /// Set to true by the expiration subclass and to false by the strike subclass through the
    /// protected setter.
    /// </summary>
    public bool HasChildNodes { get; protected set; }

    public bool IsExpanded
    {
        get => _isExpanded;
        set => SetProperty(ref _isExpanded, value);
    }

    /// <summary>
    /// Null here, so rows that do not override it show no strike; the strike subclass returns the
    /// strike fixed at construction.
    /// </summary>
    [ColumnDefinition("Strike", Width = 114, MinWidth = 45, Alignment = ColumnContentAlignment.Center)]
    public virtual decimal? Strike => null;

    public virtual bool IsAtm => false;

    /// <summary>
    /// Null brushes and a default zero thickness leave the strike cell unstyled for rows that do
    /// not override them.
    /// </summary>
    public virtual Brush StrikeBackground => null;

    public virtual Brush StrikeBorderBrush => null;

    public virtual Thickness StrikeBorderThickness => default;

    /// <summary>
    /// The two-section format prints thousands separators and two decimals, with the second section
    /// for negatives, e.g. 1234.5 gives 1,234.50 and -0.4 gives -0.40; only Bid, Ask and Last on
    /// each side enable flashing.
    /// </summary>
    [ColumnDefinition("Bid", Width = DefaultPriceWidth, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right,
        Format = "#,##0.00;-#,##0.00", IsFlashEnabled = true, AllowSorting = false)]
    public virtual double? CBid => null;

    [ColumnDefinition("Ask", Width = DefaultPriceWidth, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right,
        Format = "#,##0.00;-#,##0.00", IsFlashEnabled = true, AllowSorting = false)]
    public virtual double? CAsk => null;

    [ColumnDefinition("Last", Width = DefaultPriceWidth, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right,
        Format = "#,##0.00;-#,##0.00", IsFlashEnabled = true, AllowSorting = false)]
    public virtual double? CLast => null;

    [ColumnDefinition("High", Width = DefaultPriceWidth, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right,
        Format = "#,##0.00;-#,##0.00", AllowSorting = false)]
    public virtual double? CHigh => null;

    [ColumnDefinition("Low", Width = DefaultPriceWidth, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right,
        Format = "#,##0.00;-#,##0.00", AllowSorting = false)]
    public virtual double? CLow => null;

    /// <summary>
    /// The leading plus shows gains explicitly, e.g. 0.75 gives +0.75 and -0.75 gives -0.75, while
    /// zero falls to the first section and gives +0.00.
    /// </summary>
    [ColumnDefinition("Change", Width = DefaultPriceWidth, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right,
        Format = "+#,##0.00;-#,##0.00", AllowSorting = false)]
    public virtual double? CChange => null;

    /// <summary>
    /// Volume is an integer count shown with separators and no decimals, and it is further shaped
    /// by ColumnType.Humanize.
    /// </summary>
    [ColumnDefinition("Volume", Width = DefaultPriceWidth, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right,
        Format = "#,##0;-#,##0", ColumnType = ColumnType.Humanize, AllowSorting = false)]
    public virtual long? CVolume => null;

    /// <summary>
    /// Greeks use three decimals, e.g. 0.45678 gives 0.457; Delta is given width 60, wider than the
    /// other Greek columns.
    /// </summary>
    [ColumnDefinition("Delta", Width = 60, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000", AllowSorting = false)]
    public virtual double? CDelta => null;

    [ColumnDefinition("Gamma", Width = DefaultPriceWidth, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000", AllowSorting = false)]
    public virtual double? CGamma => null;

    [ColumnDefinition("Vega", Width = DefaultPriceWidth, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000", AllowSorting = false)]
    public virtual double? CVega => null;

    [ColumnDefinition("Theta", Width = DefaultPriceWidth, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000", AllowSorting = false)]
    public virtual double? CTheta => null;

    [ColumnDefinition("Rho", Width = DefaultPriceWidth, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000", AllowSorting = false)]
    public virtual double? CRho => null;

    [ColumnDefinition("IV", Width = DefaultIVWidth, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;-#,##0.00", AllowSorting = false)]
    public virtual double? CIv => null;

    /// <summary>
    /// The put-side block repeats the call-side headers, formats and flash settings in the same
    /// order and differs only by the P prefix.
    /// </summary>
    [ColumnDefinition("Bid", Width = DefaultPriceWidth, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right,
        Format = "#,##0.00;-#,##0.00", IsFlashEnabled = true, AllowSorting = false)]
    public virtual double? PBid => null;

    [ColumnDefinition("Ask", Width = DefaultPriceWidth, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right,
        Format = "#,##0.00;-#,##0.00", IsFlashEnabled = true, AllowSorting = false)]
    public virtual double? PAsk => null;

    [ColumnDefinition("Last", Width = DefaultPriceWidth, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right,
        Format = "#,##0.00;-#,##0.00", IsFlashEnabled = true, AllowSorting = false)]
    public virtual double? PLast => null;

    [ColumnDefinition("High", Width = DefaultPriceWidth, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right,
        Format = "#,##0.00;-#,##0.00", AllowSorting = false)]
    public virtual double? PHigh => null;

    [ColumnDefinition("Low", Width = DefaultPriceWidth, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right,
        Format = "#,##0.00;-#,##0.00", AllowSorting = false)]
    public virtual double? PLow => null;

    [ColumnDefinition("Change", Width = DefaultPriceWidth, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right,
        Format = "+#,##0.00;-#,##0.00", AllowSorting = false)]
    public virtual double? PChange => null;

    [ColumnDefinition("Volume", Width = DefaultPriceWidth, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right,
        Format = "#,##0;-#,##0", ColumnType = ColumnType.Humanize, AllowSorting = false)]
    public virtual long? PVolume => null;

    [ColumnDefinition("Delta", Width = 60, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000", AllowSorting = false)]
    public virtual double? PDelta => null;

    [ColumnDefinition("Gamma", Width = DefaultPriceWidth, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000", AllowSorting = false)]
    public virtual double? PGamma => null;

    [ColumnDefinition("Vega", Width = DefaultPriceWidth, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000", AllowSorting = false)]
    public virtual double? PVega => null;

    [ColumnDefinition("Theta", Width = DefaultPriceWidth, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000", AllowSorting = false)]
    public virtual double? PTheta => null;

    [ColumnDefinition("Rho", Width = DefaultPriceWidth, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000", AllowSorting = false)]
    public virtual double? PRho => null;

    [ColumnDefinition("IV", Width = DefaultIVWidth, MinWidth = DefaultPriceMinWidth, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;-#,##0.00", AllowSorting = false)]
    public virtual double? PIv => null;

    /// <summary>
    /// Position and selection members default to zero, false or empty; the strike subclass
    /// overrides them with values from its call and put contracts.
    /// </summary>
    public virtual int CallPositionQty => 0;

    public virtual int PutPositionQty => 0;

    public virtual bool HasCallPosition => false;

    public virtual bool HasPutPosition => false;

    public virtual bool CallPositionIsShort => false;

    public virtual bool PutPositionIsShort => false;

    public virtual string CallPositionText => string.Empty;

    public virtual string PutPositionText => string.Empty;

    public virtual bool IsCallSelected => false;

    public virtual bool IsPutSelected => false;

    public virtual bool IsCallSellSide => false;

    public virtual bool IsPutSellSide => false;
}
