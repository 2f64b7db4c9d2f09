using System.Windows.Forms;

using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Shared;

namespace HelpBubbleEngineHelpers
{
    /// <summary>
    /// This should never be directly instantiated.
    /// A HelpBubblePanel.ctl is added to it to become a help step
    /// </summary>
    public partial class HelpBubbleSteps : UserControl, IHelpBubbleUserControl
    {
        /// <summary>
        /// InitializeComponent also assigns TabControlHelpPages through its private setter.
        /// </summary>
        public HelpBubbleSteps()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is the wizard-style tab control whose pages hold the help steps.
        /// </summary>
        public UltraTabControl TabControlHelpPages
        {
            get; private set;
        }
    }
}
