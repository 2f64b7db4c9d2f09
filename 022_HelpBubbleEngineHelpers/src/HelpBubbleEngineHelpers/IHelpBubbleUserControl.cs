/*
 * Gives help-bubble user controls one read-only way to expose their tab control.
 */
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;


namespace HelpBubbleEngineHelpers
{
    public interface IHelpBubbleUserControl
    {
        UltraTabControl TabControlHelpPages
        {
            get;
        }
    }
}
