/*
 * Keeps a DevExpress DockLayoutManager's panel layout in sync with a bindable XML string. When the
 * manager loads or the bound string changes, the string is UTF-8 encoded and restored into the
 * manager. When the manager unloads or the behavior detaches, the live layout is saved back into
 * the string, which flows on to its binding source. Failures in either direction are swallowed.
 */
using System.IO;
using System.Text;
using System.Windows;
using DevExpress.Xpf.Docking;
using Microsoft.Xaml.Behaviors;

namespace caltaVan.UI.PortfolioWatch;

public sealed class DockLayoutXmlBehavior : Behavior<DockLayoutManager>
{
    /// <summary>
    /// Binds two-way by default, so captured layouts reach the source without Mode=TwoWay. Each
    /// value change triggers a restore.
    /// </summary>
    public static readonly DependencyProperty LayoutXmlProperty =
        DependencyProperty.Register(
            nameof(LayoutXml),
            typeof(string),
            typeof(DockLayoutXmlBehavior),
            new FrameworkPropertyMetadata(
                null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnLayoutXmlChanged));

    public string? LayoutXml
    {
        get => (string?)GetValue(LayoutXmlProperty);
        set => SetValue(LayoutXmlProperty, value);
    }

    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.Loaded += OnLoaded;
        AssociatedObject.Unloaded += OnUnloaded;
        // A restore adds panels that appear only in the saved XML and keeps panels the XML lacks.
        RestoreLayoutOptions.SetAddNewPanels(AssociatedObject, true);
        RestoreLayoutOptions.SetRemoveOldPanels(AssociatedObject, false);
    }

    protected override void OnDetaching()
    {
        AssociatedObject.Loaded -= OnLoaded;
        AssociatedObject.Unloaded -= OnUnloaded;
        // Runs before base.OnDetaching, while AssociatedObject is still set; after that call,
        // Capture would return without saving.
        Capture();
        base.OnDetaching();
    }

    private static void OnLayoutXmlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Values set before attachment are not restored here; OnLoaded applies them later.
        if (d is DockLayoutXmlBehavior behavior && behavior.AssociatedObject is not null)
        {
            behavior.Restore();
        }
    }

    private void OnLoaded(object sender, RoutedEventArgs e) => Restore();

    private void OnUnloaded(object sender, RoutedEventArgs e) => Capture();

    private void Restore()
    {
        if (AssociatedObject is null || string.IsNullOrWhiteSpace(LayoutXml))
        {
            return;
        }
        try
        {
            using var stream = new MemoryStream(Encoding.UTF8.GetBytes(LayoutXml));
            AssociatedObject.RestoreLayoutFromStream(stream);
        }
        catch
        {
            // Silent degrade: a malformed or stale payload must not block the host view.
        }
    }

    private void Capture()
    {
        if (AssociatedObject is null)
        {
            return;
        }
        try
        {
            using var stream = new MemoryStream();
            AssociatedObject.SaveLayoutToStream(stream);
            // Assigning the property raises OnLayoutXmlChanged, so a snapshot whose text differs
            // from the old value is restored straight back into the manager.
            LayoutXml = Encoding.UTF8.GetString(stream.ToArray());
        }
        catch
        {
            // Silent degrade: snapshot failure leaves the previous XML in place.
        }
    }
}
