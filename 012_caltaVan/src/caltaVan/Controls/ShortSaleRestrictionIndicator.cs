/*
 * Shows whether a short-sale restriction is in effect for the bound symbol by following its
 * level-1 market data stream. Subscribe runs on Loaded and on every Symbol change; it first drops
 * any earlier stream and resets the flag to false. It then starts a new stream only when the
 * control is loaded and the symbol is not blank. Values reach IsShortSaleRestricted on the UI
 * thread, and Unloaded stops the stream.
 */
using System;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Subscriptions;

namespace caltaVan.Controls
{
    public class ShortSaleRestrictionIndicator : Control
    {
        #region Dependency Properties

        public static readonly DependencyProperty SymbolProperty = DependencyProperty.Register(nameof(Symbol),
            typeof(string), typeof(ShortSaleRestrictionIndicator),
            new PropertyMetadata(
                defaultValue: null,
                propertyChangedCallback: SymbolPropertyChanged));

        public static readonly DependencyProperty IsShortSaleRestrictedProperty =
            DependencyProperty.Register(nameof(IsShortSaleRestricted), typeof(bool), typeof(ShortSaleRestrictionIndicator),
                new PropertyMetadata(defaultValue: false));

        #endregion

        private readonly IMarketDataProvider _marketDataProvider;
        private IDisposable _subscription;
        private readonly System.Reactive.Concurrency.IScheduler _uiThreadScheduler;

        /// <summary>
        /// Points the default style key at this type, so a theme style keyed to it supplies the
        /// template.
        /// </summary>
        static ShortSaleRestrictionIndicator()
        {
            var controlType = typeof(ShortSaleRestrictionIndicator);
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(controlType, new FrameworkPropertyMetadata(controlType));
        }

        private static void SymbolPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ShortSaleRestrictionIndicator)d).OnSymbolChanged();
        }

        public string Symbol
        {
            get => (string)GetValue(SymbolProperty);
            set => SetValue(SymbolProperty, value);
        }

        public bool IsShortSaleRestricted
        {
            get => (bool)GetValue(IsShortSaleRestrictedProperty);
            set => SetValue(IsShortSaleRestrictedProperty, value);
        }

        public ShortSaleRestrictionIndicator()
        {
            _marketDataProvider = this.Service<IMarketDataProvider>();
            var schedulerProvider = this.Service<ISchedulerProvider>();
            var synchronizationContext = this.Service<DispatcherSynchronizationContext>();
            // ObserveOn below uses this dispatcher-based scheduler, so the dependency property is
            // always set on the UI thread.
            _uiThreadScheduler = schedulerProvider.CreateScheduler(synchronizationContext);

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Subscribe();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            Unsubscribe();
        }

        private void OnSymbolChanged()
        {
            Subscribe();
        }

        private void Unsubscribe()
        {
            _subscription?.Dispose();
            // Resetting here means the indicator shows no restriction while unloaded, while the
            // symbol is blank, and until the new symbol's first value arrives.
            IsShortSaleRestricted = false;
        }

        private void Subscribe()
        {
            Unsubscribe();

            // Symbol can be set before the control is loaded; returning here leaves the
            // subscription to OnLoaded.
            if (!IsLoaded)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(Symbol))
            {
                return;
            }

            _subscription = _marketDataProvider.GetLevel1Observable(Symbol)
                .Where(x => x != null)
                .Select(x => x.SSRInEffect)
                .DistinctUntilChanged()
                .ObserveOn(_uiThreadScheduler)
                .Subscribe(x =>
                {
                    IsShortSaleRestricted = x;
                });
        }
    }
}
