/*
 * Holds the cancel/replace editor state for one order. The constructor asks
 * OrderReplacementService for the pair context, display texts and spin increment. It picks the
 * visible edit fields from the order type, seeds limit and stop from the order or, for a range
 * pair, from the other leg, and seeds quantity from the leaves quantity. It then records any
 * reason the order cannot be replaced. ConfirmCommand is enabled only while GetConfirmError
 * returns null, and every edit to Quantity, LimitPrice or StopPrice re-queries it. Confirm and
 * Cancel only set Confirmed.
 */
using BaseUtils;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using caltaVan.UI.PortfolioWatch.Services;
using System;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.FixAPI.Enums;

namespace caltaVan.UI.PortfolioWatch.ViewModels
{
    /// <summary>Cancel/replace editor for a single order.</summary>
    public sealed class ReplaceOrderViewModel : ObservableObject
    {
        private readonly OrderReplacementService _replaceOrderService;
        private decimal _qty;
        private decimal _limit;
        private decimal _stop;

        public ReplaceOrderViewModel(IPortfolioOrder order, OrderReplacementService service)
        {
            // Both arguments are required; a null order or service throws before any lookup.
            Order = order ?? throw new ArgumentNullException(nameof(order));
            _replaceOrderService = service ?? throw new ArgumentNullException(nameof(service));

            // Context is computed first because the description and the range-pair lookups below
            // use it.
            Context = _replaceOrderService.Analyze(order);
            string secTypeDesc = _replaceOrderService.GetSecTypeDesc(order.SecurityType);
            SecTypeDesc = secTypeDesc;
            SpinIncrement = _replaceOrderService.GetSpinIncrement(order.SecurityType);
            SymbolForDisplay = _replaceOrderService.GetSymbolForDisplay(order);
            var desc = _replaceOrderService.GenerateDescription(order, Context, false, secTypeDesc, SymbolForDisplay);
            Description = desc;

            // showShares starts true and no branch clears it, so the shares field is shown for
            // every order type.
            var showLimit = false;
            var showStop = false;
            var showShares = true;
            switch (order.OrderType)
            {
                case FixOrderType.Limit:
                    showLimit = true;
                    showShares = true;
                    break;
                case FixOrderType.Stop:
                    showStop = true;
                    showShares = true;
                    break;
                case FixOrderType.StopLimit:
                    showLimit = true;
                    showStop = true;
                    showShares = true;
                    break;
                // Market shows both price fields, but the seeding switch below has no Market case,
                // so both start at zero.
                case FixOrderType.Market:
                    showLimit = true;
                    showStop = true;
                    showShares = true;
                    break;
                case FixOrderType.MarketOnClose:
                    showShares = true;
                    break;
                case FixOrderType.fot_OnBasis:
                case FixOrderType.OnClose:
                    showShares = true;
                    break;
                case FixOrderType.LimitOnClose:
                case FixOrderType.LimitOnOpen:
                    showLimit = true;
                    showShares = true;
                    break;
                case FixOrderType.Pegged:
                case FixOrderType.fot_MarketWithProtection:
                    showShares = true;
                    break;
                // The percent trailing stop shows the limit field, the volatility trailing stop
                // the stop field.
                case FixOrderType.fot_PercentTrailingStop:
                    showLimit = true;
                    showShares = true;
                    break;
                case FixOrderType.fot_VolatilityTrailingStop:
                    showStop = true;
                    showShares = true;
                    break;
                default:
                    showShares = true;
                    break;
            }

            ShowLimit = showLimit;
            ShowStop = showStop;
            ShowShares = showShares;

            // Order types with no case in the next switch keep both prices at zero.
            decimal limit = 0m, stop = 0m;
            switch (order.OrderType)
            {
                case FixOrderType.Limit:
                    // The Limit price goes through TransformLimitPrice with
                    // PriceDirection.FromOrder; StopLimit, LimitOnClose and LimitOnOpen copy
                    // LimitPrice unchanged.
                    limit = OrderReplacementService.TransformLimitPrice(PriceDirection.FromOrder, order, order.LimitPrice);
                    // The stop comes from the first leg in RangePair whose UserOrderId differs
                    // from this order's. For example, with legs A (limit) and B (stop 95) and A
                    // being edited, stop becomes 95. If no leg differs, stop stays 0.
                    if (Context.IsRange)
                    {
                        var pair = Context.RangePair;
                        for (var i = 0; i < pair.Count; i++)
                        {
                            if (order.UserOrderId != pair[i].UserOrderId)
                            {
                                stop = pair[i].StopPrice;
                                break;
                            }
                        }
                    }

                    break;
                case FixOrderType.Stop:
                    stop = order.StopPrice;
                    // Mirrors the Limit case: a Stop leg takes its limit from the first other leg
                    // of the range pair.
                    if (Context.IsRange)
                    {
                        var pair = Context.RangePair;
                        for (var i = 0; i < pair.Count; i++)
                        {
                            if (order.UserOrderId != pair[i].UserOrderId)
                            {
                                limit = pair[i].LimitPrice;
                                break;
                            }
                        }
                    }

                    break;
                case FixOrderType.StopLimit:
                    limit = order.LimitPrice;
                    stop = order.StopPrice;
                    break;
                case FixOrderType.LimitOnClose:
                case FixOrderType.LimitOnOpen:
                    limit = order.LimitPrice;
                    break;
            }

            switch (order.OrderType)
            {
                case FixOrderType.Stop:
                case FixOrderType.StopLimit:
                    // The "C4" format gives a currency string with four decimals in the current
                    // culture, for example 12.5 becomes "$12.5000" under en-US.
                    CurrentStopText = order.StopPrice.ToString("C4");
                    break;
                default:
                    CurrentStopText = string.Empty;
                    break;
            }

            switch (order.OrderType)
            {
                case FixOrderType.Limit:
                case FixOrderType.StopLimit:
                    CurrentLimitText = order.LimitPrice.ToString("C4");
                    break;
                default:
                    CurrentLimitText = string.Empty;
                    break;
            }

            CurrentSharesText = order.Shares.SmartToString();
            // Example: 100 shares with 40 leaves gives 40; with 0 leaves it falls back to the full
            // 100.
            decimal qty2 = order.LeavesQuantity > 0 ? order.LeavesQuantity : order.Shares;
            // These setters run before ConfirmCommand exists; the null-conditional call inside
            // each setter skips the notification.
            Quantity = qty2;
            LimitPrice = limit;
            StopPrice = stop;
            // For SecurityType.fcf any limit passes the minimum check, negative ones included;
            // every other type needs a limit of at least 0.
            MinLimitPrice = order.SecurityType == BaseUtils.Markets.SecurityType.fcf ? decimal.MinValue : 0m;

            // Confirm is enabled only while CanConfirm holds, which is evaluated when the command
            // is queried rather than now.
            ConfirmCommand = new RelayCommand(
                () =>
                {
                    Confirmed = true;
                },
                CanConfirm);
            // Cancel has no CanExecute, so it is always enabled.
            CancelCommand = new RelayCommand(
                () =>
                {
                    Confirmed = false;
                });

            ValidationError = string.Empty;
            // The invalid-type check runs first, so an order matching both tests gets the type
            // message.
            if (OrderReplacementService.IsInvalidForReplace(order))
            {
                ValidationError = "This order type cannot be replaced.";
            }
            else if (OrderReplacementService.IsC2Conditional(order))
            {
                ValidationError = "Conditional orders cannot be replaced.";
            }
        }

