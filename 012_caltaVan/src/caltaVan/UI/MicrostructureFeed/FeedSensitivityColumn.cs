/*
 * Sensitivity columns low, mid and high, with values 0 to 2.
 */
namespace caltaVan.UI.MicrostructureFeed;

public enum FeedSensitivityColumn
{
    Low,
    Mid,
    High
}
