using System.Drawing;
using System.Windows.Forms;
using caltaVan.SettingsUtilityTools;

namespace caltaVan.Forms
{
    /// <summary>A window made when it is opened (or when a layout that has it is restored).</summary>
    public class OnDemandLayoutForm : BaseForm
    {
        public OnDemandLayoutForm()
        {
        }

        public OnDemandLayoutForm(FormTypeEnum formType) : base(formType)
        {
        }

        /// <summary>Gives a window restored from a layout its opening size and place before the layout's settings apply.</summary>
        public virtual void InitializeDefaults()
        {
            if (WindowSize.Width > 0 && WindowSize.Height > 0) Size = WindowSize;
            if (WindowLocation != Point.Empty)
            {
                StartPosition = FormStartPosition.Manual;
                Location = WindowLocation;
            }
        }
    }

    /// <summary>A window made once at start and shown or hidden afterwards.</summary>
    public class PreCreatedLayoutForm : BaseForm
    {
        public PreCreatedLayoutForm()
        {
        }

        public PreCreatedLayoutForm(FormTypeEnum formType) : base(formType)
        {
        }
    }
}
