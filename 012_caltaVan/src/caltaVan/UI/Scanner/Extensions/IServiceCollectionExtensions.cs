using Microsoft.Extensions.DependencyInjection;
using caltaVan.UI.Scanner.Service;

namespace caltaVan.UI.Scanner.Extensions;

public static class IServiceCollectionExtensions
{
    /// <summary>
    /// The preset dialogs the scanner and news windows ask for; each window gets its own, which
    /// remembers its own export and import folders.
    /// </summary>
    public static IServiceCollection ConfigureScanner(this IServiceCollection services)
        => services.AddTransient<IDialogService, DialogService>();
}
