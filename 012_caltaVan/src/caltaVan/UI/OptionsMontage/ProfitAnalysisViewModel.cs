using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Text;
using System.Windows.Documents;
using System.Windows.Input;
using BaseUtils.Extensions;
using BaseUtils.Markets;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using caltaVan.Core;
using RalvoLio.FixAPI.Enums;

namespace caltaVan.UI.OptionsMontage;

/// <summary>
/// The profit analysis of an order: its profit or loss across underlying prices at expiration and
/// at dates before it (priced with Black-Scholes at the chosen implied volatility), its maximum
/// profit and loss and its break-even prices at expiration, and a written explanation of the
/// strategy. Each change of the order's legs, quantity or chain is worked out again on the
/// scheduler given.
/// </summary>
public sealed class ProfitAnalysisViewModel : ObservableObject, IDisposable
{
    /// <summary>Shares an option contract stands for.</summary>
    private const decimal ContractMultiplier = 100m;

    private const int CurvePointCount = 101;

    private readonly OrderParametersViewModel _order;
    private readonly IDisposable _subscription;
    /// <summary>Shows curves on the attached chart (held as its method, so the calculation touches no WPF type).</summary>
    private Action<IReadOnlyList<ProfitCurve>>? _showOnChart;
    private IReadOnlyList<ProfitCurve> _curves = [];
    private decimal? _maxProfit;
    private decimal? _maxLoss;
    private IReadOnlyList<decimal> _breakEvens = [];
    private string _strategyExplanation = string.Empty;
    private FlowDocument? _strategyExplanationDocument;
    private string? _documentText;
    private double _priceRangePercent = 20;
    private double _daysUntilExpiration;
    private double _maxDaysUntilExpiration;
    private double _impliedVolatility = 30;
    private bool _showCybeVioSync;
    private bool _showTodayCurve = true;
    private bool _showT25Curve;
    private bool _showT50Curve;
    private bool _showT75Curve;
    private bool _showExpirationCurve = true;
    private bool _isStrategyExplanationVisible = true;
    private int _currentPage;

    public ProfitAnalysisViewModel(OrderParametersViewModel order, IScheduler scheduler)
    {
        _order = order ?? throw new ArgumentNullException(nameof(order));
        ArgumentNullException.ThrowIfNull(scheduler);
        CopyExplanationCommand = new RelayCommand(CopyExplanation);

        // Only the order's properties the analysis reads: the quantity, the chain, and the root
        // and strategy of the explanation's title (the side and net price follow the legs, and
        // the route, type and confirmation take no part).
        _subscription = order.ObservePropertyChanged()
            .Where(change => change.EventArgs.PropertyName is nameof(OrderParametersViewModel.Quantity)
                or nameof(OrderParametersViewModel.OptionsMetaData) or nameof(OrderParametersViewModel.Root)
                or nameof(OrderParametersViewModel.Strategy) or nameof(OrderParametersViewModel.PairType))
            .Select(_ => Unit.Default)
            .Merge(order.Legs.ChangeNotifications.Select(_ => Unit.Default))
            .StartWith(Unit.Default)
            .ObserveOn(scheduler)
            .Subscribe(_ => Recalculate(resetDays: true));
    }

    /// <summary>The curves the chart draws: those switched on, the expiration curve last.</summary>
    public IReadOnlyList<ProfitCurve> Curves { get => _curves; private set => SetProperty(ref _curves, value); }

    /// <summary>The largest profit at expiration; null when it has no bound.</summary>
    public decimal? MaxProfit { get => _maxProfit; private set => SetProperty(ref _maxProfit, value); }

    /// <summary>The largest loss at expiration, as a negative profit; null when it has no bound.</summary>
    public decimal? MaxLoss { get => _maxLoss; private set => SetProperty(ref _maxLoss, value); }

    /// <summary>The underlying prices at which the order neither gains nor loses at expiration, rising.</summary>
    public IReadOnlyList<decimal> BreakEvens { get => _breakEvens; private set => SetProperty(ref _breakEvens, value); }

    public string MaxProfitText => AsMoney(MaxProfit);

    public string MaxLossText => AsMoney(MaxLoss);

    public string BreakEvenText => BreakEvens.Count == 0 ? "None" : string.Join(", ", BreakEvens.Select(b => b.ToString("$#,##0.00", CultureInfo.InvariantCulture)));

