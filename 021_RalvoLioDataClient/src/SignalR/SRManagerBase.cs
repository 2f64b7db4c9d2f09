/*
 * Keeps one SignalR hub connection per subclass, built on demand from a URL, a token and headers
 * from the subscription manager, and timeout settings. The connection lives in a Lazy that is
 * swapped for a fresh one whenever the current connection turns out to be disposed, so Connection
 * always reads through the current Lazy. Connect loops until StartAsync succeeds or the manager is
 * disposed. FireWhenConnected runs a callback at once when connected; otherwise it forces a
 * disconnect/connect cycle through ManageReconnect and waits on a reset event that OnStateChanged
 * sets only in the Connected state. Subclasses register hub handlers in InitializeCallbacks and
 * react through OnConnected and OnDisconnected.
 */
using System.Net.Http;
using System.Runtime.CompilerServices;
using BaseUtils;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using RalvoLio.DataClient.Subscriptions;

namespace RalvoLio.DataClient.SignalR;

using Logging = BaseUtils.Logging;
using RestHelpers = BaseUtils.RestHelpers;

/// <summary>
/// Dispose sets a flag that the connection factory, Connect and OnStateChanged all check, so no new
/// connection is built and the event is not touched after disposal starts.
/// </summary>
public abstract class SRManagerBase : IDisposable
{
    /// <summary>
    /// Chooses the SignalR client log level: Trace when true, Warning when false.
    /// </summary>
    private readonly bool _traceLogging;
    /// <summary>
    /// Static, so one handler factory is shared by every manager instance of every subclass.
    /// </summary>
    private static Func<HttpMessageHandler>? _messageHandlerFactoryFunc;
    /// <summary>
    /// Replaced by InitializeNewLazy. Its value is null when the factory runs after disposal has
    /// begun.
    /// </summary>
    private Lazy<HubConnection> _connection;
    private TimeSpan _timeoutInterval;
    private TimeSpan _keepAliveInterval;

    /// <summary>
    /// Upper bound on attempts per FireWhenConnected call.
    /// </summary>
    private const int _allowedRetries = 3;
    /// <summary>
    /// Set while ManageReconnect runs, so OnClosed does not start its own Connect while that
    /// deliberate Disconnect is closing the connection.
    /// </summary>
    private bool _reconnecting = false;
    private bool _disposing = false;
    /// <summary>
    /// Signaled only while the last observed state is Connected; FireWhenConnected blocks on it.
    /// </summary>
    private readonly ManualResetEventSlim _connectedEvent = new(false);
    /// <summary>
    /// Default per-attempt wait in FireWhenConnected when the caller passes no timeout.
    /// </summary>
    private readonly TimeSpan _connectionWait = TimeSpan.FromSeconds(5); //we wait for reconnection
    /// <summary>
    /// Pause before each FireWhenConnected attempt.
    /// </summary>
    private readonly TimeSpan _retryWait = TimeSpan.FromSeconds(0.1);
        /// <summary>
        /// Called from Initialize once per built connection, before the reconnect/closed handlers
        /// are attached; subclasses register their hub method handlers here.
        /// </summary>
        protected abstract void InitializeCallbacks(HubConnection hubConnection);

        public static void HttpMessageHandlerFactory(Func<HttpMessageHandler> httpMessageHandlerFunc)
        {
            _messageHandlerFactoryFunc = httpMessageHandlerFunc;
        }

        /// <summary>
        /// Log source tag, e.g. "SignalR:SRNewsManager" for the news subclass.
        /// </summary>
        protected string ValueForLogging => $"SignalR:{GetType().Name}";

        public SubscriptionManager SubscriptionManager { get; }

        public HubConnection Connection => _connection.Value;

        /// <summary>
        /// Read on every call, so the access token provider below always hands SignalR the current
        /// JWT rather than one captured at build time.
        /// </summary>
        public string CurrentToken => SubscriptionManager.SecurityTokenProvider.Jwt;

        public string Url { get; set; }

        /// <summary>
        /// Cleared by InitializeNewLazy and set by Initialize, so each new connection gets its
        /// callbacks and events exactly once.
        /// </summary>
        public bool Initialized { get; private set; } = false;

