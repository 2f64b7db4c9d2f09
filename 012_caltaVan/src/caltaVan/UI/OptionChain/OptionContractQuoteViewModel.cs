/*
 * Tracks the live quote, Greeks and open position quantity for one option contract identified by
 * its OSI symbol. It reports changes by invoking caller-supplied callbacks rather than raising
 * per-property notifications. Position tracking starts in the constructor: each current-account
 * emission resubscribes to that account's positions for this symbol. Quotes run only between
 * StartQuotes and StopQuotes. Each tick is compared with the stored values within a 1e-7
 * tolerance, and only a real change reaches the content callback, which is skipped while the UI is
 * suspended.
 */
using System;
using caltaVan.UI.OptionsMontage;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;
using DynamicData.Kernel;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;
using System.Reactive.Disposables;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Reactive.Linq;
using BaseUtils.Markets;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.DataClient.Options;
using RalvoLio.Models.Options;

namespace caltaVan.UI.OptionChain
{
    /// <summary>
    /// One option contract (CALL or PUT at a single strike / expiry): OSI identity, trimmed Level1 quote,
    /// and open position qty.
    ///
    /// <see cref="IsActive"/> only gates Level1 quotes. Position subscriptions stay on until disposal.
    /// </summary>
    public sealed class OptionContractQuoteViewModel : ObservableObject, IDisposable
    {
        private readonly IMarketDataProvider _marketDataProvider;
        private readonly IPortfolioAccountProvider _portfolioAccountProvider;
        /// <summary>
        /// Null arguments become no-op defaults in the constructor, so these can always be invoked
        /// without checks.
        /// </summary>
        private readonly Func<bool> _isUiSuspended;
        private readonly Action _onContentChanged;
        private readonly Action _onPositionChanged;

        private double _bid;
        private double _ask;
        private double _last;
        private double _high;
        private double _low;
        private double _change;
        private long _volume;
        private double _delta;
        private double _gamma;
        private double _vega;
        private double _theta;
        private double _rho;
        private double _iv;
        private int _positionQty;

        /// <summary>
        /// Assigning a new Disposable to a SerialDisposable disposes the previous one, which is how
        /// each resubscription or stop tears down the old stream.
        /// </summary>
        private readonly SerialDisposable _quoteSubscription = new();
        private readonly SerialDisposable _positionSubscription = new();
        private readonly SerialDisposable _accountSubscription = new();

        public OptionContractQuoteViewModel(
            OSISymbol osi,
            IMarketDataProvider marketDataProvider,
            IPortfolioAccountProvider portfolioAccountProvider,
            Func<bool>? isUiSuspended,
            Action? onContentChanged,
            Action? onPositionChanged)
        {
            ArgumentNullException.ThrowIfNull(osi);
            _marketDataProvider = marketDataProvider ?? throw new ArgumentNullException(nameof(marketDataProvider));
            _portfolioAccountProvider = portfolioAccountProvider ?? throw new ArgumentNullException(nameof(portfolioAccountProvider));
            _isUiSuspended = isUiSuspended ?? (() => false);
            _onContentChanged = onContentChanged ?? (() => { });
            _onPositionChanged = onPositionChanged ?? (() => { });

            Symbol = osi.ToString();
            PutCall = osi.PutCall;
            Expiry = osi.Expiry;
            Strike = osi.Strike;
            // Only position tracking starts here; quotes stay off until StartQuotes.
            StartPositions();
        }

        public string Symbol { get; }
        public FixPutCall PutCall { get; }
        public DateTime Expiry { get; }
        public decimal Strike { get; }
        public double Bid => _bid;
        public double Ask => _ask;
        public double Last => _last;
        public double High => _high;
        public double Low => _low;
        public double Change => _change;
        public long Volume => _volume;
        public double Delta => _delta;
        public double Gamma => _gamma;
        public double Vega => _vega;
        public double Theta => _theta;
        public double Rho => _rho;
        public double Iv => _iv;
        public int PositionQty => _positionQty;

        /// <summary>
        /// A new instance holds null, and StopQuotes stores Disposable.Empty; both count as
        /// inactive, so only a live Level1 subscription counts as active.
        /// </summary>
        public bool IsActive => _quoteSubscription.Disposable != null
            && !ReferenceEquals(_quoteSubscription.Disposable, Disposable.Empty);

        public void StartQuotes()
        {
            // The guard prevents a second call from replacing a live subscription with a
            // duplicate.
            if (IsActive)
            {
                return;
            }

            _quoteSubscription.Disposable = _marketDataProvider
                .GetLevel1Observable(Symbol)
                .Subscribe(Apply);
        }

