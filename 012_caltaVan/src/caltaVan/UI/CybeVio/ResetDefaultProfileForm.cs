using System.Windows.Forms;

using caltaVan.Forms;

namespace caltaVan.UI.CybeVio
{
    /// <summary>
    /// Winform asking if should reset window after reseting settings to defaults.
    /// </summary>
    public partial class ResetDefaultProfileForm : BaseForm
    {
        public ResetDefaultProfileForm()
        {
            InitializeComponent();
            // Sets the form's size through the BaseForm helper rather than ClientSize, which the
            // designer sets to 270 by 177.
            SetZPFormSize(new System.Drawing.Size(245, 136));
        }
    }
}