        /// <summary>
        /// Only prepares the Lazy; no connection is built or started until Connection is first
        /// read.
        /// </summary>
        protected SRManagerBase(SubscriptionManager subscriptionManager, string url, bool traceLogging, TimeSpan timeoutInterval, TimeSpan keepAliveInterval)
        {
            SubscriptionManager = subscriptionManager ?? throw new ArgumentNullException(nameof(subscriptionManager));
            _timeoutInterval = timeoutInterval;
            _keepAliveInterval = keepAliveInterval;
            _traceLogging = traceLogging;
            Logging.LogDebug("Debug", ValueForLogging, $"CTOR url:{url} traceLogging:{traceLogging}");
            Url = url;

            InitializeNewLazy();
        }

        private IHubConnectionBuilder CreateHubConnectionBuilder(bool traceLogging)
        {
            // The server timeout must exceed zero. Payloads use camel-case names and drop null
            // values, and automatic reconnects follow ReconnectPolicy.
            var settings = new HubConnectionBuilder()
                .WithServerTimeout(_timeoutInterval) //this cannot be set to TimeSpan.Zero
                .WithKeepAliveInterval(_keepAliveInterval)
                .AddNewtonsoftJsonProtocol(options =>
                {
                    options.PayloadSerializerSettings.ContractResolver = RestHelpers.JsonSerializerSettingsResolver.GetCamelCasePropertyNamesContractResolver.Invoke();
                    options.PayloadSerializerSettings.NullValueHandling = NullValueHandling.Ignore;
                }).WithAutomaticReconnect(new ReconnectPolicy(SubscriptionManager))
                .WithUrl(Url, options =>
                {
                    options.AccessTokenProvider = () => Task.FromResult(CurrentToken);

                    options.Headers.Add("AppVersion", RestHelpers.RestHelper.UserAgent);
                    options.Headers.Add("CustomerId", SubscriptionManager.CustomerID);
                    // The custom handler is hooked in only when a static factory was registered;
                    // each handler it creates has its type logged.
                    if (_messageHandlerFactoryFunc != null)
                    {
                        options.HttpMessageHandlerFactory = handler =>
                        {
                            var result = _messageHandlerFactoryFunc.Invoke();
                            Logging.LogInfo("Info", ValueForLogging, $"HttpMessageHandler:{result.GetType()}");
                            return result;
                        };
                    }
                })
                .ConfigureLogging(builder =>
                {
                    // Providers are cleared first, so SignalR client logs go only to
                    // SignalRLoggerProvider, filtered to the level chosen here.
                    var newLogLevel = traceLogging ? LogLevel.Trace : LogLevel.Warning;
                    builder.ClearProviders();
                    builder.AddProvider(new SignalRLoggerProvider(ValueForLogging));
                    builder.SetMinimumLevel(newLogLevel);
                    builder.AddFilter("Microsoft.AspNetCore.SignalR", newLogLevel);
                    builder.AddFilter("Microsoft.AspNetCore.Http.Connections", newLogLevel);
                });
            return settings;
        }

        private void InitializeNewLazy()
        {
            // The old connection's handlers are detached and the connection disposed before the
            // Lazy is replaced, and Initialized is reset so the next connection gets callbacks.
            DisposeConnectionWithEvents();
            Initialized = false;
            _connection = new Lazy<HubConnection>(() =>
            {
                // Once disposal has begun, no connection is built; IsConnectionCreated treats the
                // null value as no connection.
                if (_disposing) return null;
                var connectionBuilder = CreateHubConnectionBuilder(_traceLogging);
                ModifyHubConnectionBuilder(connectionBuilder);
                var hubConnection = connectionBuilder.Build();
                Initialize(hubConnection);
                return hubConnection;
            }, LazyThreadSafetyMode.ExecutionAndPublication);
        }

        /// <summary>
        /// Drives _connectedEvent from the state: Connected sets it, and any other state resets it
        /// so waiters block.
        /// </summary>
        private void OnStateChanged(HubConnectionState state)
        {
            if (_disposing) return;
            if (state == HubConnectionState.Connected)
                _connectedEvent.Set();
            else
                _connectedEvent.Reset();
        }

        private void Initialize(HubConnection hubConnection)
        {
            if (Initialized) return;
            Initialized = true;
            InitializeCallbacks(hubConnection);
            SetupEvents(hubConnection);
        }

