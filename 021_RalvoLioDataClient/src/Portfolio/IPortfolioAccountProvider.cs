using RalvoLio.DataClient.Portfolio.Interfaces;

namespace RalvoLio.DataClient.Portfolio;

/// <summary>
/// Gives the account the user is working in and tells when it changes.
/// </summary>
public interface IPortfolioAccountProvider
{
    IPortfolioAccount? CurrentAccount { get; }

    event EventHandler? CurrentAccountChanged;

    /// <summary>
    /// Emits the current account at once, then every account made current after it.
    /// </summary>
    IObservable<IPortfolioAccount?> ObserveCurrentAccount();
}
