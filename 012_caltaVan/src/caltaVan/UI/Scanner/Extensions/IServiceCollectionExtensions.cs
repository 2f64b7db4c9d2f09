using Microsoft.Extensions.DependencyInjection;
using caltaVan.UI.Scanner.Service;

namespace caltaVan.UI.Scanner.Extensions;

public static class IServiceCollectionExtensions
{
    /// <summary>
    /// The preset dialogs the scanner and news windows ask for; each window gets its own, which
    /// remembers its own export and import folders. The scanner window's view model, one preset
    /// list and one scan poller for all its windows (its view, a WPF type, is registered with the
    /// other declared windows' views).
    /// </summary>
#pragma warning disable CS0618 // the scanner's REST poller is the request provider the data client has
    public static IServiceCollection ConfigureScanner(this IServiceCollection services)
        => services.AddTransient<IDialogService, DialogService>()
                   .AddSingleton<IScannerPresetProvider, ScannerPresetProvider>()
                   .AddSingleton<IScannerRequestProvider, ScannerRequestProvider>()
                   .AddTransient<ScannerViewModel>();
#pragma warning restore CS0618
}
