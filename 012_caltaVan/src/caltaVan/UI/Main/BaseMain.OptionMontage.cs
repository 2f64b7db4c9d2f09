using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using caltaVan.Forms;
using caltaVan.UI.OptionsMontage;

namespace caltaVan.UI.Main
{
    /// <summary>The windows an option chain opens beside itself for its order ticket's order.</summary>
    public partial class BaseMain
    {
        public virtual ProfitAnalysisForm OpenProfitAnalysisFormFromMontage(OrderParametersViewModel parameters, Point location, int width, int height, bool sizeLocked) =>
            ShowFromMontage(new ProfitAnalysisForm(parameters) { UseOptionChainChrome = true }, location, width, height, sizeLocked);

        public virtual StrikeSlidersForm OpenStrikeSlidersFormFromMontage(OrderParametersViewModel parameters, Point location, int width, int height, bool sizeLocked) =>
            ShowFromMontage(new StrikeSlidersForm(parameters), location, width, height, sizeLocked);

        /// <summary>
        /// Shows the window at the place and size given, as a child of this main window unless
        /// windows float; a locked size cannot be changed by the user.
        /// </summary>
        private T ShowFromMontage<T>(T form, Point location, int width, int height, bool sizeLocked) where T : OnDemandLayoutForm
        {
            form.MyParentForm = this;
            form.MdiParent = DataManager.DataManager.IsFloatingWindows ? null : this;
            form.StartPosition = FormStartPosition.Manual;
            form.WindowLocation = location;
            // A child window's place is within the main window's client area.
            var client = form.MdiParent == null ? null : Controls.OfType<MdiClient>().FirstOrDefault();
            form.Location = client == null ? location : client.PointToClient(location);
            form.Size = new Size(width, height);
            if (sizeLocked)
                form.MinimumSize = form.MaximumSize = form.Size;

            OnDemandLayoutForms.Add(form);
            form.FormClosed += (_, _) => OnDemandLayoutForms.Remove(form);
            form.Show();
            return form;
        }
    }
}
