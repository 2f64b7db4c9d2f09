namespace caltaVan.Ticket;

/// <summary>
/// Order actions
/// </summary>
public enum OrderActions
{
    /// <summary>
    /// Buy and Sell work a long position, Short and Cover a short one.
    /// </summary>
    Buy,
    Sell,
    Short,
    Cover,
}
