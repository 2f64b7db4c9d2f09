using BaseUtils.FixAPI.Extensions;

namespace caltaVan.UI.OptionsMontage;

/// <summary>
/// Texts of option order legs as the order windows show them.
/// </summary>
public static class OptionUtility
{
    /// <summary>The leg's side in words: "Sell" for any sale, "Buy" otherwise.</summary>
    public static string AsDisplayableSide(OptionOrderLeg leg) => leg.Side.IsSellSide() ? "Sell" : "Buy";
}
