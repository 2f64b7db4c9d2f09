/*
 * Holds the position-level columns of a holdings row, filled by Apply from one
 * IPortfolioPositionLeg. The ColumnDefinition attributes give each property its header, width,
 * alignment and display format, while UniquePositionId and Source carry no such attribute. Every
 * setter is private, so Apply is the only writer, and each call overwrites all fields from the leg
 * passed in. The in/out prices and values, put/call and account type pass through NullIfDefault
 * into nullable properties.
 */
using BaseUtils.Markets;
using caltaVan.Core.Columns;
using caltaVan.Core.FormatConditions;
using caltaVan.Core;
using caltaVan.UI.PortfolioWatch.ViewModels;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.FixAPI.Enums;
using static RalvoLio.FixAPI.Enums.FixPositionSide;

namespace caltaVan.UI.PortfolioWatch.Models;

/// <summary>
/// Holdings leaf <b>Position</b>: lots, prices, instrument and venue identity for a symbol-level row.
/// </summary>
[ColumnGroup("Position")]
public sealed class PositionBookPart
{
    /// <summary>
    /// Positive and negative sections both show three decimals, and zero falls into the first:
    /// 1234.5 shows "1,234.500", -2 shows "-2.000" and 0 shows "0.000".
    /// </summary>
    private const string PriceFormat = "#,##0.000;-#,##0.000";

    /// <summary>
    /// Pinned to the left and filled from SymbolForDisplay, not from the traded or root symbol
    /// shown in the next two columns.
    /// </summary>
    [ColumnDefinition("Symbol", Width = 90, ColumnType = ColumnType.Symbol, FixedPosition = FixedPosition.Left)]
    public string Symbol { get; private set; }

    [ColumnDefinition("Traded", Width = 90)]
    public string TradedSym { get; private set; }

    [ColumnDefinition("Root", Width = 70)]
    public string RootSymbol { get; private set; }

    /// <summary>
    /// Share counts show with no decimals and with group separators, for example -1500 as "-1,500".
    /// </summary>
    [ColumnDefinition("Shares", Width = 70, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0")]
    public decimal Shares { get; private set; }

    [ColumnDefinition("Shares In", Width = 70, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0")]
    public decimal SharesIn { get; private set; }

    [ColumnDefinition("Shares Out", Width = 70, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0")]
    public decimal SharesOut { get; private set; }

    /// <summary>
    /// Nullable and set through NullIfDefault, unlike PriceAvg, PriceOpen and PriceClose, which are
    /// plain decimals.
    /// </summary>
    [ColumnDefinition("Price In", Width = 70, Alignment = ColumnContentAlignment.Right, Format = PriceFormat)]
    public decimal? PriceIn { get; private set; }

    [ColumnDefinition("Price Out", Width = 70, Alignment = ColumnContentAlignment.Right, Format = PriceFormat)]
    public decimal? PriceOut { get; private set; }

    [ColumnDefinition("$Value In", Width = 70, Alignment = ColumnContentAlignment.Right, Format = PriceFormat)]
    public decimal? ValueIn { get; private set; }

    [ColumnDefinition("$Value Out", Width = 70, Alignment = ColumnContentAlignment.Right, Format = PriceFormat)]
    public decimal? ValueOut { get; private set; }

    [ColumnDefinition("Avg Price", Width = 80, Alignment = ColumnContentAlignment.Right, Format = PriceFormat)]
    public decimal PriceAvg { get; private set; }

    [ColumnDefinition("Open Price", Width = 80, Alignment = ColumnContentAlignment.Right, Format = PriceFormat)]
    public decimal PriceOpen { get; private set; }

    [ColumnDefinition("Close Price", Width = 80, Alignment = ColumnContentAlignment.Right, Format = PriceFormat)]
    public decimal PriceClose { get; private set; }

    [ColumnDefinition("Day/Ovr", Width = 60)]
    public string DayOvr { get; private set; }

    [ColumnDefinition("Side", Width = 50, ColumnType = ColumnType.Enum)]
    public FixPositionSide Side { get; private set; }

    [ColumnDefinition("Security Type", Width = 60, ColumnType = ColumnType.Enum)]
    public SecurityType SecurityType { get; private set; }

    [ColumnDefinition("P/C", Width = 40, ColumnType = ColumnType.Enum)]
    public FixPutCall? PutCall { get; private set; }

    [ColumnDefinition("Strike", Width = 70, Alignment = ColumnContentAlignment.Right, Format = PriceFormat)]
    public decimal? PriceStrike { get; private set; }

    /// <summary>
    /// "d" is the .NET standard short-date pattern, so the text follows the current culture.
    /// </summary>
    [ColumnDefinition("Expiry", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "d")]
    public DateTime? OptionExpirationDate { get; private set; }

    [ColumnDefinition("Account", Width = 90)]
    public string Account { get; private set; }

    [ColumnDefinition("Acc. Type", Width = 60, ColumnType = ColumnType.Enum)]
    public FixAccountType? AccountType { get; private set; }

    /// <summary>
    /// The leg already supplies text here, so no Format is given.
    /// </summary>
    [ColumnDefinition("Updated", Width = 120, Alignment = ColumnContentAlignment.Right)]
    public string UpdatedDateDisplay { get; private set; }

    /// <summary>
    /// Built once for the type; the column is named by the string "Shares", which matches the
    /// property name.
    /// </summary>
    public static IReadOnlyList<FormatConditionDefinition> FormatConditions { get; } =
        [.. FormatConditionDefinition.Signed("Shares")];

    /// <summary>
    /// Not a column: it has no ColumnDefinition and is copied from the leg's UniquePositionId.
    /// </summary>
    public string UniquePositionId { get; private set; }

    /// <summary>
    /// Null until the first Apply, then the leg most recently applied.
    /// </summary>
    public IPortfolioPositionLeg? Source { get; private set; }

    public void Apply(IPortfolioPositionLeg position)
    {
        // Source is set before the field copies, so it refers to the same leg the fields came
        // from.
        Source = position;

        UniquePositionId = position.UniquePositionId;
        Symbol = position.SymbolForDisplay;
        TradedSym = position.TradedSym;
        RootSymbol = position.RootSymbol;
        Shares = position.Shares;
        SharesIn = position.SharesIn;
        SharesOut = position.SharesOut;
        PriceAvg = position.PriceAvg;
        PriceOpen = position.PriceOpen;
        PriceClose = position.PriceClose;
        DayOvr = position.DayOvr;
        Side = position.Side;
        SecurityType = position.SecurityType;
        // None is passed as the value to treat as the default, here and for AccountType below.
        PutCall = position.PutCall.NullIfDefault(FixPutCall.None);
        PriceStrike = position.PriceStrike;
        OptionExpirationDate = position.OptionExpirationDate;
        Account = position.Account;
        AccountType = position.AccountType.NullIfDefault(FixAccountType.None);
        UpdatedDateDisplay = position.UpdatedDateDisplay;

        // These four use the argument-less NullIfDefault overload, while PriceStrike and
        // OptionExpirationDate are copied as they are.
        ValueIn = position.ValueIn.NullIfDefault();
        ValueOut = position.ValueOut.NullIfDefault();
        PriceIn = position.PriceIn.NullIfDefault();
        PriceOut = position.PriceOut.NullIfDefault();
    }
}
