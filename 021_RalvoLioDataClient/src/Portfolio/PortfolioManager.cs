using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.Types;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.Portfolio;

/// <summary>
/// Holds the accounts the server reported and which of them is current. Only the current account
/// is active (keeps its position and order subscriptions).
/// </summary>
public class PortfolioManager : IPortfolioAccountProvider, INotifyPropertyChanged
{
    public static PortfolioManager Instance { get; } = new PortfolioManager();

    private readonly object _lock = new object();
    private readonly Dictionary<string, PortfolioAccount> _accounts = new Dictionary<string, PortfolioAccount>(StringComparer.Ordinal);
    private readonly List<string> _order = new List<string>();
    private readonly BehaviorSubject<IPortfolioAccount?> _currentAccountSubject = new BehaviorSubject<IPortfolioAccount?>(null);
    private PortfolioAccount? _currentAccount;

    public event EventHandler? CurrentAccountChanged;
    public event EventHandler? AccountListChanging;
    public event EventHandler? AccountListChanged;
    public event PropertyChangedEventHandler? PropertyChanged;

    public IPortfolioAccount? CurrentAccount => _currentAccount;

    /// <summary>
    /// The last account made current; kept when the accounts are cleared, so the same account can
    /// be chosen again after a reconnect.
    /// </summary>
    public string LastUsedAccountName { get; private set; } = string.Empty;

    /// <summary>
    /// When set, account numbers are shown masked.
    /// </summary>
    public bool IsAccountNameHidden { get; set; }

    public bool MaintainOpenPositionDataQuality { get; set; }

    public IReadOnlyList<AccountListEntry> AllAccounts
    {
        get
        {
            lock (_lock)
                return _order.Select(a => new AccountListEntry(a, _accounts[a].LinkedAccount)).ToList();
        }
    }

    public int AllLinkedAccountsCount
    {
        get
        {
            lock (_lock)
                return _accounts.Values.Count(a => a.LinkedAccount);
        }
    }

    public IObservable<IPortfolioAccount?> ObserveCurrentAccount() => _currentAccountSubject.AsObservable();

    /// <summary>
    /// Makes the named account current; an unknown or empty name leaves the current account as it
    /// is. The previous account is deactivated before the new one is activated.
    /// </summary>
    public void ChangeCurrentAccount(string? account)
    {
        PortfolioAccount? next;
        lock (_lock)
        {
            if (string.IsNullOrEmpty(account) || !_accounts.TryGetValue(account, out next) || ReferenceEquals(next, _currentAccount))
                return;

            if (_currentAccount != null)
                _currentAccount.IsActive = false;

            next.IsActive = true;
            _currentAccount = next;
            LastUsedAccountName = account;
        }

        OnCurrentAccountChanged();
    }

    /// <summary>
    /// Adds the account when it is new; a Delete removes it, and when it was current no account is
    /// current afterwards.
    /// </summary>
    public void ProcessAccount(IAccount account, ItemSequence itemSequence = ItemSequence.New)
    {
        if (string.IsNullOrEmpty(account?.AccountNumber))
            return;

        if (itemSequence == ItemSequence.Delete)
        {
            RemoveAccount(account.AccountNumber);
            return;
        }

        lock (_lock)
        {
            if (_accounts.ContainsKey(account.AccountNumber))
                return;
        }

        AccountListChanging?.Invoke(this, EventArgs.Empty);
        lock (_lock)
        {
            if (!_accounts.ContainsKey(account.AccountNumber))
            {
                _accounts.Add(account.AccountNumber, new PortfolioAccount(this, account)
                {
                    // Whether the account must locate before it sells short, as the account
                    // service reports it; the locator reads it.
                    CheckShortList = (account as global::RalvoLio.Models.Accounts.Account)?.CheckShortList == true,
                    // Live or paper, as the account service reports it; the shell's status bar reads it.
                    AccountType = (account as global::RalvoLio.Models.Accounts.Account)?.AccountType ?? default
                });
                _order.Add(account.AccountNumber);
            }
        }

        AccountListChanged?.Invoke(this, EventArgs.Empty);
        OnPropertyChanged(nameof(AllAccounts));
    }

