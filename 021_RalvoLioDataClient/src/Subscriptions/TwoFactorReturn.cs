/*
 * Carries a user's two-factor code entry and remember-device choice.
 */
namespace RalvoLio.DataClient.Subscriptions
{
    public class TwoFactorReturn
    {
        public bool CodeEntered { get; set; }
        public string Code { get; set; }
        public bool RememberDevice { get; set; }
    }
}