        protected virtual void ModifyHubConnectionBuilder(IHubConnectionBuilder connectionBuilder)
        {
        }

        /// <summary>
        /// Detaching first means a repeated call does not subscribe the same handlers twice.
        /// </summary>
        protected virtual void SetupEvents(HubConnection hubConnection)
        {
            DisconnectEvents(hubConnection);

            hubConnection.Reconnecting += OnReconnecting;
            hubConnection.Closed += OnClosed;
            hubConnection.Reconnected += OnReconnected;
        }

        private void DisconnectEvents(HubConnection hubConnection)
        {
            hubConnection.Reconnecting -= OnReconnecting;
            hubConnection.Closed -= OnClosed;
            hubConnection.Reconnected -= OnReconnected;
        }

        private Task OnReconnected(string arg)
        {
            OnStateChanged(Connection.State);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Restarts the connection only when the close was not caused by ManageReconnect and the
        /// subscription manager still wants to be connected.
        /// </summary>
        private Task OnClosed(Exception? exception)
        {
            OnStateChanged(Connection.State);
            if (!_reconnecting)
            {
                Logging.LogWarn("Warning", ValueForLogging, "Connection.Closed:" + exception?.Message + " " + exception?.StackTrace);
                if (SubscriptionManager.Connected)
                    Connect();
            }
            return Task.CompletedTask;
        }

        private Task OnReconnecting(Exception? exception)
        {
            OnStateChanged(Connection.State);
            Logging.LogWarn("Warning", ValueForLogging, "Connection.Reconnecting:" + exception?.Message + " " + exception?.StackTrace);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns early when no connection exists, so it never builds one. Stop failures are
        /// logged or ignored, so OnDisconnected and the event reset still run.
        /// </summary>
        public async Task Disconnect()
        {
            var disconnectTask = Task.CompletedTask;
            try
            {
                if (IsConnectionCreated == false)
                    return;
                //we are closing indefinitely
                try
                {
                    disconnectTask = Connection.StopAsync();
                    await disconnectTask;
                }
                catch (ObjectDisposedException)
                {
                    //ignore
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                }

                OnDisconnected();
                OnStateChanged(Connection.State);
            }
            catch (ObjectDisposedException)
            {
                //ignore
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }

            Logging.Log("SRManagerBase", "Disconnect", $"DisconnectTask: {disconnectTask.Status} CurrentState: {Connection.State}");
        }
        protected virtual void OnConnected()
        {
        }

        protected virtual void OnDisconnected()
        {
        }

        /// <summary>
        /// Starts the connection when it is disconnected, retrying until it is established or the manager is disposed.
        /// </summary>
        public virtual async Task Connect()
        {
            // Each pass either starts the connection, gives up because of disposal or a
            // non-Disconnected state, or falls through to the 250 ms delay and tries again.
            while (true)
            {
                try
                {
                    if (_disposing) break; //here we must check _disposing
                    // Only a Disconnected connection is started; Connecting, Connected or
                    // Reconnecting ends the loop.
                    if (Connection.State != HubConnectionState.Disconnected) break;

                    Logging.LogWarn("Warning", ValueForLogging, $"Connect {GetType().Name} {Url}");
                    await Connection.StartAsync();
                    OnStateChanged(Connection.State);
                    OnConnected();
                    break;
                }
                catch (ObjectDisposedException)
                {
                    //may happen when trying to connect after losing network connection for some time - so we reset the connection
                    if (_disposing) break;//this happens if Disconnect is called earlier
                    Logging.LogWarn("Warning", ValueForLogging, $"connection disposed. initializing new {GetType().Name} {Connection.State} {Url}");
                    // The next pass reads Connection from the new Lazy, which builds and
                    // initializes a fresh connection.
                    InitializeNewLazy();
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                    Logging.LogWarn("Warning", ValueForLogging, $"Re-Connect {GetType().Name} {Connection.State} {Url}");
                }

                await Task.Delay(TimeSpan.FromMilliseconds(250));
            }
        }

        public bool IsConnected()
        {
            // IsConnectionCreated is checked first so that asking never builds a connection.
            return IsConnectionCreated && Connection.State == HubConnectionState.Connected;
        }

        /// <summary>
        /// Returns default when the connection cannot be reached. A timed-out wait breaks out at
        /// once, so only exceptions lead to further attempts, up to three. The exception filters
        /// apply only while not connected, so exceptions thrown by the callback itself reach the
        /// caller.
        /// </summary>
        public async Task<T?> FireWhenConnected<T>(Func<HubConnection, Task<T?>> withValidConnection, TimeSpan timeout = default, [CallerMemberName] string callingMethodName = "") where T : class
        {
            if (IsConnected()) return await withValidConnection(Connection);
            if (timeout == default) timeout = _connectionWait;
            // Runs on the thread pool because the loop blocks on _connectedEvent.Wait.
            return await Task.Run(async () =>
            {
                for (var i = 0; i < _allowedRetries; i++)
                {
                    var connected = false;
                    try
                    {
                        await Task.Delay(_retryWait);
                        await ManageReconnect(callingMethodName);
                        connected = _connectedEvent.Wait(timeout);
                        if (connected)
                            return await withValidConnection(Connection);
                        break;
                    }
                    catch (ObjectDisposedException) when (!connected)
                    {
                        //ignore
                    }
                    catch (Exception ex) when (!connected)
                    {
                        Logging.LogException(ex);
                    }
                }

                return default;
            });
        }


        /// <summary>
        /// Unlike the generic overload, a timed-out wait moves on to the next attempt. Worst case
        /// with the defaults: three times (0.1 s plus the reconnect plus 5 s).
        /// </summary>
        public async Task FireWhenConnected(Func<HubConnection, Task> withValidConnection, TimeSpan timeout = default, [CallerMemberName] string callingMethodName = "")
        {
            if (IsConnected())
            {
                await withValidConnection(Connection);
                return;
            }
            if (timeout == default) timeout = _connectionWait;
            await Task.Run(async () =>
            {
                for (var i = 0; i < _allowedRetries; i++)
                {
                    var connected = false;
                    try
                    {
                        await Task.Delay(_retryWait);
                        await ManageReconnect(callingMethodName);
                        connected = _connectedEvent.Wait(timeout);
                        if (connected)
                        {
                            await withValidConnection(Connection);
                            return;
                        }
                    }
                    catch (ObjectDisposedException) when (!connected)
                    {
                        //ignore
                    }
                    catch (Exception ex) when (!connected)
                    {
                        Logging.LogException(ex);
                    }
                }
            });
        }

        /// <summary>
        /// Skipped when the user is logged out, the subscription manager is not connected, or a
        /// reconnect is already under way. The flag is cleared in finally even when Disconnect or
        /// Connect throws.
        /// </summary>
        private async Task ManageReconnect(string callingMethodName)
        {
            try
            {
                if (!SubscriptionManager.UserLoggedIn) return;
                if (!SubscriptionManager.Connected) return; //we don't have to reconnect when they don't want to reconnect       
                if (_reconnecting || Connection.State == HubConnectionState.Reconnecting) return;
                _reconnecting = true;

                await Disconnect();
                await Connect();
            }
            finally
            {
                _reconnecting = false;
            }
        }

        /// <summary>
        /// Idempotent. _disposing is set before anything else so the Lazy factory, Connect and
        /// OnStateChanged stop acting, and the event is disposed last.
        /// </summary>
        public void Dispose()
        {
            if (_disposing) return;
            _disposing = true;

            DisposeConnectionWithEvents();

            OnDisconnected();
            _connectedEvent?.Dispose();
        }

        /// <summary>
        /// Any exception during detach or dispose is swallowed.
        /// </summary>
        private void DisposeConnectionWithEvents()
        {
            try
            {
                if (IsConnectionCreated == false) return; //so that we don't create a new connection
                Logging.LogInfo(ValueForLogging, "Dispose", "Connection");
                DisconnectEvents(_connection.Value);
                _connection.Value.DisposeAsync();
            }
            catch
            {
                //ignore
            }
        }

        /// <summary>
        /// True only when the current Lazy has run its factory and produced a non-null connection.
        /// </summary>
        private bool IsConnectionCreated
        {
            get
            {
                if (_connection == null) return false;
                if (!_connection.IsValueCreated) return false;
                if (_connection.Value == null) return false;
                return true;
            }
        }
    }
