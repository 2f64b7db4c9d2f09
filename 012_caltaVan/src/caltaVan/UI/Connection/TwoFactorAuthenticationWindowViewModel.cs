/*
 * Holds the code text and remember-device flag that the dialog binds to. The toolkit generates the
 * change-notifying SecurityCode and RememberDevice properties from these fields.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace caltaVan.UI.Connection
{
    public partial class TwoFactorAuthenticationWindowViewModel : ObservableObject
    {
        [ObservableProperty]
        private string _securityCode = string.Empty;

        public bool IsCodeValid => SecurityCode.Trim().Length == 6;

        [ObservableProperty]
        private bool _rememberDevice;
    }
}
