using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;

namespace caltaVan.UI.OrdersPositions;

/// <summary>
/// Base of the windows that show one part of the portfolio on its own (open orders, open and
/// closed positions, order history, trade aggregator); like the portfolio window, each is made
/// when first opened.
/// </summary>
public class PortfolioExtensionForm : OnDemandLayoutForm
{
    public PortfolioExtensionForm()
    {
    }

    public PortfolioExtensionForm(FormTypeEnum formType) : base(formType)
    {
    }

    /// <summary>True for the window of the paired positions (made with <c>new OpenPositionsForm(true)</c>).</summary>
    public bool IsPaired { get; set; }
}
