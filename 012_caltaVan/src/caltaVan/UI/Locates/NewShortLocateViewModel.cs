/*
 * Hosts a ShortLocateViewModel, taken from the service provider, as the single-instance Short
 * Locate component and passes symbols into it. Symbols from the caption entry or from a base
 * symbol change reach it only while IsWpfHosted is true and the symbol is not blank.
 */
using System.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Context;
using caltaVan.SettingsUtilityTools;
using caltaVan.Core;
using caltaVan.Core.Component;
using static caltaVan.SettingsUtilityTools.FormTypeEnum;

namespace caltaVan.UI.Locates;

[ComponentDeclaration("ShortLocateWpf", typeof(NewShortLocateView),
    FormType = FormTypeEnum.ShortLocateWpf,
    HostType = typeof(ShortLocateWpfComponent),
    Title = "Short Locate",
    Aliases = "Short List,Short Locate,ShortLocate",
    Singleton = true,
    TypeWindows = TypeWindows.ShortLocateWpf,
    ToolbarKey = "ShortList",
    RibbonGroup = WpfShellRibbonGroup.Account)]
public class NewShortLocateViewModel : SymbolViewModel, ICaptionSymbolEntry, IDisposable
{
    public NewShortLocateViewModel(IServiceProvider services)
    {
        ShortLocateVm = services.GetRequiredService<ShortLocateViewModel>();
    }

    public ShortLocateViewModel ShortLocateVm { get; }

    public void OnCaptionSymbolEntered(string symbol)
    {
        ApplyHostedSymbol(symbol);
    }

    public override void OnSymbolChanged(string symbol)
    {
        ApplyHostedSymbol(symbol);
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);

        // Only an IsWpfHosted change is handled. It is copied down, and the current symbol is
        // applied again, since symbols received while unhosted were dropped.
        if (e.PropertyName != nameof(IsWpfHosted))
        {
            return;
        }

        ShortLocateVm.IsWpfHosted = IsWpfHosted;
        ApplyHostedSymbol(Symbol);
    }

    /// <summary>
    /// Declared new, so it runs through IDisposable, which this class lists, but not through a
    /// base-class reference. It disposes only the hosted view model.
    /// </summary>
    public new void Dispose()
    {
        ShortLocateVm.Dispose();
    }

    private void ApplyHostedSymbol(string symbol)
    {
        if (!IsWpfHosted || string.IsNullOrWhiteSpace(symbol))
        {
            return;
        }

        ShortLocateVm.Symbol = symbol;
    }
}