        public IPortfolioOrder Order
        {
            get;
        }

        public OrderReplacementContext Context
        {
            get;
        }

        public string Symbol => Order.Symbol;

        public string SymbolForDisplay
        {
            get;
        }

        public FixOrderType OrderType => Order.OrderType;

        public string Description
        {
            get;
        }

        public string SecTypeDesc
        {
            get;
        }

        public int SpinIncrement
        {
            get;
        }

        public string CurrentLimitText
        {
            get;
        }

        public string CurrentStopText
        {
            get;
        }

        public string CurrentSharesText
        {
            get;
        }

        public decimal MinLimitPrice
        {
            get;
        }

        public bool ShowLimit
        {
            get;
        }

        public bool ShowStop
        {
            get;
        }

        public bool ShowShares
        {
            get;
        }

        public bool Confirmed
        {
            get;
            private set;
        }

        public string ValidationError
        {
            get;
        }

        /// <summary>
        /// True exactly when the constructor recorded no validation message.
        /// </summary>
        public bool CanReplace => string.IsNullOrEmpty(ValidationError);

        public IRelayCommand ConfirmCommand
        {
            get;
        }

        public IRelayCommand CancelCommand
        {
            get;
        }

        // Edit fields
        public decimal Quantity
        {
            get => _qty;
            set
            {
                // Each change re-queries ConfirmCommand, so its enabled state follows
                // GetConfirmError as the user edits.
                if (SetProperty(ref _qty, value))
                {
                    (ConfirmCommand as RelayCommand)?.NotifyCanExecuteChanged();
                }
            }
        }

        public decimal LimitPrice
        {
            get => _limit;
            set
            {
                if (SetProperty(ref _limit, value))
                {
                    (ConfirmCommand as RelayCommand)?.NotifyCanExecuteChanged();
                }
            }
        }

        public decimal StopPrice
        {
            get => _stop;
            set
            {
                if (SetProperty(ref _stop, value))
                {
                    (ConfirmCommand as RelayCommand)?.NotifyCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Returns null when the edit is valid, otherwise the first failing check in order:
        /// replaceability, then quantity, then limit price.
        /// </summary>
        public string? GetConfirmError()
        {
            if (!CanReplace)
            {
                return string.IsNullOrEmpty(ValidationError) ? "This order cannot be replaced." : ValidationError;
            }

            // Zero or negative quantity is rejected, for example 0 or -5.
            if (Quantity <= 0)
            {
                return "Quantity must be greater than zero.";
            }

            // The limit is checked only when its field is shown; the stop price is not validated
            // here. Example: with a minimum of 0, a limit of -0.01 fails.
            if (ShowLimit && LimitPrice < MinLimitPrice)
            {
                return "Limit price is invalid.";
            }

            return null;
        }

        /// <summary>
        /// Backs ConfirmCommand's CanExecute, so the command's state and the error text come from
        /// the same checks.
        /// </summary>
        private bool CanConfirm() => GetConfirmError() is null;
    }
}