    public string StrategyExplanation { get => _strategyExplanation; private set => SetProperty(ref _strategyExplanation, value); }

    /// <summary>The explanation as the view's rich text box shows it, one paragraph a line.</summary>
    public FlowDocument StrategyExplanationDocument
    {
        get
        {
            if (_strategyExplanationDocument == null || _documentText != StrategyExplanation)
            {
                _documentText = StrategyExplanation;
                _strategyExplanationDocument = new FlowDocument();
                foreach (var line in StrategyExplanation.Split(Environment.NewLine))
                    _strategyExplanationDocument.Blocks.Add(new Paragraph(new Run(line)));
            }

            return _strategyExplanationDocument;
        }
    }

    /// <summary>How far either side of the underlying's price the curves reach, in percent.</summary>
    public double PriceRangePercent
    {
        get => _priceRangePercent;
        set { if (SetProperty(ref _priceRangePercent, value)) Recalculate(resetDays: false); }
    }

    /// <summary>The days left to the nearest expiration at the date the first curve shows (today at most).</summary>
    public double DaysUntilExpiration
    {
        get => _daysUntilExpiration;
        set { if (SetProperty(ref _daysUntilExpiration, Math.Clamp(value, 0, MaxDaysUntilExpiration))) Recalculate(resetDays: false); }
    }

    /// <summary>The days from today to the nearest expiration of the legs.</summary>
    public double MaxDaysUntilExpiration { get => _maxDaysUntilExpiration; private set => SetProperty(ref _maxDaysUntilExpiration, value); }

    /// <summary>The implied volatility, in percent, the curves before expiration are priced at.</summary>
    public double ImpliedVolatility
    {
        get => _impliedVolatility;
        set { if (SetProperty(ref _impliedVolatility, value)) Recalculate(resetDays: false); }
    }

    public bool ShowCybeVioSync { get => _showCybeVioSync; set => SetProperty(ref _showCybeVioSync, value); }

    public bool ShowTodayCurve { get => _showTodayCurve; set { if (SetProperty(ref _showTodayCurve, value)) Recalculate(resetDays: false); } }

    public bool ShowT25Curve { get => _showT25Curve; set { if (SetProperty(ref _showT25Curve, value)) Recalculate(resetDays: false); } }

    public bool ShowT50Curve { get => _showT50Curve; set { if (SetProperty(ref _showT50Curve, value)) Recalculate(resetDays: false); } }

    public bool ShowT75Curve { get => _showT75Curve; set { if (SetProperty(ref _showT75Curve, value)) Recalculate(resetDays: false); } }

    public bool ShowExpirationCurve { get => _showExpirationCurve; set { if (SetProperty(ref _showExpirationCurve, value)) Recalculate(resetDays: false); } }

    public bool IsStrategyExplanationVisible { get => _isStrategyExplanationVisible; set => SetProperty(ref _isStrategyExplanationVisible, value); }

    public int CurrentPage { get => _currentPage; set => SetProperty(ref _currentPage, value); }

    public ICommand CopyExplanationCommand { get; }

    /// <summary>Raised once the explanation is on the clipboard.</summary>
    public event EventHandler? CopyExplanationCopied;

    /// <summary>The chart the curves are drawn on; null detaches it.</summary>
    public void SetChartView(ProfitChartView? chartView)
    {
        _showOnChart = chartView == null ? null : chartView.Show;
        _showOnChart?.Invoke(Curves);
    }

    private void Recalculate(bool resetDays)
    {
        var legs = _order.Legs.ToList();
        var nearestDays = legs.Where(l => l.OptionExpirationDate != null)
            .Select(l => DaysLeft(l.OptionExpirationDate!.Value))
            .DefaultIfEmpty(0)
            .Min();
        MaxDaysUntilExpiration = nearestDays;
        if (resetDays || _daysUntilExpiration > nearestDays)
            SetProperty(ref _daysUntilExpiration, nearestDays, nameof(DaysUntilExpiration));

        var (maxProfit, maxLoss, breakEvens) = AtExpiration(legs, _order.Quantity);
        MaxProfit = maxProfit;
        MaxLoss = maxLoss;
        BreakEvens = breakEvens;
        OnPropertyChanged(nameof(MaxProfitText));
        OnPropertyChanged(nameof(MaxLossText));
        OnPropertyChanged(nameof(BreakEvenText));

        Curves = legs.Count == 0 ? [] : CurvesOf(legs, nearestDays);
        StrategyExplanation = Explain(legs);
        OnPropertyChanged(nameof(StrategyExplanationDocument));
        _showOnChart?.Invoke(Curves);
    }

