using System.Windows.Controls;
using BaseUtils;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Locator;


namespace caltaVan.UI.Locates;

/// <summary>
/// Interaction logic for LocateWatchListItemView.xaml
/// </summary>
public partial class LocateWatchListItemView : UserControl
{
    public LocateWatchListItemView()
    {
        InitializeComponent();
    }
}

public partial class LocateWatchListViewModel : ObservableObject
{
    private readonly ILocatorRequestProvider _locateProvider = ServicesProvider.Services.GetRequiredService<ILocatorRequestProvider>();
    private readonly ILocateDataProvider _locateDataProvider = ServicesProvider.Services.GetRequiredService<ILocateDataProvider>();

    [ObservableProperty] private LocateWatchListItem item;
    /// <summary>
    /// The quantity the row's item keeps (its Locate.Value: the one it was added with, a locate's
    /// shares, or one typed here), as the window rebuilds its rows on every change of the list.
    /// </summary>
    [ObservableProperty] private int locateQuantity;

    public LocateWatchListViewModel(LocateWatchListItem item)
    {
        this.item = item;
        locateQuantity = item.Locate.Value;
    }

    partial void OnLocateQuantityChanged(int value) => Item.Locate.Value = value;

    public string Symbol => Item.Symbol;
    public decimal? LastPrice => Item.LastPrice;
    public int? Available => Item.Available;
    public int? MaxLocatable => Item.MaxLocatable;

    /// <summary>
    /// Errors are logged only; the panel stays usable after a failed request.
    /// </summary>
    [RelayCommand]
    private async Task Locate()
    {
        try
        {
            await _locateProvider.AttemptLocate(Item.Symbol, LocateQuantity);
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }
    }

    [RelayCommand]
    private void Max()
    {
        // Never sets fewer than 100; a null or smaller MaxLocatable also falls back to 100, e.g.
        // 40 gives 100 and 750 gives 750.
        LocateQuantity = Item.MaxLocatable > 100 ? Item.MaxLocatable.Value : 100;
    }

    [RelayCommand]
    private void Remove()
    {
        _locateDataProvider.RemoveFromWatchList(Item.Symbol);
    }
}
