/*
 * Sets the timing of SignalR's automatic reconnects. While the subscription manager still reports
 * itself connected, the first retry starts at once and each later retry waits a configured number
 * of milliseconds. Otherwise it stops reconnecting.
 */
using BaseUtils;

using Microsoft.AspNetCore.SignalR.Client;

using RalvoLio.DataClient.Subscriptions;

namespace RalvoLio.DataClient.SignalR
{
    using Logging = BaseUtils.Logging;

    public class ReconnectPolicy : IRetryPolicy
    {
        private readonly SubscriptionManager _subscriptionManager;

        public ReconnectPolicy(SubscriptionManager subscriptionManager)
        {
            _subscriptionManager = subscriptionManager;
        }
        public TimeSpan? NextRetryDelay(RetryContext retryContext)
        {
            if (_subscriptionManager.Connected)
            {
                string message = $"Reconnecting attempt {retryContext.PreviousRetryCount}, after {retryContext.ElapsedTime}";
                Logging.LogInfo("Info", "SignalR:ReconnectPolicy", message, true);
                Console.WriteLine(message);
                // PreviousRetryCount is zero on the first attempt, so the first reconnect has no
                // delay.
                if (retryContext.PreviousRetryCount == 0) return TimeSpan.FromSeconds(0);
                // The delay is read from config on every retry, with "500" as the default string,
                // and is used as milliseconds.
                return TimeSpan.FromMilliseconds(ConvertUtils.ToDouble(ConfigUtils.GetConfigString("MillisecondsBetweenReconnectAttemptsForSignalR", "500"), 0d));
            }
            Logging.LogInfo("Info", "SignalR:ReconnectPolicy", $"stopping reconnect attempt", true);
            // A null delay tells the SignalR client to stop retrying, so the connection closes
            // instead of trying again.
            return null;
        }
    }
}
