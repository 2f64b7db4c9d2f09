/*
 * Hosts the microstructure feed as a WPF view inside a toolbar-equipped component, resolving both
 * the view and its view model from the service provider. Once the host is initialized, the view
 * model gets the current group name and a price-dispatch callback, and later group renames are
 * pushed to it too. The callback forwards symbol contexts to the main form, marshalling onto the
 * control's thread when needed.
 */
using System.Windows;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Context;
using caltaVan.Core;
using caltaVan.DataManager;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;

namespace caltaVan.UI.MicrostructureFeed;

public class MicrostructureFeedWpfComponent : WpfComponent
{
    public MicrostructureFeedWpfComponent() : base(
        "Microstructure Feed",
        FormTypeEnum.MicrostructureFeed,
        ToolbarButtons.Minimize | ToolbarButtons.Maximize | ToolbarButtons.LinkToGroup)
    {
        Size = new System.Drawing.Size(900, 600);
    }

    public override FrameworkElement CreateView(IServiceProvider services)
    {
        return services.GetRequiredService<MicrostructureFeedView>();
    }

    public override CommunityToolkit.Mvvm.ComponentModel.ObservableObject? CreateViewModel(
        IServiceProvider services)
    {
        return services.GetRequiredService<MicrostructureFeedViewModel>();
    }

    public override void OnGroupNameChanged(string newGroupName)
    {
        base.OnGroupNameChanged(newGroupName);
        // The type check skips the update when no matching view model is attached.
        if (ViewModel is MicrostructureFeedViewModel vm)
            vm.LinkedGroupName = GroupName;
    }

    protected override void OnWpfViewHostInitialized()
    {
        base.OnWpfViewHostInitialized();

        if (ViewModel is not MicrostructureFeedViewModel vm)
            return;

        vm.LinkedGroupName = GroupName;
        vm.SymbolPriceDispatch = ctx =>
        {
            // BeginInvoke queues the call without blocking the caller, and passing this identifies
            // the originating component.
            if (InvokeRequired)
                BeginInvoke(() => DataManager.DataManager.MainForm.DispatchSymbolPriceForSimpleOrder(ctx, this));
            else
                DataManager.DataManager.MainForm.DispatchSymbolPriceForSimpleOrder(ctx, this);
        };
    }
}
