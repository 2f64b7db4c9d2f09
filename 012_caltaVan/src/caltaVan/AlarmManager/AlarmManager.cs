using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using caltaVan.Model;

namespace caltaVan.AlarmManager;

/// <summary>
/// The shared list of price alarms. Item changes are raised as ListChanged (ItemChanged) because
/// the alarms notify their property changes.
/// </summary>
public sealed class AlarmManager : BindingList<AlarmSetupEntity>
{
    private readonly IAlarmPopupPresenter _popupPresenter;

    public AlarmManager(IAlarmPopupPresenter popupPresenter = null)
    {
        _popupPresenter = popupPresenter;
    }

    public IEnumerable<AlarmSetupEntity> GetCurrentAlarms() => this;

    public bool HasAlarm(string symbol) =>
        this.Any(a => string.Equals(a.ActualSymbol, symbol?.Trim(), StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Passes a quote to every alarm on the symbol; each one that fires is shown through the popup
    /// presenter when its ShowPopup is set.
    /// </summary>
    public void OnQuote(string symbol, decimal last, decimal? dayHigh, decimal? dayLow)
    {
        foreach (AlarmSetupEntity alarm in this.Where(a => string.Equals(a.ActualSymbol, symbol, StringComparison.OrdinalIgnoreCase)).ToList())
        {
            AlarmResult result = alarm.Update(last, dayHigh, dayLow);
            if (result != null && alarm.ShowPopup)
                _popupPresenter?.Show(alarm, result);
        }
    }
}
