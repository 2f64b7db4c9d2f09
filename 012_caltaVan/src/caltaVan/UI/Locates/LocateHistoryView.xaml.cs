/*
 * Wraps one LocateHistoryItem for a history row. Each property reads straight through to Item on
 * every get, and LocateUtils turns the type and status enums into display text. Only the four
 * numeric properties carry column definitions with number formats.
 */
using System.Windows;
using System.Windows.Controls;
using BaseUtils;
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.Core;
using caltaVan.Core.Columns;
using caltaVan.Core.Component;
using RalvoLio.DataClient.Locator;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Locates.Enums;
using static caltaVan.SettingsUtilityTools.FormTypeEnum;


namespace caltaVan.UI.Locates;

/// <summary>
/// Interaction logic for LocateHistoryView.xaml
/// </summary>
public partial class LocateHistoryView : UserControl
{
    public LocateHistoryView()
    {
        InitializeComponent();
    }
}

public partial class LocateHistoryViewModel : ObservableObject
{
    /// <summary>
    /// The generated Item property raises a change for Item alone, so the read-through properties
    /// below don't announce their own changes when Item is replaced.
    /// </summary>
    [ObservableProperty] private LocateHistoryItem item;

    public LocateHistoryViewModel(LocateHistoryItem item)
    {
        this.item = item;
    }

    public DateTime Time => Item.Time;
    public LocateType Type { get => Item.Type; }
    public string TypeLabel => LocateUtils.LocateTypeToStringConverter(Item.Type);
    public string Symbol { get => Item.Symbol; }
    public FixOrderStatus Status { get => Item.Status; }
    public string StatusLabel => LocateUtils.LocateStatusToString(Item.Status);

    /// <summary>
    /// Puts thousands separators on whole shares, so 1234 shows as 1,234 and -1234 as -1,234.
    /// </summary>
    [ColumnDefinition("Shares", ColumnType = ColumnType.Number, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0")]
    public int Shares => Item.LocateShares.Quantity;

    [ColumnDefinition("Filled", ColumnType = ColumnType.Number, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0")]
    public int Filled => Item.Filled.Quantity;

    /// <summary>
    /// Four decimals for the price, so 0.5 shows as 0.5000; Total below uses two.
    /// </summary>
    [ColumnDefinition("Price", ColumnType = ColumnType.Number, Alignment = ColumnContentAlignment.Right, Format = "#,##0.0000;-#,##0.0000")]
    public decimal? Price => Item.Price;

    [ColumnDefinition("Total", ColumnType = ColumnType.Number, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;-#,##0.00")]
    public decimal? Total => Item.Total;

    public string Text => Item.Text;
}
