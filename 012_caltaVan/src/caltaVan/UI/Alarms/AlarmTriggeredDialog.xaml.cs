/*
 * Shows a triggered alarm in a window whose content is prepared by a small model. The model turns
 * the alarm and its result into ready-made strings, formatted with the caller's price format, plus
 * a brush the caller chooses.
 */
using caltaVan.Model;
using System.Windows;
using System.Windows.Media;

namespace caltaVan.UI.Alarms
{
    /// <summary>
    /// The WPF alarm pop-up: symbol, alarm type (high/low limit hit), alarm limit
    /// and last price.
    /// </summary>
    public partial class AlarmTriggeredDialog : Window
    {
        public AlarmTriggeredDialog()
        {
            InitializeComponent();
        }

        private void OnCloseClick(object sender, RoutedEventArgs e) => Close();
    }

    /// <summary>
    /// <see cref="AlarmTriggeredDialog"/>'s bindable face, prepared before the
    /// dialog is shown.
    /// </summary>
    public sealed class AlarmTriggeredDialogModel
    {
        public AlarmTriggeredDialogModel(AlarmSetupEntity alarm, AlarmResult result, Brush alarmTypeBrush, string priceFormat)
        {
            // Only High reads as a high-limit hit; any other trigger type is shown as a low-limit
            // hit.
            bool high = result.AlarmType == AlarmTriggerType.High;

            Symbol = alarm.Symbol;
            AlarmType = high ? "High Limit Hit" : "Low Limit Hit";
            AlarmTypeBrush = alarmTypeBrush;
            // Condition GreaterOrEqual, price 25.5 and format "0.00" give "≥ 25.50".
            AlarmLimit = AlarmConditionText(alarm.Condition) + " " + alarm.AlarmPrice.ToString(priceFormat);
            LastPrice = result.TriggerPrice.ToString(priceFormat);
        }

        public string Symbol { get; }
        public string AlarmType { get; }
        public Brush AlarmTypeBrush { get; }
        public string AlarmLimit { get; }
        public string LastPrice { get; }
        /// <summary>
        /// An unlisted condition maps to an empty string, so the limit text then starts with a
        /// space.
        /// </summary>
        private static string AlarmConditionText(AlarmCondition condition) => condition switch
        {
            AlarmCondition.Less => "<",
            AlarmCondition.LessOrEqual => "≤",
            AlarmCondition.GreaterOrEqual => "≥",
            AlarmCondition.Greater => ">",
            _ => string.Empty,
        };
    }
}
