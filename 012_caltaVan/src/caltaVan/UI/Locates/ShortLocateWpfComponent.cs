/*
 * Wraps the WPF short locate view in a singleton WinForms-hosted component of 688 by 600, creating
 * a new view and resolving its view model from the service provider.
 */
using caltaVan.Core;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Windows;

namespace caltaVan.UI.Locates
{
    public class ShortLocateWpfComponent : WpfComponent
    {
        protected sealed override System.Drawing.Size DefaultSize => new System.Drawing.Size(688, 600);

        public ShortLocateWpfComponent() : base("Short Locate", FormTypeEnum.ShortLocateWpf,
            ToolbarButtons.Minimize | ToolbarButtons.Maximize | ToolbarButtons.LinkToGroup)
        {
            Singleton = true;
        }

        public override FrameworkElement CreateView(IServiceProvider services)
        {
            // Focusable so the hosted view can take keyboard focus.
            return new NewShortLocateView() { Focusable = true };
        }

        public override CommunityToolkit.Mvvm.ComponentModel.ObservableObject CreateViewModel(IServiceProvider services)
        {
            // GetRequiredService throws when no NewShortLocateViewModel is registered; whether
            // each call yields a new instance depends on that registration.
            var viewModel = services.GetRequiredService<NewShortLocateViewModel>();
            // The same WPF view as the shell docks, so it takes a handed symbol as the shell's
            // host (NativeFloatFactory) lets it.
            viewModel.IsWpfHosted = true;
            return viewModel;
        }
    }
}
