/*
 * Holds the bindable state of one connection entry: status, status text, a speed summary, a pin
 * flag and a matching status brush. Apply sets all of them together.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Windows.Media;

namespace caltaVan.UI.ConnectionInfo
{
    public partial class ConnectionInfoElementViewModel : ObservableObject
    {
        [ObservableProperty]
        private ConnectionInfoStatus _status;

        [ObservableProperty]
        private string _statusText = "Disconnected";

        [ObservableProperty]
        private string _summaryText = "—";

        [ObservableProperty]
        private bool _isPinned;

        [ObservableProperty]
        private Brush _statusBrush = Brushes.IndianRed;

        public void Apply(ConnectionInfoStatus status, string statusText, double speedKbps, bool isPinned)
        {
            Status = status;
            StatusText = statusText;
            // Speed is shown with two decimals, so 12.345 becomes "12.35 kbps". Until Apply runs,
            // the summary shows the dash placeholder.
            SummaryText = $"{speedKbps:0.00} kbps";
            IsPinned = isPinned;
            StatusBrush = ConnectionInfoBrushes.ForStatus(status);
        }
    }
}
