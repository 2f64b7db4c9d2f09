using System;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Forms;
using BaseUtils.FixAPI.Extensions;
using BaseUtils.Markets;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Implementation;
using caltaVan.UI.OptionChain;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;

namespace caltaVan.UI.OptionsMontage
{
  /// <summary>
  /// One slider per option leg of an order, across the strikes its chain lists for the leg's
  /// expiration: moving a slider moves the leg to that strike (same side, kind, expiration and
  /// ratio), priced at the new contract's first quote (the ask to buy, the bid to sell).
  /// </summary>
  public class StrikeSlidersForm : OnDemandLayoutForm
  {
    private readonly OrderParametersViewModel _order;
    private readonly IMarketDataProvider _marketDataProvider = ServicesUtils.ServiceForView<IMarketDataProvider>();
    private readonly FlowLayoutPanel _sliders = new() { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
    private IDisposable _quoteSubscription;
    private bool _moving;

    public StrikeSlidersForm(OrderParametersViewModel order)
      : base(FormTypeEnum.StrikeSliders)
    {
      _order = order ?? throw new ArgumentNullException(nameof(order));
      Text = "Strike Sliders";
      BaseForm_Fill_Panel.ClientArea.Controls.Add(_sliders);

      _order.Legs.ListChanged += OnLegsChanged;
      Disposed += (_, _) =>
      {
        _order.Legs.ListChanged -= OnLegsChanged;
        _quoteSubscription?.Dispose();
      };
      BuildSliders();
    }

    /// <summary>
    /// Its layout entry names the chain's symbol and the chain as its host, as Profit Analysis's
    /// does, so a restored layout reopens it on its chain.
    /// </summary>
    public override bool SaveSettings(Settings settings)
    {
      if (!base.SaveSettings(settings))
        return false;

      settings.LayoutSettings.AddOrUpdate("OptionSymbol", _order.OptionsMetaData?.Root ?? string.Empty);
      settings.LayoutSettings.AddOrUpdate(OptionChainWpfComponent.HostLayoutKey, OptionChainWpfComponent.ComponentName);
      return true;
    }

    private void OnLegsChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
    {
      if (!_moving)
        BuildSliders();
    }

    private void BuildSliders()
    {
      _sliders.Controls.Clear();
      for (var i = 0; i < _order.Legs.Count; i++)
      {
        var leg = _order.Legs[i];
        if (!leg.SecurityType.IsOption() || leg.OptionExpirationDate is not { } expiry || leg.PriceStrike is not { } strike)
          continue;

        var strikes = (_order.OptionsMetaData?.OptionSymbolsFor(expiry) ?? []).Select(c => c.Call.Strike).ToList();
        var at = strikes.IndexOf(strike);
        if (at < 0)
          continue;

        var label = new Label { AutoSize = true, Text = Describe(leg) };
        var slider = new TrackBar { Minimum = 0, Maximum = Math.Max(0, strikes.Count - 1), Value = at, Width = Math.Max(200, ClientSize.Width - 40), TickStyle = TickStyle.None };
        var legIndex = i;
        slider.Scroll += (_, _) => MoveLeg(legIndex, strikes[slider.Value], label);
        _sliders.Controls.Add(label);
        _sliders.Controls.Add(slider);
      }
    }

    private void MoveLeg(int index, decimal strike, Label label)
    {
      var leg = _order.Legs[index];
      var contract = _order.OptionsMetaData.OptionSymbolsFor(leg.OptionExpirationDate!.Value).First(c => c.Call.Strike == strike);
      var symbol = (leg.PutCall == FixPutCall.Call ? contract.Call : contract.Put).ToString();
      var moved = Moved(leg, strike, symbol, null);
      Replace(index, moved);
      label.Text = Describe(moved);

      // The leg is priced once the new contract's first quote comes in, if it is still that leg.
      _quoteSubscription?.Dispose();
      _quoteSubscription = _marketDataProvider?.GetLevel1Observable(symbol)
        .Select(l1 => leg.Side.IsSellSide() ? l1.Bid : l1.Ask)
        .Where(price => price > 0)
        .Take(1)
        .Subscribe(price => BeginInvoke(() =>
        {
          if (index < _order.Legs.Count && ReferenceEquals(_order.Legs[index], moved))
            Replace(index, Moved(moved, strike, symbol, (decimal)price));
        }));
    }

    private void Replace(int index, OptionOrderLeg leg)
    {
      _moving = true;
      try
      {
        _order.Legs[index] = leg;
      }
      finally
      {
        _moving = false;
      }
    }

    private static OptionOrderLeg Moved(OptionOrderLeg leg, decimal strike, string symbol, decimal? premium) => new()
    {
      SecurityType = leg.SecurityType,
      Side = leg.Side,
      PutCall = leg.PutCall,
      PriceStrike = strike,
      OptionExpirationDate = leg.OptionExpirationDate,
      Symbol = symbol,
      RootSymbol = leg.RootSymbol,
      Ratio = leg.Ratio,
      Premium = premium,
    };

    private static string Describe(OptionOrderLeg leg) =>
      $"{OptionUtility.AsDisplayableSide(leg)} {leg.Ratio} {leg.RootSymbol} {leg.OptionExpirationDate:MM/dd/yyyy} {leg.PutCall} {leg.PriceStrike:0.##}";
  }
}
