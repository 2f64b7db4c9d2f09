using BaseUtils;
using BaseUtils.RestHelpers;
using Newtonsoft.Json;
using System.Net;

namespace RalvoLio.Models.Login;
using Logging = BaseUtils.Logging;

/// <remarks>
/// This class needs to be thread safe.  It'll probably be used
/// in a singleton or static instance and called from multiple threads.
/// </remarks>
public class DalmeTixToken : IToken, IDisposable
{
    private const int RefreshFailureMax = 5;
    private const int RefreshCooldownSeconds = 1;

    private readonly object _refreshLock = new object();
    private readonly TimeSpan _tokenRefreshOverlap = TimeSpan.FromMinutes(3);
    private System.Threading.Timer? _refreshCheckTimer;

    private DateTime _lastRefreshAttempt = DateTime.MinValue;
    private TokenRefreshState _lastRefreshState = TokenRefreshState.Failure;
    private int _refreshFailureCount;
    private bool _tokenFinished;
    private bool _activated = false;
    private bool _disposed = false;

    /// <summary>
    /// This is a func that's expected to return the current
    /// server time no matter what time zone we're in.  
    /// </summary>
    [JsonIgnore]
    public Func<DateTime?>? GetServerTime { get; set; }

    /// <summary>
    /// This event will be fired when the token is finished being used.
    /// Subscribers should use this as a signal to login again.  
    /// </summary>
    /// <remarks>
    /// The length of time spent here can have a direct impact on the 
    /// amount of time a 3rd party API is blocked waiting for a response.
    /// Subscribers should do as little work as possible and immediately
    /// execute any heavy logic on a separate thread.
    /// </remarks>
    public event EventHandler? RefreshWithLoginEvent;


    /// <summary>
    /// This is the token property that we work with.  The value is stored
    /// as a TZToken which combines the raw string value with deserialized
    /// values that we need to worry about, such as expiration.
    /// </summary>
    public string JWTToken
    {
        get
        {
            // Before Activate, an expired token is returned as it is, with no refresh attempt.
            // After Activate, an empty string means the refresh did not produce an unexpired
            // token.
            if (_activated && Expired)
            {
                RefreshToken();
                if (Expired)
                    return string.Empty;
            }

            return TZToken.TokenAsString;
        }
        set
        {
            // This replaces the token without resetting failures or restarting the timer. Call
            // Activate for that.
            TZToken = new TZToken(value);
        }
    }

    public DateTime Expires
    {
        get => TZToken.TokenExpires;
        set => TZToken.TokenExpires = value;
    }

    public string EncryptedJWTToken { get; set; }


    public AvailableServers AvailableServers { get; set; }



    /// <summary>
    /// Server time is used when GetServerTime returns a value. Otherwise local UTC is used.
    /// </summary>
    private bool Expired => (GetServerTime?.Invoke() ?? DateTime.UtcNow) >= TZToken.TokenExpires;
    /// <summary>
    /// With a 12:00 expiry, refreshing becomes due at 11:57. The timer checks once a minute, so the
    /// first attempt lands between 11:57 and 11:58.
    /// </summary>
    private bool WithinRefreshOverlap => (GetServerTime?.Invoke() ?? DateTime.UtcNow) >= TZToken.TokenExpires - _tokenRefreshOverlap;


    public string Id => TZToken.Id;

    internal TZToken TZToken { get; set; }

    public string CustomerID => TZToken.Login;

    public DalmeTixToken(string token, string encryptedToken, AvailableServers availableServers)
    {
        // A null token leaves TZToken null until JWTToken is set.
        TZToken = token == null ? null : new TZToken(token);
        EncryptedJWTToken = encryptedToken;
        AvailableServers = availableServers;
    }

    /// <summary>
    /// Call this when a completely new token is received from somewhere
    /// and we're ready to start refreshing it.  This will start the refresh
    /// timer and allow new refresh requests to pass through.  
    /// </summary>
    /// <remarks>
    /// This token object can be passed around to several places and it's
    /// easiest to allow them all to use the same token.  However, if
    /// token A refreshes and returns token B then we should replace
    /// token A with B and reactivate ourselves.  
    /// </remarks>
    public void Activate()
    {
        lock (_refreshLock)
        {
            _activated = true;
            _refreshFailureCount = 0;
            _tokenFinished = false;
            StartRefreshTimer();
        }

        Logging.LogDebug(nameof(DalmeTixToken), nameof(Activate), $"Token Activated.  Expiration: {TZToken.TokenExpires}");
    }


