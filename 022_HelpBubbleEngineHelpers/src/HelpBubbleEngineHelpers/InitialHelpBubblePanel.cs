using System.Windows.Forms;

namespace HelpBubbleEngineHelpers
{
    /// <summary>
    /// Panel of HelpBubbles used by the help engine to start engine.
    /// </summary>
    public partial class InitialHelpBubblePanel : UserControl
    {
        public InitialHelpBubblePanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Exposes the panel on the single first-time help tab.
        /// </summary>
        public HelpBubblePanel HelpBubblePanelFirstTime
        {
            get
            {
                return panelFirstTimeHelp;
            }
        }
    }
}
