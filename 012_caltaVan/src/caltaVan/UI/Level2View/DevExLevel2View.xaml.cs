using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DevExpress.Xpf.Core.ConditionalFormatting;
using DevExpress.Xpf.Grid;
using DynamicData.Binding;
using caltaVan.UI.Level2View;
using caltaVan.UI.LevelII;
using caltaVan.UI.Ticket;

namespace caltaVan.UI.Level2View;

/// <summary>
/// Code-behind for the DevExpress-based L2 view. Bid and ask each live in their own
/// <see cref="GridControl" />, so the tier palette is applied directly through row appearance.
/// </summary>
public partial class DevExLevel2View : UserControl
{
    /// <summary>
    /// One palette instance serves both grids, so a theme change repaints bid and ask together.
    /// </summary>
    private readonly Level2TierPalette _palette = new();
    /// <summary>
    /// Holds only the theme subscription for the current DataContext; cleared on unload and on
    /// every DataContext change.
    /// </summary>
    private readonly System.Reactive.Disposables.CompositeDisposable _subscriptions = new();
    private Level2ViewModel? _viewModel;

    public DevExLevel2View()
    {
        InitializeComponent();

        // Handlers attach on Loaded and detach on Unloaded, so a view that is unloaded and
        // reloaded subscribes once per load, not twice.
        Loaded += OnLoaded;
        Unloaded += OnUnloaded;
        DataContextChanged += OnDataContextChanged;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        BidGridView.CustomRowAppearance += OnCustomRowAppearance;
        AskGridView.CustomRowAppearance += OnCustomRowAppearance;

        // DataContext may already be set before Loaded fires; calling the handler directly
        // re-creates the theme subscription that Unloaded cleared.
        OnDataContextChanged(null, default);
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        BidGridView.CustomRowAppearance -= OnCustomRowAppearance;
        AskGridView.CustomRowAppearance -= OnCustomRowAppearance;
        _subscriptions.Clear();
    }

    private void OnDataContextChanged(object? sender, DependencyPropertyChangedEventArgs e)
    {
        // Drops the previous view model's subscription first, so an old TicketSettingsVm can no
        // longer repaint this view.
        _subscriptions.Clear();

        _viewModel = DataContext as Level2ViewModel;
        if (_viewModel is null)
        {
            return;
        }

        // Each CurrentTheme change swaps the palette brushes and repaints both grids.
        _subscriptions.Add(_viewModel.TicketSettingsVm
            .WhenValueChanged(x => x.CurrentTheme)
            .Subscribe(_ => ApplyThemeFromViewModel()));

        // Applies the current theme at once rather than waiting for the first change notification.
        ApplyThemeFromViewModel();
    }

    private void ApplyThemeFromViewModel()
    {
        if (_viewModel is null)
        {
            return;
        }

        // Only the single-argument overload is called here, so LULD rows always use the palette's
        // default red.
        _palette.SetTheme(_viewModel.TicketSettingsVm.CurrentTheme);
        RefreshAppearances();
    }

    /// <summary>
    /// Re-evaluates cell appearance so a theme change repaints rows that are already
    /// rendered.
    /// </summary>
    private void RefreshAppearances()
    {
        // The palette hands out new brush instances, so rows already drawn must be redrawn to pick
        // them up.
        BidGridView.Grid.RefreshData();
        AskGridView.Grid.RefreshData();
    }

    private void OnCustomRowAppearance(object sender, CustomRowAppearanceEventArgs e)
    {
        // Both grids share this handler; the sender identifies which TableView the row belongs to.
        ApplyTierAppearance(GetQuote(sender, e.RowHandle), e.Property, e);
    }

    /// <summary>
    /// Edit cells surface their own <c>Background</c>/<c>Foreground</c> dependency
    /// properties, which shadow the <see cref="Control" />/<see cref="TextElement" />
    /// ones the framework passes in. Both spellings have to be handled or the painted
    /// editor keeps its default colors.
    /// </summary>
    private void ApplyTierAppearance(ILevel2QuoteView? quote, DependencyProperty? property, CustomAppearanceEventArgs e)
    {
        // Null both for rows that are not ILevel2QuoteView and for an invalid handle; the
        // framework's default appearance then stays.
        if (quote is null)
        {
            return;
        }

        if (IsBackgroundProperty(property))
        {
            e.Result = _palette.GetBackground(quote.Tier);
            // Handled stops the framework's own appearance logic from overriding the tier color.
            e.Handled = true;
        }
        else if (ReferenceEquals(property, Control.ForegroundProperty) ||
                 ReferenceEquals(property, LightweightCellEditorBase.ForegroundProperty))
        {
            e.Result = _palette.GetForeground(quote.Tier);
            e.Handled = true;
        }
    }

    /// <summary>
    /// Matches any of the background properties a text element, a control or an edit cell
    /// may report.
    /// </summary>
    private static bool IsBackgroundProperty(DependencyProperty? property)
    {
        return ReferenceEquals(property, TextElement.BackgroundProperty) ||
               ReferenceEquals(property, Control.BackgroundProperty) ||
               ReferenceEquals(property, LightweightCellEditor.BackgroundProperty);
    }

    private static ILevel2QuoteView? GetQuote(object sender, int rowHandle)
    {
        // An invalid row handle (int.MinValue) is passed while no row exists,
        // and GetRow() cannot resolve it.
        return sender is TableView view && rowHandle != int.MinValue
            ? view.Grid.GetRow(rowHandle) as ILevel2QuoteView
            : null;
    }
}
