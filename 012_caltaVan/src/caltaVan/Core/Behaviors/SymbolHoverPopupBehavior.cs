using System.Windows;
using DevExpress.Xpf.Grid;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Core.SymbolHoverPopup;
using caltaVan.Extensions;
using RalvoLio.DataClient;

namespace caltaVan.Core.Behaviors;

/// <summary>
/// Attaches the shared symbol hover popup to a <see cref="GridControl"/>, reading each row's symbol
/// from the field named by <see cref="SymbolBindingFieldName"/>.
/// </summary>
public class SymbolHoverPopupBehavior : AbstractDisposableBehavior<GridControl>
{
    public static readonly DependencyProperty SymbolBindingFieldNameProperty =
        DependencyProperty.Register(
            nameof(SymbolBindingFieldName),
            typeof(string),
            typeof(SymbolHoverPopupBehavior),
            new PropertyMetadata(null));

    public static readonly DependencyProperty SourceWindowTypeProperty =
        DependencyProperty.Register(
            nameof(SourceWindowType),
            typeof(SymbolHoverSourceWindow),
            typeof(SymbolHoverPopupBehavior),
            new PropertyMetadata(SymbolHoverSourceWindow.Unknown));

    // Holds the current binder; assigning a new one disposes the previous one.
    private readonly SerialDisposable<GridControlSymbolHoverBinder> _symbolHoverBinder = new();

    public SymbolHoverSourceWindow SourceWindowType
    {
        get => GetValue(SourceWindowTypeProperty).To<SymbolHoverSourceWindow>();
        set => SetValue(SourceWindowTypeProperty, value);
    }

    public string SymbolBindingFieldName
    {
        get => GetValue(SymbolBindingFieldNameProperty).To<string>();
        set => SetValue(SymbolBindingFieldNameProperty, value);
    }

    /// <summary>
    /// Each exit below leaves no binder, so a missing field name or service just means no popup;
    /// nothing is thrown.
    /// </summary>
    protected override void OnAttach()
    {
        if (string.IsNullOrEmpty(SymbolBindingFieldName))
            return;

        if (AssociatedObject == null)
            return;

        var hoverService = ServicesProvider.Services?.GetService<ISymbolHoverPopupService>();
        if (hoverService == null)
            return;

        // Re-attach gracefully: assigning Disposable disposes the previous binder before
        // the new one takes its place.
        _symbolHoverBinder.Disposable = new GridControlSymbolHoverBinder(
            AssociatedObject,
            hoverService,
            SourceWindowType,
            SymbolBindingFieldName);
    }

    protected override void OnDispose()
    {
        // Assigning null disposes the current binder and unhooks the popup when the grid unloads.
        _symbolHoverBinder.Disposable = null;
        base.OnDispose();
    }
}