    /// <summary>
    /// The curves switched on, each over the price range around the underlying's price (or the
    /// legs' strikes when no price is known): the chosen date and 25, 50 and 75 percent of the way
    /// from it to the nearest expiration, then expiration.
    /// </summary>
    private IReadOnlyList<ProfitCurve> CurvesOf(IReadOnlyList<OptionOrderLeg> legs, double nearestDays)
    {
        var center = (double)(_order.OptionsMetaData?.UnderlyingLevel1?.Last ?? 0);
        if (center <= 0)
        {
            var strikes = legs.Where(l => l.PriceStrike != null).Select(l => (double)l.PriceStrike!.Value).ToList();
            center = strikes.Count > 0 ? strikes.Average() : legs.Average(l => (double)(l.Premium ?? 0m));
        }

        var low = Math.Max(0, center * (1 - PriceRangePercent / 100));
        var high = center * (1 + PriceRangePercent / 100);
        var curves = new List<ProfitCurve>();
        void Add(bool show, string name, double? elapsedFraction)
        {
            if (!show)
                return;

            // Days already passed at the curve's date, counted from today.
            var elapsed = elapsedFraction is { } f ? nearestDays - DaysUntilExpiration * (1 - f) : (double?)null;
            var points = new ProfitPoint[CurvePointCount];
            for (var i = 0; i < CurvePointCount; i++)
            {
                var price = low + (high - low) * i / (CurvePointCount - 1);
                points[i] = new ProfitPoint(price, legs.Sum(leg => LegProfit(leg, price, elapsed)));
            }

            curves.Add(new ProfitCurve(name, points));
        }

        Add(ShowTodayCurve, "Today", 0);
        Add(ShowT25Curve, "T+25%", 0.25);
        Add(ShowT50Curve, "T+50%", 0.5);
        Add(ShowT75Curve, "T+75%", 0.75);
        Add(ShowExpirationCurve, "Expiration", null);
        return curves;
    }

    /// <summary>
    /// The leg's profit at the price: an option at its value after <paramref name="elapsedDays"/>
    /// days (its intrinsic value when null, or once expired), a stock at the price.
    /// </summary>
    private double LegProfit(OptionOrderLeg leg, double price, double? elapsedDays)
    {
        var units = leg.EffectiveQty * _order.Quantity;
        var premium = (double)(leg.Premium ?? 0m);
        if (!leg.SecurityType.IsOption())
            return units * (price - premium);

        var strike = (double)(leg.PriceStrike ?? 0m);
        var isCall = leg.PutCall == FixPutCall.Call;
        var years = elapsedDays is { } elapsed && leg.OptionExpirationDate is { } expiry
            ? Math.Max(0, DaysLeft(expiry) - elapsed) / 365.0
            : 0;
        return units * (double)ContractMultiplier * (OptionValue(isCall, price, strike, years, ImpliedVolatility / 100) - premium);
    }

    /// <summary>Black-Scholes value without interest or dividends; the intrinsic value once no time or volatility is left.</summary>
    private static double OptionValue(bool isCall, double price, double strike, double years, double volatility)
    {
        if (years <= 0 || volatility <= 0 || price <= 0 || strike <= 0)
            return Math.Max(0, isCall ? price - strike : strike - price);

        var deviation = volatility * Math.Sqrt(years);
        var d1 = (Math.Log(price / strike) + deviation * deviation / 2) / deviation;
        var d2 = d1 - deviation;
        return isCall
            ? price * NormalCdf(d1) - strike * NormalCdf(d2)
            : strike * NormalCdf(-d2) - price * NormalCdf(-d1);
    }

    /// <summary>The standard normal distribution (Abramowitz and Stegun 26.2.17).</summary>
    private static double NormalCdf(double x)
    {
        var t = 1 / (1 + 0.2316419 * Math.Abs(x));
        var density = Math.Exp(-x * x / 2) / Math.Sqrt(2 * Math.PI);
        var tail = density * t * (0.319381530 + t * (-0.356563782 + t * (1.781477937 + t * (-1.821255978 + t * 1.330274429))));
        return x >= 0 ? 1 - tail : tail;
    }

