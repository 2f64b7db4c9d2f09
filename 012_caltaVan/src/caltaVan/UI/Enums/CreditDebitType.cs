namespace caltaVan.UI.Enums;

using Trader.Common;

/// <summary>
/// Indicate whether a position is a debit or credit
/// </summary>
public enum CreditDebitType
{
    /// <summary>
    /// None is the default when the position's side cannot be worked out.
    /// </summary>
    None, // Neither; can't infer

    Debit,
    Credit,
}
