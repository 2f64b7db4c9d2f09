/*
 * Hosts the time and sales window. The base receives the title, the form type and the minimize,
 * maximize and link-to-group buttons. The view model is resolved from the service provider, and
 * each call creates a new focusable view.
 */
using System.Windows;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;

namespace caltaVan.UI.TimeAndSales
{
    public class TimeAndSalesComponent : caltaVan.Core.WpfComponent
    {
        private System.ComponentModel.IContainer components;

        public TimeAndSalesComponent()
            : base("Time And Sales", FormTypeEnum.TimeSalesForm, ToolbarButtons.Minimize | ToolbarButtons.Maximize | ToolbarButtons.LinkToGroup)
        {
            // A size of 360 by 540 matches DefaultWidth and DefaultHeight in the component
            // declaration on NewTimeAndSales.
            Size = new System.Drawing.Size(360, 540);
        }

        public override CommunityToolkit.Mvvm.ComponentModel.ObservableObject CreateViewModel(IServiceProvider services)
        {
            return services.GetRequiredService<NewTimeAndSales>();
        }

        public override FrameworkElement CreateView(IServiceProvider services)
        {
            return new NewTimeAndSalesView
            {
                Focusable = true
            };
        }

        protected override void Dispose(bool disposing)
        {
            // The container is released only on explicit disposal, and only when it exists.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer Code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Text = "TimeInSalesComponent";
        }

        #endregion
    }
}
