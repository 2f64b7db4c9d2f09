/*
 * Holds one strike row of the chain and pairs a call contract view model with a put contract view
 * model that share the same providers. Quote updates from either contract pass through
 * OnQuoteContentChanged to a publisher callback installed with SetContentPublisher. Position
 * updates re-raise the position properties on the dispatcher's thread. Styling and selection state
 * are pushed in from outside, and StartQuotes, StopQuotes and Dispose act on both contracts
 * together.
 */
using System;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using caltaVan.Core.Columns;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.DataClient.Options;
using RalvoLio.Models.Options;

namespace caltaVan.UI.OptionChain;

public sealed class OptionChainStrikeNode : OptionChainNode, IDisposable
{
    private bool _isAtm;
    private bool _isCallSelected;
    private bool _isPutSelected;
    private bool _isCallSellSide;
    private bool _isPutSellSide;
    private readonly Func<bool> _isUiSuspended;
    private readonly Dispatcher _dispatcher;
    private Action _publishContentUpdate;
    /// <summary>
    /// Starts as if the row were index 0 of a one-row list with no ATM row (atmIndex -1), until
    /// ApplyStrikeColumnStyle supplies the real positions.
    /// </summary>
    private Brush _strikeBackground = OptionChainStrikeColumnStyle.CreateBackground(0, -1, 1);
    private Thickness _strikeBorderThickness = OptionChainStrikeColumnStyle.BorderThicknessBoth;

