using BaseUtils;
using caltaVan.DataManager;
using caltaVan.Model;
using caltaVan.UI.WatchList;
using System;
using System.Windows;
using System.Windows.Forms;

namespace caltaVan.AlarmManager;

/// <summary>
/// WinForms alarm presenter: shows a DisplayAlarmForm for the triggered alarm, owned by the main form.
/// </summary>
public class WinFormsAlarmPopupPresenter : IAlarmPopupPresenter
{
    /// <summary>
    /// Must be called on the UI thread, because the form is created and shown here without
    /// marshalling.
    /// </summary>
    public void Show(AlarmSetupEntity alarm, AlarmResult result)
    {
        try
        {
            var form = new DisplayAlarmForm
            {
                Symbol = alarm.ActualSymbol,
                LastPrice = result.TriggerPrice.ToString(),
                AlarmLimit = alarm.AlarmPrice.ToString(),
                AlarmType = result.AlarmType == AlarmTriggerType.High ? "High Limit Hit" : "Low Limit Hit",
                TrigerType = "Last Price:"
            };
            // MainForm is a BaseMain, so a Form, and owns the popup. Whatever Show throws is
            // logged by the catch below, and no popup is shown.
            form.Show(DataManager.DataManager.MainForm);
        }
        catch (Exception e)
        {
            // Failures are logged and swallowed so an alarm popup error never reaches the alarm
            // source.
            Logging.LogException(e);
        }
    }
}