        public void StopQuotes()
        {
            if (!IsActive)
            {
                return;
            }

            _quoteSubscription.Disposable = Disposable.Empty;
        }

        private void StartPositions()
        {
            // The emitted account value is ignored; SubscribePositions reads CurrentAccount itself
            // on each emission.
            _accountSubscription.Disposable = _portfolioAccountProvider
                .ObserveCurrentAccount()
                .Subscribe(_ => SubscribePositions());
        }

        private void StopPositions()
        {
            _accountSubscription.Disposable = Disposable.Empty;
            _positionSubscription.Disposable = Disposable.Empty;
            // Resetting after the streams are disposed fires the position callback once if the
            // quantity was nonzero.
            SetPositionQty(0);
        }

        private void SubscribePositions()
        {
            // Resetting first avoids showing a stale quantity after an account switch. A held
            // quantity of 5 goes to 0 and back to 5, firing the callback twice.
            SetPositionQty(0);

            var account = _portfolioAccountProvider.CurrentAccount;
            if (account == null)
            {
                _positionSubscription.Disposable = Disposable.Empty;
                return;
            }

            _positionSubscription.Disposable = account
                .OpenFlatAggregatedPositionsFor(Symbol)
                .Subscribe(OnPosition);
        }

        private void OnPosition(Optional<IPortfolioPosition> position)
        {
            // A missing position means flat and is reported as 0.
            SetPositionQty(position.HasValue ? (int)position.Value.Shares : 0);
        }

        private void SetPositionQty(int qty)
        {
            // The callback fires only on an actual change.
            if (_positionQty == qty)
            {
                return;
            }

            _positionQty = qty;
            _onPositionChanged();
        }

        /// <summary>
        /// Copies pricing fields and Greeks from the latest <see cref="ILevel1DataEx"/> tick.
        /// </summary>
        private void Apply(ILevel1DataEx level1)
        {
            if (level1 == null)
            {
                return;
            }

            level1.GetOptionsValuesWithoutSettingAccessed(
                out var bid,
                out var ask,
                out var last,
                out var volume,
                out var change,
                out _);

            // Uses |= rather than ||, so all three ApplyPrice calls run and every price is stored
            // even after the first change is found.
            bool content = ApplyPrice(ref _bid, bid);
            content |= ApplyPrice(ref _ask, ask);
            content |= ApplyPrice(ref _last, last);

            var high = ((IPriceData)level1).High;
            var low = ((IPriceData)level1).Low;

            // Volume is compared exactly and the rest within tolerance. If nothing differs,
            // nothing is stored or published; otherwise every field is overwritten together, e.g.
            // a bid move from 1.25 to 1.30 also refreshes the Greeks.
            if (!content
                && _volume == volume
                && NearlyEqual(_high, high)
                && NearlyEqual(_low, low)
                && NearlyEqual(_change, change)
                && NearlyEqual(_delta, level1.Delta)
                && NearlyEqual(_gamma, level1.Gamma)
                && NearlyEqual(_vega, level1.Vega)
                && NearlyEqual(_theta, level1.Theta)
                && NearlyEqual(_rho, level1.Rho)
                && NearlyEqual(_iv, level1.ImpliedVolatility))
            {
                return;
            }

            _volume = volume;
            _high = high;
            _low = low;
            _change = change;
            _delta = level1.Delta;
            _gamma = level1.Gamma;
            _vega = level1.Vega;
            _theta = level1.Theta;
            _rho = level1.Rho;
            _iv = level1.ImpliedVolatility;
            // While the UI is suspended, the fields still update but the callback is skipped and
            // not queued for later.
            PublishContent();
        }

        private static bool ApplyPrice(ref double field, double value)
        {
            if (NearlyEqual(field, value))
            {
                return false;
            }

            field = value;
            return true;
        }

        private void PublishContent()
        {
            if (_isUiSuspended())
            {
                return;
            }

            _onContentChanged();
        }

        /// <summary>
        /// Absolute tolerance: 1.00000005 and 1.0 count as equal, but 1.0000002 and 1.0 do not.
        /// </summary>
        private static bool NearlyEqual(double a, double b) => Math.Abs(a - b) < 1e-7;

        public void Dispose()
        {
            // The stop methods run first, so the position reset can still fire its callback; the
            // three SerialDisposables are then disposed.
            StopQuotes();
            StopPositions();
            _quoteSubscription.Dispose();
            _positionSubscription.Dispose();
            _accountSubscription.Dispose();
        }
    }
}
