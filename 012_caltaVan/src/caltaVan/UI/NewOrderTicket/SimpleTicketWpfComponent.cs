/*
 * WinForms host for the simple ticket: a 520 by 360 window whose view model has the depth chart,
 * Level 2 and time and sales displays switched off, on top of all the market-depth host's
 * behaviour.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.SettingsUtilityTools;
using System;
using System.Windows.Forms;

namespace caltaVan.UI.NewOrderTicket
{
    public class SimpleTicketWpfComponent : NewOrderTicketWpfComponent
    {
        public SimpleTicketWpfComponent()
            : base(ComponentLabel, FormTypeEnum.SimpleTicket)
        {
            Size = new System.Drawing.Size(520, 360);
        }

        public override ObservableObject CreateViewModel(IServiceProvider services)
        {
            // Whatever the base resolves from the container gets the three displays turned off, so
            // the simple layout holds even for a plain NewOrderTicketViewModel.
            var vm = (NewOrderTicketViewModel)base.CreateViewModel(services);
            var settingsVm = vm.TicketVM.TicketSettingsVM;
            settingsVm.DisplayDepthChart = false;
            settingsVm.DisplayLevel2MMaker = false;
            settingsVm.DisplayTimeInSales = false;
            return vm;
        }
        
        /// <summary>
        /// Read once, when the type is first used, from a configuration key built from
        /// ComponentName, with false passed as the default.
        /// </summary>
        public static bool IsEnabled = BaseUtils.ConfigUtils.GetConfigBoolean($"Component.{ComponentName}.IsEnabled", false);
        public const string ComponentName = "SimpleTicket";
        public const string ComponentLabel = "Simple Ticket";
    }
}