    public void ProcessBuyingPower(IAccount account, ItemSequence itemSequence = ItemSequence.New)
    {
        ProcessAccount(account, itemSequence);
        if (itemSequence != ItemSequence.Delete && account is IAccountInfo info)
            ProcessBuyingPowerUpdate(info, itemSequence);
    }

    /// <summary>
    /// Updates the balances of the account the update names; an update for an unknown account is
    /// dropped.
    /// </summary>
    public void ProcessBuyingPowerUpdate(IAccountInfo account, ItemSequence itemSequence = ItemSequence.New)
    {
        PortfolioAccount? target;
        lock (_lock)
            _accounts.TryGetValue(account?.Account ?? string.Empty, out target);

        target?.UpdateFromAccountInfo(account);
        if (target != null && account is global::RalvoLio.Models.Accounts.Account details)
            target.CheckShortList = details.CheckShortList;
    }

    /// <summary>
    /// Drops every account; no account is current afterwards.
    /// </summary>
    public void ClearAccounts()
    {
        List<PortfolioAccount> removed;
        AccountListChanging?.Invoke(this, EventArgs.Empty);
        lock (_lock)
        {
            removed = _accounts.Values.ToList();
            _accounts.Clear();
            _order.Clear();
        }

        bool hadCurrent = _currentAccount != null;
        _currentAccount = null;
        foreach (var account in removed)
            account.Dispose();

        AccountListChanged?.Invoke(this, EventArgs.Empty);
        OnPropertyChanged(nameof(AllAccounts));
        if (hadCurrent)
            OnCurrentAccountChanged();
    }

    private void RemoveAccount(string accountNumber)
    {
        PortfolioAccount? removed;
        bool wasCurrent;
        lock (_lock)
        {
            if (!_accounts.ContainsKey(accountNumber))
                return;
        }

        AccountListChanging?.Invoke(this, EventArgs.Empty);
        lock (_lock)
        {
            if (!_accounts.Remove(accountNumber, out removed))
                return;
            _order.Remove(accountNumber);
            wasCurrent = ReferenceEquals(removed, _currentAccount);
            if (wasCurrent)
                _currentAccount = null;
        }

        removed.Dispose();
        AccountListChanged?.Invoke(this, EventArgs.Empty);
        OnPropertyChanged(nameof(AllAccounts));
        if (wasCurrent)
            OnCurrentAccountChanged();
    }

    private void OnCurrentAccountChanged()
    {
        OnPropertyChanged(nameof(CurrentAccount));
        CurrentAccountChanged?.Invoke(this, EventArgs.Empty);
        _currentAccountSubject.OnNext(_currentAccount);
    }

    private void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}

/// <summary>
/// What the windows ask of the current account through the provider.
/// </summary>
public static class PortfolioAccountProviderExtensions
{
    public static List<IPortfolioOrder> OpenOrders(this IPortfolioAccountProvider provider)
        => provider.CurrentAccount?.AllOrders.Items.Where(o => o.IsOpenOrder()).ToList() ?? new List<IPortfolioOrder>();

    public static decimal BuyingPower(this IPortfolioAccountProvider provider)
        => provider.CurrentAccount?.BuyingPower ?? 0m;

    public static IReadOnlyList<string> OpenPositionInstruments(this IPortfolioAccountProvider provider)
        => provider.CurrentAccount?.OpenPositionsSymbols ?? new List<string>();

    public static bool IsForCurrentAccount(this IPortfolioAccountProvider provider, ExecutionReportDto? report)
        => report?.Account != null && string.Equals(provider.CurrentAccount?.Account, report.Account, StringComparison.Ordinal);
}
