namespace caltaVan.UI.LevelII;

using System.ComponentModel;

using BaseUtils.Markets;

/// <summary>
/// This is a common interface for all l2 quote views
/// </summary>
public interface ILevel2QuoteView
{
    /// <summary>
    /// Shared by every level II quote view.
    /// </summary>
    string MMID { get; }
    double Price { get; }
    long Size { get; }

    /// <summary>
    /// Feed and Tier are marked not bindable, so data-bound grids leave them out as columns.
    /// </summary>
    [Bindable(false)]
    SourceFeed Feed { get; }

    [Bindable(false)]
    int Tier { get; set; }
}
