using BaseUtils.Markets;
using Newtonsoft.Json;

namespace RalvoLio.Models.Accounts;

/// <summary>
/// Data type of Margin Requirements.
/// </summary>
public class MarginRequirementsDTO
{
    /// <summary>
    /// Explicit JsonProperty with no name keeps the member name as the JSON key.
    /// </summary>
    [JsonProperty]
    public decimal? ShortPrice { get; set; }

    [JsonProperty]
    public decimal? LongPrice { get; set; }

    [JsonProperty]
    public decimal? ShortPercentage { get; set; }

    [JsonProperty]
    public decimal? LongPercentage { get; set; }

    [JsonProperty]
    public long Volume { get; set; }

    [JsonProperty]
    public decimal? ShortMaxTradableShares { get; set; }

    [JsonProperty]
    public decimal? LongMaxTradableShares { get; set; }
}

/// <summary>
/// Adds only constructors; the parameterless one supports deserialization.
/// </summary>
public class MarginRequirements : MarginRequirementsDTO
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MarginRequirements" /> class.
    /// </summary>
    /// <param name="shortPrice"></param>
    /// <param name="longPrice"></param>
    /// <param name="shortPercentage"></param>
    /// <param name="longPercentage"></param>
    /// <param name="shortMaxTradableShares"></param>
    /// <param name="longMaxTradableShares"></param>
    /// <param name="volume"></param>
    public MarginRequirements(decimal? shortPrice, decimal? longPrice, decimal? shortPercentage,
        decimal? longPercentage, decimal? shortMaxTradableShares, decimal? longMaxTradableShares, long volume)
    {
        // Nullable values pass through unchanged, so a null price or percentage stays null. Volume
        // is always set.
        ShortPrice = shortPrice;
        LongPrice = longPrice;
        ShortPercentage = shortPercentage;
        LongPercentage = longPercentage;
        Volume = volume;
        ShortMaxTradableShares = shortMaxTradableShares;
        LongMaxTradableShares = longMaxTradableShares;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MarginRequirements" /> class.
    /// </summary>
    public MarginRequirements()
    {
    }
}
