/*
 * Backs the conditional-orders window: it keeps two to four order legs, follows the selected
 * symbol's level 1 market data and submits all legs together as one conditional group. Symbol
 * changes go into a subject that feeds the symbol header and a sampled level 1 stream; each update
 * refreshes the cached level 1 snapshot that sending and cancelling need. A leg names itself as
 * the target for a price click through SetActivePriceTarget, and prices clicked in the header are
 * then routed to that leg's field. Dispose releases the legs, every subscription and the subject.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Core;
using caltaVan.Core.Component;
using caltaVan.DataManager;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.MarginRequirements;
using caltaVan.UI.ShortSaleRestriction;
using caltaVan.UI.SymbolHeaderDisplay;
using caltaVan.UI.ConditionalOrders.Views;
using caltaVan.ViewModels;
using BaseUtils;
using BaseUtils.Markets;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using CollectionExtensions = BaseUtils.Extensions.CollectionExtensions;
using System.Threading.Tasks;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.DataClient.Validators;
using RalvoLio.Models.DataClient.Interfaces;
using System.Windows;
namespace caltaVan.UI.ConditionalOrders.ViewModels
{
    /// <summary>
    /// View model for the Conditional Orders UI shell.
    /// </summary>
    [ComponentDeclaration("Conditional Orders", typeof(ConditionalOrdersView),
        FormType = FormTypeEnum.ConditionalOrdersWpf,
        TypeWindows = TypeWindows.ConditionalOrdersWpf,
        ToolbarKey = "Conditional Orders",
        Title = "Conditional Order",
        DefaultWidth = 568, DefaultHeight = 490,
        RibbonGroup = WpfShellRibbonGroup.Symbol)]
    public partial class ConditionalOrdersViewModel : SymbolViewModel, IDisposable, IZoomViewerViewModelProvider
    {
        private const int MinNumberOfPermittedOrders = 2;
        private const int MaxNumberOfPermittedOrders = 4;

        /// <summary>
        /// Read once when the type loads; the 333 ms default passes on about three level 1 updates
        /// a second.
        /// </summary>
        private static readonly TimeSpan Level1SampleRate =
            TimeSpan.FromMilliseconds(ConfigUtils.GetConfigInteger("Component.ConditionalOrders.L1SampleRate", 333));

        /// <summary>
        /// Carries the resolved symbol to the header view model and to the level 1 pipeline.
        /// </summary>
        private readonly Subject<string> _symbolSubject = new Subject<string>();
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly IMarketDataProvider _marketDataProvider;
        private readonly IOrderPlacementService _orderPlacementService;
        private readonly ConditionalOrdersValidator _conditionalOrdersValidator;
        private readonly DataManager.DataManager _dataManager;
        private readonly IServiceProvider _serviceProvider;
        /// <summary>
        /// Set by SetActivePriceTarget and read by OnMarketPriceSelected; a null leg or a None
        /// field means clicks are ignored.
        /// </summary>
        private ConditionalOrderLegViewModel _activeLeg;
        private ConditionalOrderPriceField _activePriceField;
        /// <summary>
        /// Set both by OnSymbolChanged and by each sampled update; SendOrdersAsync and
        /// CancelLastOrder do nothing useful without it.
        /// </summary>
        private ILevel1DataEx _level1Data;

        public ZoomViewerViewModel ZoomViewerViewModel { get; } = new ZoomViewerViewModel();
        [ObservableProperty]
        private long _lastTradeSize;

        public ConditionalOrdersViewModel(IServiceProvider serviceProvider,
            IMarketDataProvider marketDataProvider,
            IOrderPlacementService orderPlacementService,
            ConditionalOrdersValidator conditionalOrdersValidator,
            DataManager.DataManager dataManager,
            IUIThreadScheduler scheduler)
        {
            _serviceProvider = serviceProvider;
            _marketDataProvider = marketDataProvider;
            _orderPlacementService = orderPlacementService;
            _conditionalOrdersValidator = conditionalOrdersValidator;
            _dataManager = dataManager;
            SymbolHeaderVM = new SymbolHeaderDisplayViewModel(marketDataProvider, scheduler, _symbolSubject);
            Orders = new ObservableCollection<ConditionalOrderLegViewModel>();
            // Every window starts with the minimum of two legs.
            AddInitialOrders();
            IObservable<string> symbolObservable =
                this.Observe(x => x.Symbol, startWithCurrentValue: true);
            ShortSaleRestriction = new ShortSaleRestrictionViewModel(scheduler, symbolObservable);
            MarginRequirement = new MarginRequirementViewModel(symbolObservable);
            // Everything added here is released together in Dispose, including the two child view
            // models.
            CollectionExtensions.AddRange(_disposables, new IDisposable[]
            {
                SymbolHeaderVM.LastSelectedPrice.Subscribe(OnMarketPriceSelected),
                _symbolSubject
                    .Select(symbol => _marketDataProvider.GetLevel1Observable(symbol).Sample(Level1SampleRate))
                    .Switch()
                    .ObserveOn(scheduler)
                    .Subscribe(OnLevel1Changed),
                ZoomViewerViewModel.HideZoomOnDefaultScale(),
                ShortSaleRestriction,
                MarginRequirement
            });
        }

        public SymbolHeaderDisplayViewModel SymbolHeaderVM { get; }
        public ObservableCollection<ConditionalOrderLegViewModel> Orders { get; }
        public ShortSaleRestrictionViewModel ShortSaleRestriction { get; }
        public MarginRequirementViewModel MarginRequirement { get; }
        /// <summary>
        /// Legs stay between 2 and 4: with 3 legs both adding and removing are allowed, with 4 only
        /// removing, with 2 only adding.
        /// </summary>
        public bool CanAddOrder => Orders.Count < MaxNumberOfPermittedOrders;
        public bool CanRemoveOrder => Orders.Count > MinNumberOfPermittedOrders;

        public override void OnSymbolChanged(string symbol)
        {
            base.OnSymbolChanged(symbol);
            try
            {
                // A blank symbol clears the cached data and trade size and pushes an empty symbol,
                // so subscribers see the symbol cleared.
                if (string.IsNullOrWhiteSpace(symbol))
                {
                    _level1Data = null;
                    LastTradeSize = 0;
                    _symbolSubject.OnNext(string.Empty);
                    return;
                }
                _level1Data = _marketDataProvider.GetLevel1Data(symbol);
                _symbolSubject.OnNext(_level1Data.Symbol);
                // Takes the symbol as the data provider returns it, not the raw input.
                Symbol = _level1Data.Symbol;
            }
            catch (Exception ex)
            {
                // Lookup failures are logged and not rethrown, so the window stays open.
                Logging.LogException(ex);
            }
        }

        public void SetActivePriceTarget(ConditionalOrderLegViewModel leg, ConditionalOrderPriceField field)
        {
            _activeLeg = leg;
            _activePriceField = field;
        }

        [RelayCommand]
        private async Task SendOrdersAsync()
        {
            if (string.IsNullOrWhiteSpace(Symbol) || _level1Data == null)
            {
                MessageBox.Show("Please select a symbol and retry.");
                return;
            }
            List<OrderPlacementRequest> orders = new List<OrderPlacementRequest>();
            bool allRoutesValid = true;
            bool allActionsValid = true;
            // Every leg is checked and built before any message is shown; the loop index goes into
            // each request.
            for (int i = 0; i < Orders.Count; i++)
            {
                ConditionalOrderLegViewModel leg = Orders[i];
                if (!leg.HasValidRoute)
                {
                    allRoutesValid = false;
                }
                if (!leg.GetActionValidation().IsValid)
                {
                    allActionsValid = false;
                }
                orders.Add(leg.BuildRequest(_level1Data, i));
            }
            // Route errors are reported before action errors, and the validator only runs once
            // both pass.
            if (!allRoutesValid)
            {
                MessageBox.Show("Please select a valid route for each order and retry.");
                return;
            }
            if (!allActionsValid)
            {
                MessageBox.Show("Please select a valid action for each order and retry.");
                return;
            }
            // The portfolio is brought up before type validation, so it is shown even if
            // validation then fails.
            DataManager.DataManager.MainForm.ShowPortfolioForOrder();
            if (!_conditionalOrdersValidator.Validate(orders).IsValid)
            {
                MessageBox.Show("Please select a valid Order Type for each order and retry.");
                return;
            }
            // Submission happens only after all three checks pass, with every leg sent in one
            // call.
            await _orderPlacementService.SubmitConditionalOrders(orders);
        }

        [RelayCommand]
        private void CancelLastOrder()
        {
            try
            {
                // Needs a loaded level 1 symbol, and always cancels as a stock; failures are only
                // logged.
                if (!string.IsNullOrEmpty(_level1Data?.Symbol))
                {
                    _dataManager.CancelLastOrderForSymbol(_level1Data.Symbol, SecurityType.Stock);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        [RelayCommand]
        private void AddOrder()
        {
            if (!CanAddOrder)
            {
                return;
            }
            // The new leg's display index is one past the current count, e.g. 3 when two legs
            // exist.
            ConditionalOrderLegViewModel leg = CreateLeg(Orders.Count + 1);
            Orders.Add(leg);
            // Both flags are computed from the count, so their change must be raised by hand after
            // every add or remove.
            OnPropertyChanged(nameof(CanAddOrder));
            OnPropertyChanged(nameof(CanRemoveOrder));
        }

        [RelayCommand]
        private void RemoveOrder()
        {
            if (!CanRemoveOrder)
            {
                return;
            }
            // Only the last leg is removed, and it is disposed because the window no longer holds
            // it.
            ConditionalOrderLegViewModel leg = Orders[^1];
            Orders.Remove(leg);
            leg.Dispose();
            OnPropertyChanged(nameof(CanAddOrder));
            OnPropertyChanged(nameof(CanRemoveOrder));
        }

        public void ClearValues()
        {
            LastTradeSize = 0;
            foreach (ConditionalOrderLegViewModel leg in Orders)
            {
                leg.ClearValues();
            }
        }

        public void Dispose()
        {
            foreach (ConditionalOrderLegViewModel leg in Orders)
            {
                leg.Dispose();
            }
            // Subscriptions go before the subject is disposed, so no subscriber is left on a
            // disposed subject.
            _disposables.Dispose();
            SymbolHeaderVM.Dispose();
            _symbolSubject.Dispose();
        }

        private void AddInitialOrders()
        {
            Orders.Add(CreateLeg(1));
            Orders.Add(CreateLeg(2));
        }

        private ConditionalOrderLegViewModel CreateLeg(int displayIndex)
        {
            // Transient registration gives each call a new leg, which Attach then ties to this
            // window and its display number.
            ConditionalOrderLegViewModel leg = _serviceProvider.GetRequiredService<ConditionalOrderLegViewModel>();
            leg.Attach(this, displayIndex);
            return leg;
        }

        private void OnMarketPriceSelected(decimal price)
        {
            if (_activeLeg == null || _activePriceField == ConditionalOrderPriceField.None)
            {
                return;
            }
            // The clicked header price goes into whichever leg and field were last set as the
            // target.
            _activeLeg.ApplyMarketPrice(price, _activePriceField);
        }

        private void OnLevel1Changed(ILevel1DataEx l1)
        {
            if (l1 == null)
            {
                // A null update resets the trade size but keeps the last cached snapshot.
                LastTradeSize = 0L;
                return;
            }
            _level1Data = l1;
            LastTradeSize = l1.LastSize;
        }
    }
}
