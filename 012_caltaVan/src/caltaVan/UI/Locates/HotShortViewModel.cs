/*
 * Wraps one HotShorts record as a row view model with a locate action. Both providers are resolved
 * from the global ServicesProvider in field initializers, which run before the constructor body,
 * so the easy-to-borrow flag can be looked up there. The Locate command sends Symbol and
 * LocateQuantity to the locator provider and logs any exception rather than rethrowing it.
 */
using BaseUtils;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Threading.Tasks;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Locator;
using RalvoLio.Models.HotStuff;

namespace caltaVan.UI.Locates
{
  public partial class HotShortViewModel : ObservableObject
  {
    private readonly ILocatorRequestProvider _locateProvider = ServicesProvider.Services.GetRequiredService<ILocatorRequestProvider>();
    private readonly ILocateDataProvider _locateDataProvider = ServicesProvider.Services.GetRequiredService<ILocateDataProvider>();

    public HotShortViewModel(HotShorts item)
    {
      Item  = item;
      // Evaluated once; later changes to Item do not refresh IsETB.
      IsETB = _locateDataProvider.IsEasyToBorrow(Symbol);
    }

    [ObservableProperty]
    private HotShorts _item;
    [ObservableProperty]
    private bool _isETB;
    [ObservableProperty]
    private int _locateQuantity = 100;

    public string Symbol => ((RalvoLio.Models.MarketData.Symbol)Item)?.Ticker ?? string.Empty;
    public int SharesLocatedSum => Item?.SharesLocatedSum ?? 0;

    [RelayCommand]
    private async Task Locate()
    {
      try
      {
        await _locateProvider.AttemptLocate(Symbol, LocateQuantity);
      }
      catch (Exception exception)
      {
        Logging.LogException(exception);
      }
    }
    [RelayCommand]
    private void Max()
    {
      // Raises the quantity to at least 100: 50 becomes 100, 300 stays 300.
      LocateQuantity = Math.Max(LocateQuantity, 100);
    }

  }
}
