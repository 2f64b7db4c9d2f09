using Infragistics.Win.UltraWinTabControl;

namespace caltaVan.HelpBubbleEngine
{
    /// <summary>
    /// A window with help steps: each tab of the tab control holds one HelpBubblePanel, in step
    /// order, and the tab's Key equals the panel's Name.
    /// </summary>
    public interface IHelpBubbles
    {
        UltraTabControl TabControlHelpPages { get; }
    }
}
