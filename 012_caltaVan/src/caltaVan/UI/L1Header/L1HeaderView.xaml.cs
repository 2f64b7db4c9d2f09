/*
 * Provides a WPF header control and its view model for one symbol. The control exposes two bool
 * dependency properties and a method that moves focus to its symbol search box. The view model
 * builds four child view models for the symbol header, margin requirement, short sale restriction
 * and day-trade-only displays, and hands each the same symbol stream. It copies each emitted
 * symbol into its own Symbol property. When disposed, it ends its subscription and then disposes
 * every child.
 */
namespace caltaVan.UI.L1Header;

using caltaVan.Controls;
using caltaVan.Core;
using caltaVan.UI.DayTradeOnly;
using caltaVan.UI.MarginRequirements;
using caltaVan.UI.ShortSaleRestriction;
using caltaVan.UI.SymbolHeaderDisplay;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Provider;
using RalvoLio.DataClient.Subscriptions;

/// <summary>
/// Interaction logic for L1HeaderView.xaml
/// </summary>
public partial class L1HeaderView : UserControl
{
    /// <summary>
    /// Defaults to true, so the symbol header counts as visible unless a binding or caller sets it
    /// to false.
    /// </summary>
    public static readonly DependencyProperty IsSymbolHeaderVisibleProperty =
        DependencyProperty.Register("IsSymbolHeaderVisible", typeof(bool), typeof(L1HeaderView),
            new PropertyMetadata(true));

    public static readonly DependencyProperty IsWpfHostedProperty = DependencyProperty.Register("IsWpfHosted",
        typeof(bool), typeof(L1HeaderView), new PropertyMetadata(false));

    public L1HeaderView()
    {
        InitializeComponent();
    }

    public bool IsSymbolHeaderVisible
    {
        get => (bool)GetValue(IsSymbolHeaderVisibleProperty);
        set => SetValue(IsSymbolHeaderVisibleProperty, value);
    }

    public bool IsWpfHosted
    {
        get => (bool)GetValue(IsWpfHostedProperty);
        set => SetValue(IsWpfHostedProperty, value);
    }

    public void FocusSymbolTextBox()
    {
        WpfFocus.FocusWhenMouseIdle(SymbolSearchControl);
    }
}

public class L1HeaderViewModel : SymbolViewModel, IDisposable
{
    private readonly CompositeDisposable _disposables;

    public L1HeaderViewModel(IDayTradingExclusionListProvider dayTradingExclusionListProvider,
        IMarketDataProvider marketDataProvider,
        IObservable<string> symbolObservable)
    {
        // Resolved from the static service provider. GetRequiredService throws if no
        // IUIThreadScheduler is registered, so construction fails rather than running without a
        // scheduler.
        var scheduler = ServicesProvider.Services.GetRequiredService<IUIThreadScheduler>();

        // Three of the four children share this scheduler; the margin requirement view model gets
        // only the symbol stream.
        SymbolHeaderVm = new SymbolHeaderDisplayViewModel(marketDataProvider, scheduler, symbolObservable);
        MarginRequirementVm = new MarginRequirementViewModel(symbolObservable);
        ShortSaleRestrictionVm = new ShortSaleRestrictionViewModel(scheduler, symbolObservable);
        DayTradeOnlyVm = new DayTradeOnlyViewModel(dayTradingExclusionListProvider, scheduler, symbolObservable);

        _disposables = new CompositeDisposable
        {
            symbolObservable.Subscribe(OnSymbolChanged),
        };
    }

    public DayTradeOnlyViewModel DayTradeOnlyVm { get; }
    public ShortSaleRestrictionViewModel ShortSaleRestrictionVm { get; }
    public MarginRequirementViewModel MarginRequirementVm { get; }
    public SymbolHeaderDisplayViewModel SymbolHeaderVm { get; }

    private void OnSymbolChanged(string symbol)
    {
        Symbol = symbol;
    }

    public void Dispose()
    {
        // The view model's own symbol subscription ends first, so no further symbol reaches Symbol
        // while the children are being disposed.
        _disposables.Dispose();
        SymbolHeaderVm.Dispose();
        MarginRequirementVm.Dispose();
        ShortSaleRestrictionVm.Dispose();
        DayTradeOnlyVm.Dispose();
    }
}
