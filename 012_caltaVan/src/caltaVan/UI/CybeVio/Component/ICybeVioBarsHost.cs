/*
 * Describes what a chart bars component needs from its host: the WpfChart, indicator and alarm
 * managers, the current symbol, changeable period, interval and VWAP options, a dialog owner
 * window, chart reload and reset calls, and inherited settings members.
 */
using System.Windows.Forms;
using CybeVio.ChartControl;
using CybeVio.WpfControl;
using caltaVan.AlarmManager;
using caltaVan.IndicatorManager;
using caltaVan.UI.Enums;

namespace caltaVan.UI.CybeVio.Component;

public interface ICybeVioBarsHost : ICybeVioPropertiesHost
{
  WpfChart Chart { get; }

  IndicatorManager.IndicatorManager IndicatorManager { get; }
  AlarmManager.AlarmManager AlarmManager { get; }

  string CurrentSymbol { get; }

  Sessions.Period ChartPeriod { get; set; }
  int Interval { get; set; }

  VWAPType VwapType { get; set; }
  bool VWAPAll { get; set; }
  bool AllSessions { get; set; }

  void ReloadChartWithNewSettings(Sessions.Period period, int interval, bool forceRefresh = false);

  IWin32Window DialogOwner { get; }
  bool TryResetChartToDefaults(ChartModel oldModel);
}
