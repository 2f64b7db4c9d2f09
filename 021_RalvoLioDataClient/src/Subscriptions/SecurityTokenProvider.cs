/*
 * Holds the current login token in a BehaviorSubject, so subscribers get the latest token at once
 * and each replacement afterwards. Setting a token disposes the previous one, publishes the new
 * value (null included), optionally shortens its expiry from configuration, then activates it.
 */
using System;
using System.Reactive.Subjects;
using BaseUtils;
using MktDataProtocol;
using RalvoLio.Models.Login;

namespace RalvoLio.DataClient.Subscriptions
{
    using Logging = BaseUtils.Logging;

    public class SecurityTokenProvider : ISecurityTokenProvider, ITokenProvider
    {
        private readonly BehaviorSubject<DalmeTixToken> _behavior = new(null);

        public DalmeTixToken SecurityToken
        {
            get => _behavior.Value;
            set
            {
                var existing = _behavior.Value;
                // Assigning the same instance again skips disposal, so the current token is never
                // disposed.
                if (existing is not null && existing != value)
                {
                    existing.Dispose();
                }
                // Subscribers are notified before the expiry override and Activate run.
                _behavior.OnNext(value);
                if (value is null)
                    return;
                var forceExpire = ConfigUtils.GetConfigString(ExpirationConfigKey, null);
                // E.g. a value of 5 makes the token expire five minutes from now; a value that
                // does not parse is ignored.
                if (!string.IsNullOrEmpty(forceExpire) && int.TryParse(forceExpire, out var forceMinutes))
                {
                    Logging.Log(nameof(SecurityTokenProvider), nameof(SecurityToken), $"Forcing Token Refresh in {forceMinutes} minutes.", true);
                    value.Expires = DateTime.UtcNow.AddMinutes(forceMinutes);
                }
                value.Activate();
            }
        }
        private const string ExpirationConfigKey = "ForceExpireTokenMinutes";

        public IObservable<DalmeTixToken> SecurityTokenObservable => _behavior;

        /// <summary>
        /// Empty rather than null when no token is set.
        /// </summary>
        public string Jwt => SecurityToken?.JWTToken ?? string.Empty;
    }
}
