/*
 * String constants for order sides and Cash and Margin, plus a long multiplier of 100,000; 1.23456
 * times it gives 123456.
 */
namespace caltaVan;

public static class GlobalConstants
{
    public const string Buy = "Buy";
    public const string Sell = "Sell";
    public const string Short = "Short";
    public const string Long = "Long";
    public const string Cover = "Cover";
    public const string SellShort = "SellShort";
    public const string Side = "Side";
    public const string Cash = "Cash";
    public const string Margin = "Margin";
    public const long DoubleToLongMultiplier = 100_000;
}
