/*
 * Backs one inventory row: it shows the quantities of a LocateInventoryItem and sends a credit for
 * it through ILocatorRequestProvider. The provider is resolved from the global ServicesProvider
 * when the object is built. The credit quantity starts at 100 only when at least 100 shares are
 * available.
 */
using System.Windows;
using System.Windows.Controls;
using BaseUtils;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Locator;
using RalvoLio.Models.Locates.Enums;


namespace caltaVan.UI.Locates;

/// <summary>
/// Interaction logic for LocateInventoryItemView.xaml
/// </summary>
public partial class LocateInventoryItemView : UserControl
{
    public LocateInventoryItemView()
    {
        InitializeComponent();
    }
}

public partial class LocateInventoryItemViewModel : ObservableObject
{
    private readonly ILocatorRequestProvider _locatorRequestService = ServicesProvider.Services.GetRequiredService<ILocatorRequestProvider>();

    [ObservableProperty] private LocateInventoryItem item;
    [ObservableProperty] private int creditQuantity;
    [ObservableProperty] private bool isCreditEnable;

    public LocateInventoryItemViewModel(LocateInventoryItem item)
    {
        this.item = item;
        // Example: 250 available gives a quantity of 100 with credit enabled, while 80 gives 0
        // with credit disabled. Neither value is recomputed if Item changes later.
        CreditQuantity = (int)item.Available >= 100 ? 100 : 0;
        IsCreditEnable = (int)item.Available >= 100;
    }

    /// <summary>
    /// Failures of the generated command are logged and swallowed, so the row shows no error.
    /// </summary>
    [RelayCommand]
    private async Task Credit()
    {
        try
        {
            await _locatorRequestService.AttemptCredit(Item.Symbol, Item.Type, CreditQuantity);
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }
    }

    public string Symbol => Item.Symbol;
    public string LocateTypeLabel => LocateUtils.LocateTypeToStringConverter(Item.Type);
    public int Available => Item.Available.Quantity;
    public int Unavailable => Item.Unavailable.Quantity;
    public int Used => Item.Used.Quantity;
    public int Credited => Item.TotalCredited.Quantity;
    public decimal CreditAmt => Item.TotalCreditAmount;
    /// <summary>
    /// Example: 300 available and 200 unavailable reads "300 / 500".
    /// </summary>
    public string HeaderLabel => $"{Available} / {Available + Unavailable}";
}
