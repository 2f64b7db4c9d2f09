/*
 * Hosts a wizard-style tab control of twelve pages, one help panel each, keyed by panel name, and
 * exposes it as TabControlHelpPages.
 */
using System.Windows.Forms;
using HelpBubbleEngineHelpers;

namespace caltaVan.UI.ShortLocate
{
    public partial class HelpBubbleSteps : UserControl, IHelpBubbleUserControl
    { 

        public Infragistics.Win.UltraWinTabControl.UltraTabControl TabControlHelpPages
        {
            get { return this.tabControlHelpSteps; }
        }

        public HelpBubbleSteps()
        {
            // Creates tabControlHelpSteps; before this call TabControlHelpPages would return null.
            InitializeComponent();
        }
    }
}
