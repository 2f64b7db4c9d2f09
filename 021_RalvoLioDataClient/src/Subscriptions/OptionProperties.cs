/*
 * Holds the parts of an option (root, side, expiry date, strike) and builds one line of display
 * text from them, taken either from a parsed OSI symbol or from given parts.
 */
using BaseUtils.Options;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.DataClient.Subscriptions;

public class OptionProperties
{
    /// <summary>
    /// Read only when an instance builds Display, so changing it later leaves existing instances as
    /// they are.
    /// </summary>
    public static string DebugOptionDisplay { get; set; } = string.Empty;
    public string Display { get; }
    public string Root { get; }
    public string Underlying { get; }
    public DateTime Expiry { get; }
    public FixPutCall CallPut { get; }
    public decimal Strike { get; }
    public bool IsValid { get; }

    public OptionProperties(string osiSymbol)
    {
        // When parsing fails, every property keeps its default: IsValid stays false, and Display
        // and Root stay null.
        if (!OptionsUtils.ParseOsiOptionSymbol(osiSymbol, out var root, out var callPut, out var expiry, out var strike))
            return;

        Root = root;
        Underlying = string.Empty;
        Expiry = expiry.Date;
        CallPut = callPut;
        Strike = strike;
        Display = GetDisplay();
        IsValid = true;
    }

    public OptionProperties(string root, string underlying, DateTime expiry, FixPutCall putCall, decimal strike)
    {
        Root = root;
        Underlying = underlying;
        Expiry = expiry.Date;
        CallPut = putCall;
        Strike = strike;
        Display = GetDisplay();
        IsValid = true;
    }

    private string GetDisplay() =>
        $"{DebugOptionDisplay}{Root} {CallPut.GetPutCallToChar()} {Expiry:yyyy-MM-dd} {Strike:F2}";
}
