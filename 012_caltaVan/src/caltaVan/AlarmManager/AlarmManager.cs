using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using BaseUtils;
using caltaVan.Model;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Notifications;
using RalvoLio.DataClient.Subscriptions;

namespace caltaVan.AlarmManager;

/// <summary>
/// The shared list of price alarms. Item changes are raised as ListChanged (ItemChanged) because
/// the alarms notify their property changes. With market data, every symbol that has an alarm is
/// subscribed and its Level 1 updates reach <see cref="OnQuote"/> on the UI thread. Each alarm
/// that fires is told to the data client's notification service (toasts).
/// </summary>
public sealed class AlarmManager : BindingList<AlarmSetupEntity>
{
    private readonly IAlarmPopupPresenter _popupPresenter;
    private readonly IMarketDataProvider _marketData;
    private readonly IScheduler _uiThread;
    private readonly NotificationEventService _notifications;
    private readonly Dictionary<string, IDisposable> _quoteFeeds = new(StringComparer.OrdinalIgnoreCase);

    public AlarmManager(IAlarmPopupPresenter popupPresenter = null, IMarketDataProvider marketData = null, IUIThreadScheduler uiThread = null,
        NotificationEventService notifications = null)
    {
        _popupPresenter = popupPresenter;
        _marketData = marketData;
        _uiThread = (IScheduler)uiThread ?? Scheduler.Immediate;
        _notifications = notifications;
    }

    protected override void InsertItem(int index, AlarmSetupEntity item)
    {
        base.InsertItem(index, item);
        Watch(item?.ActualSymbol);
    }

    protected override void RemoveItem(int index)
    {
        string symbol = this[index]?.ActualSymbol;
        base.RemoveItem(index);
        Unwatch(symbol);
    }

    /// <summary>An alarm whose symbol is edited follows its new symbol's quotes, and the old symbol is dropped with its last alarm.</summary>
    protected override void OnListChanged(ListChangedEventArgs e)
    {
        base.OnListChanged(e);
        if (e.ListChangedType != ListChangedType.ItemChanged || e.PropertyDescriptor?.Name != nameof(AlarmSetupEntity.Symbol))
            return;

        Watch(this[e.NewIndex]?.ActualSymbol);
        _quoteFeeds.Keys.ToList().ForEach(Unwatch);
    }

    protected override void ClearItems()
    {
        List<string> symbols = this.Select(a => a?.ActualSymbol).ToList();
        base.ClearItems();
        symbols.ForEach(Unwatch);
    }

    /// <summary>One Level 1 subscription per symbol while any alarm names it; a quote with no last price is skipped.</summary>
    private void Watch(string symbol)
    {
        if (_marketData == null || string.IsNullOrWhiteSpace(symbol) || _quoteFeeds.ContainsKey(symbol))
            return;

        _marketData.SubscribeSymbolLevel1(symbol);
        IDisposable feed = _marketData.L1DataStream
            .Where(data => string.Equals(data.Symbol, symbol, StringComparison.OrdinalIgnoreCase) && data.Last > 0)
            .ObserveOn(_uiThread)
            .Subscribe(data => OnQuote(symbol, data.Last.ToDecimal(), data.High > 0 ? data.High.ToDecimal() : null, data.Low > 0 ? data.Low.ToDecimal() : null));
        _quoteFeeds[symbol] = feed;
    }

    private void Unwatch(string symbol)
    {
        if (symbol == null || HasAlarm(symbol) || !_quoteFeeds.Remove(symbol, out IDisposable feed))
            return;

        feed.Dispose();
        _marketData.UnsubscribeSymbolLevel1(symbol);
    }

    public IEnumerable<AlarmSetupEntity> GetCurrentAlarms() => this;

    public bool HasAlarm(string symbol) =>
        this.Any(a => string.Equals(a.ActualSymbol, symbol?.Trim(), StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Passes a quote to every alarm on the symbol; each one that fires is raised as a notification,
    /// and shown through the popup presenter when its ShowPopup is set.
    /// </summary>
    public void OnQuote(string symbol, decimal last, decimal? dayHigh, decimal? dayLow)
    {
        foreach (AlarmSetupEntity alarm in this.Where(a => string.Equals(a.ActualSymbol, symbol, StringComparison.OrdinalIgnoreCase)).ToList())
        {
            AlarmResult result = alarm.Update(last, dayHigh, dayLow);
            if (result == null)
                continue;

            _notifications?.RaiseAlarm(result.AlarmType == AlarmTriggerType.Low ? AlarmEventKindEnum.Low : AlarmEventKindEnum.High,
                alarm.ActualSymbol, alarm.AlarmPrice, $"Last Price: {result.TriggerPrice:0.####}", alarm.TriggeredTime.Value);
            if (alarm.ShowPopup)
                _popupPresenter?.Show(alarm, result);
        }
    }
}
