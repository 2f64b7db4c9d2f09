using BaseUtils.MultiLeg;

namespace RalvoLio.DataClient.Extensions;

public static class PairTypeExtensions
{
    /// <summary>
    /// Checks if the PairType is equity-based
    /// </summary>
    public static bool IsEquityBased(this PairType? pairType)
    {
        // A null PairType counts as not equity-based, without calling the base check.
        return pairType.HasValue && BaseUtils.MultiLeg.PairTypeExtensions.IsEquityBased(pairType.Value);
    }
}