    /// <summary>
    /// Tries to refresh the token.
    /// </summary>
    /// <remarks>
    /// This method is expected to be thread safe.  Multiple threads can call this method
    /// at the same time and only one thread will execute it at a time.  It will store
    /// the value of the last access so that threads can get the last result without
    /// re-executing the logic.
    /// 
    /// We won't allow refreshing again for at least 1 second.  That way, if several 
    /// threads call for refreshing one after the other, only one of them will really
    /// make the request, and the rest will use the stored value.  
    /// 
    /// The external lock of the method makes all this possible.  
    /// The lock means that only one thread will be executing the method
    /// at a time.  The check for 1 second means that a thread waiting
    /// for the lock can see if some other thread recently did an update
    /// and re-use that value.
    /// </remarks>
    private TokenRefreshState RefreshToken()
    {
        var state = TokenRefreshState.Failure;

        lock (_refreshLock)
        {
            Logging.LogDebug(nameof(DalmeTixToken), nameof(RefreshToken), $"Entered");

            // This check comes before the finished check. For one second after any attempt, every
            // caller gets the stored result, including a stored TokenFinished. The clock here is
            // always local UTC, even when GetServerTime is set.
            if (_lastRefreshAttempt + TimeSpan.FromSeconds(RefreshCooldownSeconds) > DateTime.UtcNow)
            {
                Logging.LogDebug(nameof(DalmeTixToken), nameof(RefreshToken), $"Called too soon, returning last value of {_lastRefreshState}");
                return _lastRefreshState;
            }

            if (_tokenFinished)
            {
                Logging.LogDebug(nameof(DalmeTixToken), nameof(RefreshToken), $"Token Already Finished. Exiting");
                return TokenRefreshState.TokenFinished;
            }

            var token = AsyncHelper.RunSync(() => RestHelper.PostAsync<DalmeTixToken>(RestOptions, "api/login/refreshtoken", null, TZToken.TokenAsString));

            if (token.IsSuccessful)
            {
                this.TZToken = new TZToken(token.Result.JWTToken);
                this.EncryptedJWTToken = token.Result.EncryptedJWTToken;

                state = TokenRefreshState.Success;
                // Activate takes _refreshLock again, which the same thread may do. It also
                // restarts the timer, so the next check comes 60 seconds after this success.
                Activate();
            }
            else
            {
                Logging.LogError($"{nameof(DalmeTixToken)}:{nameof(RefreshToken)}", $"Unable to refresh token.  {token.StatusCode} {token.Error?.Message ?? string.Empty}", token.Error?.Detail ?? string.Empty);
                _refreshFailureCount++;

                Logging.LogDebug(nameof(DalmeTixToken), nameof(RefreshToken), $"Refresh Failure Count {_refreshFailureCount}");

                // A 401 or 403 ends the token at once. Other failures end it only once it has
                // expired or five attempts in a row have failed. For example, failures one to four
                // on an unexpired token return Failure, and the fifth returns TokenFinished.
                if (token.StatusCode == HttpStatusCode.Forbidden || token.StatusCode == HttpStatusCode.Unauthorized ||
                    (Expired || _refreshFailureCount >= RefreshFailureMax))
                {
                    state = TokenRefreshState.TokenFinished;
                }
            }

            if (state != TokenRefreshState.Failure)
                _refreshFailureCount = 0;

            if (state == TokenRefreshState.TokenFinished)
            {
                _tokenFinished = true;
                StopRefreshTimer();
            }

            _lastRefreshAttempt = DateTime.UtcNow;
            _lastRefreshState = state;

        }

        // The event is raised only after the lock is released, so a slow subscriber never holds up
        // other threads waiting to refresh. Subscribers run on whichever thread hit the final
        // failure, which may be a timer thread.
        if (state == TokenRefreshState.TokenFinished)
            RefreshWithLoginEvent?.Invoke(this, EventArgs.Empty);

        Logging.LogDebug(nameof(DalmeTixToken), nameof(RefreshToken), $"Exiting: Returning {state}");
        return state;

    }

    private void OnRefreshCheckTimer(object? state)
    {
        if (WithinRefreshOverlap)
            RefreshToken();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    protected virtual void Dispose(bool disposing)
    {
        if (_disposed)
            return;

        if (disposing)
        {
            StopRefreshTimer();
        }

        _disposed = true;
    }

    private void StartRefreshTimer()
    {
        StopRefreshTimer();
        // The first tick comes after 60 seconds, then every 60 seconds. Stopping first keeps only
        // one timer alive.
        _refreshCheckTimer = new System.Threading.Timer(OnRefreshCheckTimer, null, 60 * 1000, 60 * 1000);
    }
    private void StopRefreshTimer()
    {
        // Change stops further ticks from being scheduled. A callback that is already running may
        // still finish.
        _refreshCheckTimer?.Change(Timeout.Infinite, Timeout.Infinite);
        _refreshCheckTimer?.Dispose();
        _refreshCheckTimer = null;
    }

    private static RestOptions RestOptions { get; } = new RestOptions(ApiUrls.LoginUrl, null);
}
