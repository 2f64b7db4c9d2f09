/*
 * Keeps a bindable account list and selection in step with the portfolio manager, and turns a
 * user's pick into an account-change request. Three portfolio signals are marshalled onto the UI
 * scheduler. A change of current account or of the account list rebuilds the list and reselects
 * the current account, while an imminent list change empties it. Each rebuild or clear runs with a
 * suppression flag set, so selections the view model assigns itself never send a request; only
 * selections from outside reach SendChangeAccountRequest. Disposing ends all three subscriptions
 * and detaches their event handlers.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.ObjectModel;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.Subscriptions;

namespace caltaVan.UI.AccountSelector
{
    public sealed class AccountSelectorViewModel : ObservableObject, IDisposable
    {
        private readonly CompositeDisposable _lifetime = new();
        private readonly PortfolioManager _portfolio;
        private readonly SubscriptionManager _subscriptions;
        private AccountListEntry? _selectedAccount;
        /// <summary>
        /// True only inside RefreshAccounts and ClearAccounts; their finally blocks reset it even
        /// if reading the portfolio throws.
        /// </summary>
        private bool _suppressAccountChange;

        public ObservableCollection<AccountListEntry> Accounts { get; } = new();

        public AccountSelectorViewModel(PortfolioManager portfolio, SubscriptionManager subscriptions, DispatcherScheduler uiScheduler)
        {
            _portfolio = portfolio ?? throw new ArgumentNullException(nameof(portfolio));
            _subscriptions = subscriptions;
            ArgumentNullException.ThrowIfNull(uiScheduler);

            _lifetime.Add(portfolio.ObserveCurrentAccount()
                .ObserveOn(uiScheduler)
                .Subscribe(_ => RefreshAccounts()));

            _lifetime.Add(Observable.FromEventPattern<EventHandler, EventArgs>(
                    h => portfolio.AccountListChanged += h,
                    h => portfolio.AccountListChanged -= h)
                .ObserveOn(uiScheduler)
                .Subscribe(_ => RefreshAccounts()));

            // Empties the list before the portfolio changes it, so stale entries aren't offered; a
            // later list-changed or current-account signal refills it.
            _lifetime.Add(Observable.FromEventPattern<EventHandler, EventArgs>(
                    h => portfolio.AccountListChanging += h,
                    h => portfolio.AccountListChanging -= h)
                .ObserveOn(uiScheduler)
                .Subscribe(_ => ClearAccounts()));

            // Fills the list once at construction, on the constructor's thread, before any signal
            // arrives.
            RefreshAccounts();
        }

        public AccountListEntry? SelectedAccount
        {
            get => _selectedAccount;
            set
            {
                if (!SetProperty(ref _selectedAccount, value))
                    return;

                OnPropertyChanged(nameof(HasSelectedAccount));
                // Selections made while the list is being rebuilt only mirror the portfolio and
                // must not ask for the account back.
                if (_suppressAccountChange)
                    return;

                // Only an entry with an account number switches the current account (asked of the
                // server, which loads its record, positions and orders; the task is dropped); null
                // or an entry without a number changes only the selection.
                if (value is { } selected && !string.IsNullOrEmpty(selected.accountNumber))
                    _ = _subscriptions.SendChangeAccountRequest(selected.accountNumber);
            }
        }

        public bool HasSelectedAccount => IsRealAccount(_selectedAccount);

        public void Dispose() => _lifetime.Dispose();

        private void ClearAccounts()
        {
            _suppressAccountChange = true;
            try
            {
                Accounts.Clear();
                SelectedAccount = null;
            }
            finally
            {
                _suppressAccountChange = false;
            }
        }

        private void RefreshAccounts()
        {
            _suppressAccountChange = true;
            try
            {
                Accounts.Clear();
                foreach (AccountListEntry entry in _portfolio.AllAccounts)
                    Accounts.Add(entry);

                // Reselects by account number rather than by reference, because the entries were
                // just re-added. A current account "A1" selects the entry whose accountNumber is
                // "A1"; no match, or no current account, gives null.
                SelectedAccount = FindAccount(_portfolio.CurrentAccount?.Account);
            }
            finally
            {
                _suppressAccountChange = false;
            }
        }

        private AccountListEntry? FindAccount(string accountNumber)
        {
            if (string.IsNullOrEmpty(accountNumber))
                return null;

            foreach (AccountListEntry entry in Accounts)
            {
                // Ordinal comparison makes the match case-sensitive; if numbers repeat, the first
                // entry wins.
                if (string.Equals(entry.accountNumber, accountNumber, StringComparison.Ordinal))
                    return entry;
            }

            return null;
        }

        /// <summary>
        /// Null and empty numbers both count as no account, the same rule the setter applies before
        /// sending a request.
        /// </summary>
        private static bool IsRealAccount(AccountListEntry? entry) =>
            entry is { accountNumber: not null and not "" };
    }
}
