/*
 * Turns an alarm event into a toast row. It copies the alarm kind, symbol and price into
 * observable properties and loads the alerts icon. It titles the row by High or Low kind and
 * builds a short detail line from the symbol and price.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.Components;
using RalvoLio.DataClient.Notifications;

namespace caltaVan.UI.Notifications
{
    /// <summary>
    /// Toast row for alarm high/low alerts.
    /// </summary>
    public partial class AlarmNotificationToastViewModel : NotificationToastViewModel
    {
        [ObservableProperty]
        private AlarmEventKindEnum _alarmEventKind;

        [ObservableProperty]
        private decimal _alarmPrice;

        [ObservableProperty]
        private string _symbol = string.Empty;

        public AlarmNotificationToastViewModel(IAlarmEvent notification)
            : base(notification)
        {
            AlarmEventKind = notification.AlarmEventKind;
            // A null symbol becomes empty, so the blank check below never sees null.
            Symbol = notification.Symbol ?? string.Empty;
            AlarmPrice = notification.AlarmPrice;
            Icon = ComponentImages.LoadImageSource("Light.Alerts");

            // Alarm kinds other than High and Low leave Title as the base constructor set it.
            if (notification.AlarmEventKind == AlarmEventKindEnum.High)
            {
                Title = "Alarm High";
            }
            else if (notification.AlarmEventKind == AlarmEventKindEnum.Low)
            {
                Title = "Alarm Low";
            }

            // When the symbol is blank, DetailsText keeps whatever the base constructor set.
            if (!string.IsNullOrWhiteSpace(Symbol))
            {
                // The price shows up to four decimals with trailing zeros dropped, so 12.50 gives
                // "ABC @ 12.5". A zero price counts as absent, and only the symbol is shown.
                DetailsText = AlarmPrice != 0m
                    ? $"{Symbol} @ {AlarmPrice:0.####}"
                    : Symbol;
            }
        }
    }
}