    public OptionChainStrikeNode(
        DateTime expiry,
        decimal strike,
        OSISymbol call,
        OSISymbol put,
        IMarketDataProvider marketDataProvider,
        IPortfolioAccountProvider portfolioAccountProvider,
        Func<bool> isUiSuspended,
        Dispatcher dispatcher)
    {
        Expiry = expiry.Date;
        Strike = strike;
        // A null suspension check is treated as never suspended; it is assigned before the
        // contracts are built because both of them receive it.
        _isUiSuspended = isUiSuspended ?? (() => false);
        _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));

        // Each contract gets the shared quote callback but its own position callback, so a
        // position change re-raises only that side's position properties.
        Call = new(call, marketDataProvider, portfolioAccountProvider, _isUiSuspended, OnQuoteContentChanged,
            NotifyCallPositionPropertiesChanged);
        Put = new(put, marketDataProvider, portfolioAccountProvider, _isUiSuspended, OnQuoteContentChanged,
            NotifyPutPositionPropertiesChanged);
        HasChildNodes = false;
    }

    public DateTime Expiry { get; }

    public OptionContractQuoteViewModel Call { get; }

    public OptionContractQuoteViewModel Put { get; }

    public override string Label => string.Empty;

    public override bool IsExpiration => false;

    public override decimal? Strike { get; }

    public override bool IsAtm => _isAtm;

    public override bool IsCallSelected => _isCallSelected;

    public override bool IsPutSelected => _isPutSelected;

    public override bool IsCallSellSide => _isCallSellSide;

    public override bool IsPutSellSide => _isPutSellSide;

    public override Brush StrikeBackground => _strikeBackground;

    public override Brush StrikeBorderBrush => OptionChainStrikeColumnStyle.BorderBrush;

    public override Thickness StrikeBorderThickness => _strikeBorderThickness;

    public void ApplyStrikeColumnStyle(int index, int atmIndex, int count)
    {
        // IsAtm is true only when an ATM row exists and this row is it, e.g. index 5 with atmIndex
        // 5 gives true, while atmIndex -1 gives false for every index.
        SetProperty(ref _isAtm, atmIndex >= 0 && index == atmIndex, nameof(IsAtm));
        SetProperty(ref _strikeBackground, OptionChainStrikeColumnStyle.CreateBackground(index, atmIndex, count), nameof(StrikeBackground));
        SetProperty(ref _strikeBorderThickness,
            OptionChainStrikeColumnStyle.GetBorderThickness(index, atmIndex), nameof(StrikeBorderThickness));
    }

    /// <summary>
    /// Selects exactly one side and clears the other: SetSideSelected(true, true) marks the call
    /// selected on the sell side and leaves the put unselected with its sell flag false.
    /// </summary>
    public void SetSideSelected(bool isCall, bool isSell = false)
    {
        SetCallSelected(isCall, isSell);
        SetPutSelected(!isCall, isSell);
    }

    public void SetCallSelected(bool selected, bool isSell = false)
    {
        SetProperty(ref _isCallSelected, selected, nameof(IsCallSelected));
        // The sell flag holds only while the side is selected, so deselecting a side also clears
        // its sell flag.
        SetProperty(ref _isCallSellSide, selected && isSell, nameof(IsCallSellSide));
    }

    public void SetPutSelected(bool selected, bool isSell = false)
    {
        SetProperty(ref _isPutSelected, selected, nameof(IsPutSelected));
        SetProperty(ref _isPutSellSide, selected && isSell, nameof(IsPutSellSide));
    }

    public void ClearSideSelection()
    {
        SetCallSelected(false);
        SetPutSelected(false);
    }

    /// <summary>
    /// These forward to the contracts on every read; this class raises no per-property change for
    /// them, because quote changes are signalled only through the content publisher.
    /// </summary>
    public override double? CBid => Call.Bid;
    public override double? CAsk => Call.Ask;
    public override double? CLast => Call.Last;
    public override double? CHigh => Call.High;
    public override double? CLow => Call.Low;
    public override double? CChange => Call.Change;
    public override long? CVolume => Call.Volume;
    public override double? CDelta => Call.Delta;
    public override double? CGamma => Call.Gamma;
    public override double? CVega => Call.Vega;
    public override double? CTheta => Call.Theta;
    public override double? CRho => Call.Rho;
    public override double? CIv => Call.Iv;

    public override double? PBid => Put.Bid;
    public override double? PAsk => Put.Ask;
    public override double? PLast => Put.Last;
    public override double? PHigh => Put.High;
    public override double? PLow => Put.Low;
    public override double? PChange => Put.Change;
    public override long? PVolume => Put.Volume;
    public override double? PDelta => Put.Delta;
    public override double? PGamma => Put.Gamma;
    public override double? PVega => Put.Vega;
    public override double? PTheta => Put.Theta;
    public override double? PRho => Put.Rho;
    public override double? PIv => Put.Iv;

    public override int CallPositionQty => Call.PositionQty;
    public override int PutPositionQty => Put.PositionQty;
    /// <summary>
    /// A negative quantity counts as short, e.g. -3 makes both HasCallPosition and
    /// CallPositionIsShort true.
    /// </summary>
    public override bool HasCallPosition => Call.PositionQty != 0;
    public override bool HasPutPosition => Put.PositionQty != 0;
    public override bool CallPositionIsShort => Call.PositionQty < 0;
    public override bool PutPositionIsShort => Put.PositionQty < 0;
    public override string CallPositionText => FormatPositionGlyph(Call.PositionQty);
    public override string PutPositionText => FormatPositionGlyph(Put.PositionQty);

    public void StartQuotes()
    {
        Call.StartQuotes();
        Put.StartQuotes();
    }

    public void StopQuotes()
    {
        Call.StopQuotes();
        Put.StopQuotes();
    }

    public void SetContentPublisher(Action publish)
    {
        _publishContentUpdate = publish;
    }

    private void OnQuoteContentChanged()
    {
        // While the UI is suspended the update is dropped rather than queued; before
        // SetContentPublisher runs, the null callback makes this a no-op.
        if (_isUiSuspended())
        {
            return;
        }

        _publishContentUpdate?.Invoke();
    }

    private void NotifyCallPositionPropertiesChanged()
    {
        RaisePositionPropertiesChanged(nameof(CallPositionQty), nameof(HasCallPosition), nameof(CallPositionIsShort),
            nameof(CallPositionText));
    }

    private void NotifyPutPositionPropertiesChanged()
    {
        RaisePositionPropertiesChanged(nameof(PutPositionQty), nameof(HasPutPosition), nameof(PutPositionIsShort),
            nameof(PutPositionText));
    }

    private void RaisePositionPropertiesChanged(params string[] propertyNames)
    {
        // On the dispatcher's thread the events are raised at once; from any other thread they are
        // queued with BeginInvoke and raised later, so the caller does not wait.
        if (_dispatcher.CheckAccess())
        {
            foreach (var name in propertyNames)
            {
                OnPropertyChanged(name);
            }

            return;
        }

        _dispatcher.BeginInvoke(new Action(() =>
        {
            foreach (var name in propertyNames)
            {
                OnPropertyChanged(name);
            }
        }));
    }

    /// <summary>
    /// Caps the text at three digits and drops zero: 1500 gives &gt;999, -1000 gives &lt;-999, 0
    /// gives an empty string, 5 gives +5 and -3 gives -3.
    /// </summary>
    private static string FormatPositionGlyph(int contractsOwned)
        => contractsOwned switch
        {
            >= 1000 => ">999",
            <= -1000 => "<-999",
            0 => string.Empty,
            _ => $"{contractsOwned:+#;-#;0}",
        };

    /// <summary>
    /// Disposes both contract view models, the only members this row disposes.
    /// </summary>
    public void Dispose()
    {
        Call.Dispose();
        Put.Dispose();
    }
}
