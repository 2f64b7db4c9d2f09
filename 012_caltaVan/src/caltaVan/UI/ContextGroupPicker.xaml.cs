/*
 * Keeps a combo box's selection and a host's link group in step both ways: host changes to the
 * group or its brushes are pushed into the combo, and user selections are written back to the
 * host. When the bound host is replaced, the change subscription moves from the old host to the
 * new one. The combo is then synced at once and again at Loaded priority. Equality checks on each
 * side skip writes of a value that is already in place.
 */
using System.Windows;
using System.Windows.Controls;
using caltaVan.Context;

namespace caltaVan.UI;

/// <summary>
/// Dropdown for choosing which link group a <see cref="ContextHost"/> is synced to.
/// Bind to any host via <see cref="HostProperty"/>.
/// </summary>
public partial class ContextGroupPicker : UserControl
{
    public static readonly DependencyProperty HostProperty = DependencyProperty.Register(
        nameof(Host), typeof(ContextHost), typeof(ContextGroupPicker),
        new PropertyMetadata(null, OnHostChanged));

    public ContextGroupPicker() => InitializeComponent();

    public ContextHost Host
    {
        get => (ContextHost)GetValue(HostProperty);
        set => SetValue(HostProperty, value);
    }

    private static void OnHostChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var picker = (ContextGroupPicker)d;

        // Detaching from the old host stops its later changes from driving this picker after the
        // binding moves on.
        if (e.OldValue is ContextHost oldHost)
            oldHost.PropertyChanged -= picker.OnHostPropertyChanged;
        if (e.NewValue is ContextHost newHost)
            newHost.PropertyChanged += picker.OnHostPropertyChanged;

        picker.SyncComboFromHost();

        // Re-sync after layout/container generation, in case the combo could not
        // match the host's group yet and blanked its selection.
        picker.Dispatcher.BeginInvoke(
            System.Windows.Threading.DispatcherPriority.Loaded,
            new System.Action(picker.SyncComboFromHost));
    }

    private void OnHostPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName is nameof(ContextHost.LinkGroup)
            or nameof(ContextHost.LinkGroupBrush)
            or nameof(ContextHost.LinkGroupForeground))
        {
            SyncComboFromHost();
        }
    }

    private void OnGroupSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (Host is null) return;
        // A null selection, such as one blanked by a failed match, is ignored, so it never clears
        // the host's group.
        if (GroupCombo.SelectedItem is not string group) return;
        // Skips the write-back when the selection came from SyncComboFromHost and already equals
        // the host's group.
        if (string.Equals(Host.LinkGroup, group, System.StringComparison.Ordinal)) return;
        Host.LinkGroup = group;
    }

    private void SyncComboFromHost()
    {
        if (Host is null) return;
        // Assigns only on a real difference; if the group is not yet among the items, the deferred
        // call in OnHostChanged retries.
        if (!Equals(GroupCombo.SelectedItem, Host.LinkGroup))
            GroupCombo.SelectedItem = Host.LinkGroup;
    }
}