    /// <summary>
    /// At expiration the order's profit is straight between the strikes, so its extremes lie at a
    /// price of zero or a strike, or have no bound when it still rises or falls past the highest
    /// strike; its break-evens are where it crosses zero between those prices or past them.
    /// </summary>
    private static (decimal? MaxProfit, decimal? MaxLoss, IReadOnlyList<decimal> BreakEvens) AtExpiration(IReadOnlyList<OptionOrderLeg> legs, int quantity)
    {
        if (legs.Count == 0)
            return (null, null, []);

        decimal ProfitAt(decimal price) => legs.Sum(leg =>
        {
            var units = leg.EffectiveQty * quantity;
            var premium = leg.Premium ?? 0m;
            if (!leg.SecurityType.IsOption())
                return units * (price - premium);

            var strike = leg.PriceStrike ?? 0m;
            var intrinsic = Math.Max(0, leg.PutCall == FixPutCall.Call ? price - strike : strike - price);
            return units * ContractMultiplier * (intrinsic - premium);
        });

        var prices = legs.Where(l => l.SecurityType.IsOption() && l.PriceStrike != null).Select(l => l.PriceStrike!.Value)
            .Append(0m).Distinct().OrderBy(p => p).ToList();
        var profits = prices.Select(ProfitAt).ToList();
        // Past the highest strike only calls and stock still move with the price.
        var slope = legs.Sum(leg => leg.EffectiveQty * quantity *
            (!leg.SecurityType.IsOption() ? 1m : leg.PutCall == FixPutCall.Call ? ContractMultiplier : 0m));

        var breakEvens = new List<decimal>();
        for (var i = 0; i < prices.Count; i++)
        {
            if (profits[i] == 0)
                breakEvens.Add(prices[i]);
            else if (i + 1 < prices.Count && profits[i + 1] != 0 && Math.Sign(profits[i]) != Math.Sign(profits[i + 1]))
                breakEvens.Add(prices[i] - profits[i] * (prices[i + 1] - prices[i]) / (profits[i + 1] - profits[i]));
        }

        if (slope != 0 && profits[^1] != 0 && Math.Sign(profits[^1]) != Math.Sign(slope))
            breakEvens.Add(prices[^1] - profits[^1] / slope);

        return (slope > 0 ? null : profits.Max(), slope < 0 ? null : profits.Min(), breakEvens.Distinct().ToList());
    }

    private string Explain(IReadOnlyList<OptionOrderLeg> legs)
    {
        if (legs.Count == 0)
            return "Add legs to the order to see its analysis.";

        var text = new StringBuilder(OrderParametersViewModel.GetProfitAnalysisWindowTitle(_order));
        text.AppendLine();
        foreach (var leg in legs)
        {
            var what = leg.SecurityType.IsOption()
                ? $"{leg.RootSymbol} {leg.OptionExpirationDate:MM/dd/yyyy} {leg.PriceStrike:0.##} {leg.PutCall}"
                : leg.Symbol;
            text.AppendLine($"{OptionUtility.AsDisplayableSide(leg)} {Math.Abs(leg.EffectiveQty * _order.Quantity)} {what} at {leg.Premium ?? 0m:0.00}");
        }

        text.AppendLine($"Maximum profit at expiration: {MaxProfitText}");
        text.AppendLine($"Maximum loss at expiration: {MaxLossText}");
        text.Append($"Break-even at expiration: {BreakEvenText}");
        return text.ToString();
    }

    private void CopyExplanation()
    {
        System.Windows.Clipboard.SetText(StrategyExplanation);
        CopyExplanationCopied?.Invoke(this, EventArgs.Empty);
    }

    private static double DaysLeft(DateTime expiry) => Math.Max(0, (expiry.Date - DateTime.Today).TotalDays);

    private static string AsMoney(decimal? amount) => amount is { } value ? value.ToString("$#,##0.00;-$#,##0.00", CultureInfo.InvariantCulture) : "Unlimited";

    public void Dispose()
    {
        _subscription.Dispose();
        _showOnChart = null;
    }
}
