/*
 * Registers the news scanner as a WPF component. The base constructor gets its caption, form type
 * and toolbar buttons, and the view model and the view are each resolved from the dependency
 * injection container when the host asks for them; GetRequiredService throws if either is not
 * registered.
 */
using caltaVan.Core;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.NewsFeed.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using System;
using caltaVan.UI.NewsFeed.ViewModels;
using System.Windows;

namespace caltaVan.UI.NewsFeed
{
    public class NewsFeedWpfComponent : WpfComponent
    {
        public NewsFeedWpfComponent()
            : base("News Scanner", FormTypeEnum.NewsFeed, ToolbarButtons.Minimize | ToolbarButtons.Maximize | ToolbarButtons.LinkToGroup)
        {
            DisableUpdateSymbolTitle = true;
        }

        public override ObservableObject CreateViewModel(IServiceProvider services) => services.GetRequiredService<NewsFeedViewModel>();

        public override FrameworkElement CreateView(IServiceProvider services) => services.GetRequiredService<NewsFeedView>();
    }
}
