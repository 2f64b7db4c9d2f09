using RalvoLio.DataClient.Portfolio.Interfaces;

namespace RalvoLio.DataClient.Portfolio;

public static class PortfolioPositionExtensions
{
    /// <summary>
    /// A position is open while it holds shares, long (positive) or short (negative).
    /// </summary>
    public static bool IsOpen(this IPortfolioPositionLeg position) => position.Shares != 0m;
}
