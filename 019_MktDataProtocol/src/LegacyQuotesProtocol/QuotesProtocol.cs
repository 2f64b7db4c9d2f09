/*
 * One client runs one TCP line at a time. Login stores the config and calls Connect, which claims
 * the connecting flag under _sendLock and starts ConnectAndRead on a pool task. That task opens
 * the socket, swaps in a fresh ProtocolStreamHandler, sends the logon and reads until the line
 * ends; it then closes the line and reports any loss to the subscription manager. Parsed messages
 * come back through OnMessage, which updates local state (login flag, latency, clock, exchange
 * names, pending chart loads), raises the older events and forwards the message. Send and the
 * connection state share _sendLock, so writes from any thread go out whole.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using BaseUtils;
using BaseUtils.Interfaces;
using BaseUtils.RestHelpers;
using RalvoLio.DataClient.Interfaces;
using RalvoLio.DataClient.Locator;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Enums;
using Sessions;
using MessageType = RalvoLio.Models.DataClient.Types.MessageType;

namespace MktDataProtocol.LegacyQuotesProtocol
{
    /// <summary>
    /// The client of the market-data server: a socket to the host and port of its QuotesConfig,
    /// logon with the user's password or security token, a reader thread that feeds
    /// ProtocolStreamHandler, and the requests the client sends. Session messages (ping, time,
    /// exchanges, charts) are answered here; every message then goes on to ProtocolEvents (the
    /// subscription manager) and to the events of the older windows.
    /// </summary>
    public class QuotesProtocol : IConnection, ISubscriptionClient, IProtocolEvents, IConnectionMetrics
    {
        /// <summary>
        /// Sent as the version in every logon form that SendLogin builds, including the argument to
        /// the Authentication constructor.
        /// </summary>
        public const uint ProtocolVersion = 1;

        /// <summary>
        /// Members take the values 0 (GetDataServers) to 5 (RedirectAll) in declaration order, and
        /// Request_LoadBalancer_MNG sends that number as the one-byte cmdCode, so reordering or
        /// inserting members changes what the server receives.
        /// </summary>
        public enum LoadBalancerCommand : byte
        {
            GetDataServers,
            GetUserList,
            DisconnectUser,
            DisconnectServerUsers,
            RedirectUser,
            RedirectAll
        }

        /// <summary>
        /// Handler types for the events below. OnMessage raises each event for its message type
        /// before it forwards the same message to ProtocolEvents, so these handlers see the message
        /// first and on the thread that called OnMessage.
        /// </summary>
        public delegate void Delegate_ProtocolOldSymbolMessage(Symbol symbol);
        public delegate void Delegate_ProtocolOldSymbolSearchResultsMessage(SymbolSearchResults symbolSearchResults);
        public delegate void Delegate_ProtocolOldShortQuoteResponseMessage(ShortQuoteResponse shortQuoteResponse);
        public delegate void Delegate_ProtocolOldShortLocateMessage(ShortLocate shortLocate);
        public delegate void Delegate_ProtocolOldBranchListMessage(BranchList branchList);
        public delegate void Delegate_ProtocolOldEntitledAcNoMessage(EntitledAcNo entitledAcNo);
        public delegate void Delegate_ProtocolEntitledAccountsMessage(EntitledAccounts accounts);
        public delegate void Delegate_ProtocolOldLoadBalancerManMessage(LoadBalancerMan loadBalancerMan);

        public event Delegate_ProtocolOldSymbolMessage OnProtocolOldSymbolMessage;
        public event Delegate_ProtocolOldSymbolSearchResultsMessage OnProtocolOldSymbolSearchResultsMessage;
        public event Delegate_ProtocolOldShortQuoteResponseMessage OnProtocolOldShortQuoteResponseMessage;
        public event Delegate_ProtocolOldShortLocateMessage OnProtocolOldShortLocateMessage;
        public event Delegate_ProtocolOldBranchListMessage OnProtocolOldBranchListMessage;
        public event Delegate_ProtocolOldEntitledAcNoMessage OnProtocolOldEntitledAcNoMessage;
        public event Delegate_ProtocolEntitledAccountsMessage OnProtocolEntitledAccountsMessage;
        public event Delegate_ProtocolOldLoadBalancerManMessage OnProtocolOldLoadBalancerManMessage;
        /// <summary>
        /// Raised only by DoRiskServerBranchesReceived; no case in OnMessage raises it.
        /// </summary>
        public event EventHandler RiskServerBranchesReceived;

        #region settings shared by all connections

        /// <summary>
        /// With no data for this long the link is taken as dead and closed, unless the data server
        /// said it throttles reads (SocketDelayReadDisconnectDisabledByDataServer). 0 turns it off.
        /// </summary>
        public static int Six6SecondZPDisconnectMSec { get; set; } = 6000;
        /// <summary>
        /// These flags are static, so every client in the process reads the same values; ReadLoop
        /// rereads SocketDelayReadDisconnectDisabledByDataServer before every read.
        /// </summary>
        public static bool DataServerSupportsThrottleMetrics { get; set; }
        public static bool ConnectionIsDynamicallyThrottled { get; set; }
        public static bool SocketDelayReadDisconnectDisabledByDataServer { get; set; }
        /// <summary>
        /// A read-only mirror of DataServerSupportsThrottleMetrics; setting that flag changes this
        /// one as well.
        /// </summary>
        public static bool ReportThrottleMetrics => DataServerSupportsThrottleMetrics;
        /// <summary>
        /// Whether account data comes from the accounts API rather than this protocol.
        /// </summary>
        public static bool UsesAccountsAPI { get; set; }
        /// <summary>
        /// Built once when the type is first used, from the RiskServerUrl config entry with an
        /// empty string as the default passed to the lookup; assigning a new value replaces it for
        /// every client.
        /// </summary>
        public static RestOptions RiskServerRestOptions { get; set; } = new RestOptions(ConfigUtils.GetConfigString("RiskServerUrl", string.Empty));

        #endregion

        /// <summary>
        /// Guards the socket, the stream, the handler swap and the connection flags. It also
        /// serializes Send, so two threads never interleave the bytes of different messages on the
        /// stream.
        /// </summary>
        private readonly object _sendLock = new object();
        /// <summary>
        /// Exchange names by id, filled from MktInfo messages and read by GetExchange; the
        /// dictionary is concurrent because the reader task writes to it while other threads read.
        /// </summary>
        private readonly ConcurrentDictionary<uint, string> _exchanges = new ConcurrentDictionary<uint, string>();
        /// <summary>
        /// Chart loads still waiting for bars, keyed by the id LoadChartBars assigned (1 to 255);
        /// an entry leaves when its answer ends or when Close drains them all.
        /// </summary>
        private readonly ConcurrentDictionary<uint, ChartRequest> _chartRequests = new ConcurrentDictionary<uint, ChartRequest>();
        private TcpClient _client;
        private NetworkStream _stream;
        private ProtocolStreamHandler _handler;
        private bool _shouldConnect = true;
        /// <summary>
        /// Counter behind the chart request ids; it advances through Interlocked, so concurrent
        /// LoadChartBars calls get different values.
        /// </summary>
        private int _chartRequestId;
        /// <summary>
        /// Sequence of the last ping sent; OnMessage measures latency only for an echo that carries
        /// exactly this value.
        /// </summary>
        private uint _pingSequence;
        /// <summary>
        /// Counts from handlers already replaced by a reconnect, kept so that RxBytes and MsgsIn do
        /// not fall back when a new handler starts.
        /// </summary>
        private long _earlierRxBytes;
        private long _earlierMsgsIn;

        public IConnectionConfig Config { get; private set; }
        /// <summary>
        /// Where each message goes after this client has handled it: the subscription manager.
        /// </summary>
        public IProtocolEvents ProtocolEvents { get; set; }
        public bool Connected { get; private set; }
        public bool ConnectingOrConnected { get; private set; }
        /// <summary>
        /// Set when the server's Welcome arrives and cleared by Close, so it stays false between
        /// opening the socket and the Welcome.
        /// </summary>
        public bool UserLoggedIn { get; private set; }
        public DateTime UtcConnectTime { get; private set; }
        /// <summary>
        /// Starts as the local clock and is replaced by the server's time once a Time or TimeEx
        /// message arrives.
        /// </summary>
        public DateTime CurrentTime { get; set; } = DateTime.Now;
        /// <summary>
        /// Counted inside Send under the lock, and only for writes that completed.
        /// </summary>
        public long TxBytes { get; private set; }
        /// <summary>
        /// Received bytes and messages over all lines of this client: the lines before the current
        /// one plus what the current line's handler has read.
        /// </summary>
        public long RxBytes => _earlierRxBytes + (_handler?.RxBytes ?? 0);
        /// <summary>
        /// Example: a first line handles 500 messages and then reconnects; the 500 move into
        /// _earlierMsgsIn, and the new handler's count adds on top.
        /// </summary>
        public long MsgsIn => _earlierMsgsIn + (_handler?.RxPackets ?? 0);
        public long MsgsOut { get; private set; }
        /// <summary>
        /// Round trip of the last ping this client sent, in milliseconds.
        /// </summary>
        public double LatencyMs { get; private set; }

        #region connection

        /// <summary>
        /// The config is stored before connecting because ConnectAndRead and SendLogin read it.
        /// When a connection is already up or starting, Connect returns at once and the new config
        /// applies only to the next connection.
        /// </summary>
        public void Login(IConnectionConfig config)
        {
            Config = config;
            _shouldConnect = true;
            Connect();
        }

        /// <summary>
        /// With false the line is closed and stays closed. With true a connection starts only if
        /// Login has already supplied a config and no connection is running.
        /// </summary>
        public void SetShouldConnect(bool ready)
        {
            _shouldConnect = ready;
            if (!ready)
                Close();
            else if (Config != null && !ConnectingOrConnected)
                Connect();
        }

        /// <summary>
        /// _shouldConnect is cleared before Close so that the reader task's catch and finally see a
        /// wanted disconnect and report neither a failure nor a loss.
        /// </summary>
        public void Disconnect()
        {
            _shouldConnect = false;
            Close();
        }

        /// <summary>
        /// Checking and setting ConnectingOrConnected under the lock lets only one caller start
        /// ConnectAndRead. Every other caller returns, as does any call while _shouldConnect is
        /// false.
        /// </summary>
        private void Connect()
        {
            lock (_sendLock)
            {
                if (ConnectingOrConnected || !_shouldConnect)
                    return;
                ConnectingOrConnected = true;
            }
            // The connection and its read loop run on a thread-pool task, so Connect returns
            // before the socket is open.
            Task.Run(ConnectAndRead);
        }

        private void ConnectAndRead()
        {
            string failure = null;
            try
            {
                string host = Config.FullHostName;
                Logging.Log("Connection", "QuotesProtocol", $"Connecting to {host}:{Config.DataServerPort1}");
                // NoDelay turns off Nagle's algorithm, so small messages such as pings leave
                // without waiting to be batched.
                var client = new TcpClient { NoDelay = true };
                // A refused or unreachable host throws here, before Connected is set, so the catch
                // records the exception's message as the failure.
                client.Connect(host, Config.DataServerPort1);
                lock (_sendLock)
                {
                    _client = client;
                    _stream = client.GetStream();
                    // Folding the old handler's counts in before it is replaced keeps RxBytes and
                    // MsgsIn cumulative across reconnects.
                    _earlierRxBytes += _handler?.RxBytes ?? 0;
                    _earlierMsgsIn += _handler?.RxPackets ?? 0;
                    // Each line gets a new parser that is given this client, so no partly parsed
                    // bytes from an earlier line remain.
                    _handler = new ProtocolStreamHandler(256, 256, 1024, this, ProtocolParserType.CLIENT);
                    Connected = true;
                    UtcConnectTime = DateTime.UtcNow;
                }
                // The logon is the first message on the line because it is sent before the read
                // loop starts.
                SendLogin();
                ReadLoop(client.GetStream());
            }
            catch (Exception ex)
            {
                Logging.Log("Connection", "QuotesProtocol", $"Connection lost: {ex.Message}");
                // A line the user's Disconnect closed is no failure.
                if (!Connected && _shouldConnect)
                    failure = ex.Message;
            }
            finally
            {
                // A live line that ends without the user's Disconnect is reported as the
                // connection's status (the manager's state goes Disconnected, its status listeners
                // hear it) and then as lost; a line that could not be opened, with its reason, as
                // the connection's status.
                bool lost = Connected && _shouldConnect;
                // Close clears Connected, which is why lost is computed before this call. Close
                // also completes any pending chart loads with the bars they already hold.
                Close();
                // Status and loss reports go only to a ProtocolEvents that is an
                // ISubscriptionManager; with any other value, or none, nothing is reported.
                var manager = ProtocolEvents as RalvoLio.Models.DataClient.ISubscriptionManager;
                if (lost)
                {
                    manager?.UpdateConnectionStatus("Connection lost");
                    manager?.RaiseOnLostConnection();
                }
                else if (failure != null)
                    manager?.UpdateConnectionStatus(failure);
            }
        }

        /// <summary>
        /// Reading ends when Connected turns false, the peer closes (a read of 0 bytes) or the
        /// handler returns false. A read timeout, or a socket closed by Close, throws an exception
        /// that ConnectAndRead catches.
        /// </summary>
        private void ReadLoop(NetworkStream stream)
        {
            // One 64 KiB buffer is reused for every read; the handler is given only the count of
            // bytes that read returned.
            byte[] buffer = new byte[64 * 1024];
            while (Connected)
            {
                // Set before every read so that changes to the static settings apply on the next
                // read. Example: with 6000 and the server flag false, a line silent for 6 s throws
                // and is closed; with 0, or with the flag true, reads wait without limit.
                stream.ReadTimeout = Six6SecondZPDisconnectMSec > 0 && !SocketDelayReadDisconnectDisabledByDataServer ? Six6SecondZPDisconnectMSec : Timeout.Infinite;
                int read = stream.Read(buffer, 0, buffer.Length);
                if (read <= 0)
                    break;
                // The parsing status is discarded; only the true or false result decides whether
                // reading goes on.
                if (!_handler.ProcessIncomingData(buffer, 0, read, out _))
                    break;
            }
        }

        /// <summary>
        /// Calling this twice leaves the same end state, so both Disconnect and the reader's
        /// finally may call it.
        /// </summary>
        private void Close()
        {
            lock (_sendLock)
            {
                Connected = false;
                UserLoggedIn = false;
                ConnectingOrConnected = false;
                _stream = null;
                _client?.Close();
                _client = null;
            }
            // Pending chart loads end with the bars gathered so far instead of waiting forever;
            // TrySetResult ignores tasks that are already complete. This runs outside the lock.
            foreach (var request in _chartRequests.Values)
                request.Completion.TrySetResult(request.Bars);
            _chartRequests.Clear();
        }

        /// <summary>
        /// With a security token the token logon is sent (the long form when the config asks for
        /// the new authentication), else the user and password.
        /// </summary>
        private void SendLogin()
        {
            // A null or empty token selects the user-and-password logon.
            if (string.IsNullOrEmpty(Config.SecurityToken))
            {
                Send(new Authentication(ProtocolVersion)
                {
                    UserName = Config.Username,
                    Password = Config.Password,
                    AppName = Config.ApplicationName,
                    AppVersion = Config.ApplicationVersion
                });
            }
            else if (Config.UseNewAuthentication)
            {
                Send(new AuthToken2
                {
                    Version = ProtocolVersion,
                    UserName = Config.Username,
                    AppName = Config.ApplicationName,
                    AppVersion = Config.ApplicationVersion,
                    Token = Config.SecurityToken
                });
            }
            else
            {
                Send(new AuthToken
                {
                    Version = ProtocolVersion,
                    UserName = Config.Username,
                    AppName = Config.ApplicationName,
                    AppVersion = Config.ApplicationVersion,
                    Token = Config.SecurityToken
                });
            }
        }

        /// <summary>
        /// Writes one message to the socket; false when there is no connection or it failed.
        /// </summary>
        public bool Send(Header message)
        {
            // The buffer takes the larger of the type's fixed size and message.Len + 2, and it is
            // filled outside the lock. VirtualWriteData's return value decides how many bytes are
            // written.
            byte[] buffer = new byte[Math.Max(IOReady.SizeOf(message.GetType()), message.Len + 2)];
            int length = message.VirtualWriteData(buffer, 0);
            lock (_sendLock)
            {
                // A null stream means the line was never opened or has been closed by Close; the
                // message is dropped and the method returns false.
                if (_stream == null)
                    return false;
                try
                {
                    _stream.Write(buffer, 0, length);
                    // Only IOException is caught. The counters change only after a write has
                    // completed.
                    TxBytes += length;
                    MsgsOut++;
                    return true;
                }
                catch (IOException ex)
                {
                    Logging.Log("Connection", "QuotesProtocol", $"Send {message.MsgType} failed: {ex.Message}");
                    return false;
                }
            }
        }

        /// <summary>
        /// Sends a ping stamped with the local clock; the server's echo gives LatencyMs.
        /// </summary>
        public bool SendPing()
        {
            // The pre-increment makes the first ping carry 1, so a ping with sequence 0 never
            // matches one of ours in OnMessage.
            return Send(new Ping { Ticks = DateTime.UtcNow.Ticks, Sequence = ++_pingSequence });
        }

        #endregion

        #region incoming

        /// <summary>
        /// Session messages are handled here first. Every message, handled or not, is then passed
        /// to ProtocolEvents, and its result and status are returned; with no ProtocolEvents the
        /// method reports success.
        /// </summary>
        public bool OnMessage(IMessage message, out ProtocolParsingStatus status)
        {
            status = ProtocolParsingStatus.Success;
            switch (message)
            {
                case Welcome:
                    UserLoggedIn = true;
                    break;
                // Ticks count 100 ns: an echo arriving 250,000 ticks after its ping was stamped
                // sets LatencyMs to 25.
                case Ping ping:
                    // A ping of ours comes back with its sequence; a server's ping is echoed.
                    if (ping.Sequence != 0 && ping.Sequence == _pingSequence)
                        LatencyMs = TimeSpan.FromTicks(DateTime.UtcNow.Ticks - ping.Ticks).TotalMilliseconds;
                    else
                        Send(ping);
                    break;
                case TimeEx timeEx:
                    // TimeEx carries a full time, which is taken as it is.
                    CurrentTime = timeEx.Time;
                    break;
                case Time time:
                    // The server's seconds are of its Eastern day.
                    CurrentTime = TimeConstants.ConvertToESTByOS(DateTime.UtcNow).Date + time.TimeOfDay;
                    break;
                case MktInfo mktInfo:
                    // An Open or Current MktInfo starts a new exchange list and drops every
                    // earlier name; other timings add the entry for this id or overwrite it.
                    if (mktInfo.Timing is TimingEnum.Open or TimingEnum.Current)
                        _exchanges.Clear();
                    _exchanges[mktInfo.Id] = mktInfo.Name;
                    break;
                // This case and the ones below it, down to the load balancer, only raise their
                // older event; the message still reaches ProtocolEvents afterwards.
                case Symbol symbol:
                    OnProtocolOldSymbolMessage?.Invoke(symbol);
                    break;
                case SymbolSearchResults searchResults:
                    OnProtocolOldSymbolSearchResultsMessage?.Invoke(searchResults);
                    break;
                case ShortQuoteResponse shortQuoteResponse:
                    OnProtocolOldShortQuoteResponseMessage?.Invoke(shortQuoteResponse);
                    break;
                case ShortLocate shortLocate:
                    OnProtocolOldShortLocateMessage?.Invoke(shortLocate);
                    break;
                case BranchList branchList:
                    OnProtocolOldBranchListMessage?.Invoke(branchList);
                    break;
                case EntitledAcNo entitledAcNo:
                    OnProtocolOldEntitledAcNoMessage?.Invoke(entitledAcNo);
                    break;
                case EntitledAccounts entitledAccounts:
                    OnProtocolEntitledAccountsMessage?.Invoke(entitledAccounts);
                    break;
                case LoadBalancerMan loadBalancerMan:
                    OnProtocolOldLoadBalancerManMessage?.Invoke(loadBalancerMan);
                    break;
                case ChartServerBar chartBars:
                    OnChartBars(chartBars);
                    break;
                case Series series:
                    // Bars for an unknown or already finished request id are dropped. unixtime
                    // counts seconds since the epoch and is turned into a UTC DateTime.
                    if (_chartRequests.TryGetValue(series.requestID, out var seriesRequest))
                        seriesRequest.Bars.Add(new ChartBar
                        {
                            DateTime = DateTimeOffset.FromUnixTimeSeconds(series.unixtime).UtcDateTime,
                            Open = series.Open,
                            High = series.High,
                            Low = series.Low,
                            Close = series.Close,
                            Volume = series.Volume
                        });
                    break;
                // Only the BAR_HISTORY_DATA_END form of ReqOrDelChartBar ends a request. TryRemove
                // completes the task at most once, even if a short ChartServerBar batch has
                // already ended it.
                case ReqOrDelChartBar historyEnd when historyEnd.MsgType == MessageType.BAR_HISTORY_DATA_END:
                    if (_chartRequests.TryRemove(historyEnd.requestID, out var endedRequest))
                        endedRequest.Completion.TrySetResult(endedRequest.Bars);
                    break;
            }

            // The forward runs for every message, including those handled above, so the
            // subscription manager also sees pings, welcomes and bars.
            if (ProtocolEvents != null)
                return ProtocolEvents.OnMessage(message, out status);
            return true;
        }

        /// <summary>
        /// The batch names the request it answers by its id (OriginalMessage). A full batch
        /// (MaxBars bars) means more follow; a shorter one ends the answer.
        /// </summary>
        private void OnChartBars(ChartServerBar chartBars)
        {
            // Batches for requests that have already ended, or were never made, are ignored.
            if (!_chartRequests.TryGetValue(chartBars.OriginalMessage, out var request))
                return;
            for (int i = 0; i < chartBars.Count; i++)
            {
                // Each bar's data holds the time in epoch seconds at index 0, the four prices at
                // indexes 1 to 4 (passed through Header.MakePrice) and the volume at index 5; each
                // value is cast to uint first.
                SeriesBar bar = chartBars.GetBar(i);
                request.Bars.Add(new ChartBar
                {
                    DateTime = DateTimeOffset.FromUnixTimeSeconds((uint)bar.data[0]).UtcDateTime,
                    Open = Header.MakePrice((uint)bar.data[1]),
                    High = Header.MakePrice((uint)bar.data[2]),
                    Low = Header.MakePrice((uint)bar.data[3]),
                    Close = Header.MakePrice((uint)bar.data[4]),
                    Volume = (uint)bar.data[5]
                });
            }
            // Example: with MaxBarsValue 100, batches of 100, 100 and 37 give 237 bars and
            // complete after the third. When the total is an exact multiple, only a later shorter
            // or empty batch, the history end or Close completes the load. TryRemove lets only one
            // path complete it.
            if (chartBars.Count < chartBars.MaxBarsValue && _chartRequests.TryRemove(chartBars.OriginalMessage, out _))
                request.Completion.TrySetResult(request.Bars);
        }

        /// <summary>
        /// An unknown id gives an empty string, not null.
        /// </summary>
        public string GetExchange(uint exchId)
        {
            return _exchanges.TryGetValue(exchId, out var name) ? name : string.Empty;
        }

        /// <summary>
        /// Lets other code raise RiskServerBranchesReceived, with this client as the sender and
        /// empty arguments.
        /// </summary>
        public void DoRiskServerBranchesReceived()
        {
            RiskServerBranchesReceived?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region requests

        /// <summary>
        /// These four discard Send's result, so a request made without a connection is dropped and
        /// the caller is not told.
        /// </summary>
        public void SubscribeSymbolLevel1(string symbol) => Send(new ReqOrDelLevel1or2(MessageType.L1_REQUEST) { Symbol = symbol });
        public void SubscribeSymbolLevel2(string symbol) => Send(new ReqOrDelLevel1or2(MessageType.L2_REQUEST) { Symbol = symbol });
        public void UnsubscribeSymbolLevel1(string symbol) => Send(new ReqOrDelLevel1or2(MessageType.L1_UNSUBSCRIBE) { Symbol = symbol });
        public void UnsubscribeSymbolLevel2(string symbol) => Send(new ReqOrDelLevel1or2(MessageType.L2_UNSUBSCRIBE) { Symbol = symbol });

        /// <summary>
        /// Asks the chart server for barsToLoad bars of the period. The bars come in ChartServerBar
        /// batches (complete with the first short batch) or as single Series bars (complete with
        /// the history end for the request id), or end with what came when the connection drops.
        /// </summary>
        public Task<List<IChartBar>> LoadChartBars(string symbol, Period chartPeriod, int barsToLoad)
        {
            // Ids cycle through 1 to 255 to fit the one-byte requestID: a counter of 1 gives 2,
            // 254 gives 255, and 255 gives 1.
            uint requestId = (uint)(Interlocked.Increment(ref _chartRequestId) % 255) + 1;
            var request = new ChartRequest();
            // The request is registered before it is sent, so bars that arrive right after the
            // send find it.
            _chartRequests[requestId] = request;
            // granularity is always 1 here; type is the numeric value of the Period.
            var reqChart = new ReqChart { type = (int)chartPeriod, count = barsToLoad, granularity = 1, requestID = (byte)requestId };
            reqChart.symbol.CopyFrom(symbol, true);
            // If Send fails, the task completes at once with an empty list, so callers never wait
            // on a request that was not sent. TryRemove keeps this completion and Close's from
            // both running for the same request.
            if (!Send(reqChart) && _chartRequests.TryRemove(requestId, out _))
                request.Completion.TrySetResult(request.Bars);
            return request.Completion.Task;
        }

        /// <summary>
        /// The enums are narrowed to byte fields and count to ushort.
        /// </summary>
        public void RequestTopList(ExchangeEnum exchange, TopListEnum topList, int count)
        {
            Send(new ReqTopList { Exchange = (byte)exchange, ListType = (byte)topList, Count = (ushort)count });
        }

        /// <summary>
        /// The exchange string goes into the message's Symbol field; add is sent as 1 and removal
        /// as 0.
        /// </summary>
        public void RequestResearch(string exchange, bool add)
        {
            Send(new ReqResearchOrAlarm(MessageType.RESEARCH_REQ) { Symbol = exchange, Type = add ? (byte)1 : (byte)0 });
        }

        /// <summary>
        /// The message type set by AccountInfo's constructor is replaced with OPEN_POSITIONS before
        /// sending, and only the account is filled.
        /// </summary>
        public void RequestChangeAccount(string account)
        {
            Send(new AccountInfo { MsgType = MessageType.OPEN_POSITIONS, Account = account });
        }

        public void Request_ChangeAccount(string account) => RequestChangeAccount(account);

        /// <summary>
        /// A null symbol or null text becomes an empty string before it is copied into the message.
        /// </summary>
        public void UpdateClientSubscriptionParam(ClientSubscriptionParamType paramType, string symbol, ulong value, string text)
        {
            Send(new UpdateClientSubscriptionParam { ParamType = (uint)paramType, Symbol = symbol ?? string.Empty, Value = value, Text = text ?? string.Empty });
        }

        public void SendUpdDoNotThrottleTrades(string symbol, bool doNotThrottleTrades)
        {
            // The flag travels as the value 1 or 0, with no text.
            UpdateClientSubscriptionParam(ClientSubscriptionParamType.DoNotThrottleTrades, symbol, doNotThrottleTrades ? 1UL : 0UL, null);
        }

        /// <summary>
        /// Uses the parameterless ShortQuoteRequest constructor, so RequestId is 0 and Account is
        /// left empty.
        /// </summary>
        public bool ShortQuoteRequest(string symbol, bool isBackOffice)
        {
            return Send(new ShortQuoteRequest { Symbol = symbol, IsBackOffice = isBackOffice ? (byte)1 : (byte)0 });
        }

        /// <summary>
        /// Sends the locate request the locator built: its ids, shares, action (by the names the old
        /// locate manager sent the data server: SELECT_ALL for the list, LOCATE, ACCEPT, CANCEL, SELL),
        /// status (as its FIX code), price and text, times as epoch seconds.
        /// </summary>
        public bool RequestShortLocate(ShortLocateProxy proxy)
        {
            // A time equal to DateTime.MinValue is sent as 0, which ShortLocate reads back as
            // MinValue. Any other time becomes fractional seconds since the epoch in UTC; for
            // example, 90.5 seconds past the epoch is sent as 90.5.
            var shortLocate = new ShortLocate
            {
                requestID = proxy.RequestID,
                shortListID = proxy.ShortListID,
                branchID = proxy.BranchID,
                accountID = proxy.AccountID,
                shares = proxy.Shares,
                Symbol = proxy.Symbol,
                createdDate = proxy.CreatedDateDT == DateTime.MinValue ? 0 : (proxy.CreatedDateDT.ToUniversalTime() - DateTime.UnixEpoch).TotalSeconds,
                updatedDate = proxy.UpdatedDateDT == DateTime.MinValue ? 0 : (proxy.UpdatedDateDT.ToUniversalTime() - DateTime.UnixEpoch).TotalSeconds,
                locatePrice = proxy.LocatePrice,
                locateShares = proxy.LocateShares,
                firmID = proxy.FirmID,
                LocateType = (byte)proxy.LocateType
            };
            // Two actions are renamed; every other action is sent by the name of its enum member.
            shortLocate.actionType.CopyFrom(proxy.ActionType switch
            {
                ShortLocateActionTypeEnum.REQUEST_SHORT_LOCATE => "SELECT_ALL",
                ShortLocateActionTypeEnum.QUOTE => "LOCATE",
                _ => proxy.ActionType.ToString(),
            }, true);
            // The status enum's byte value becomes a single character, which ShortLocate's
            // IShortLocate.LocateStatus turns back into the enum; None is sent as empty text.
            shortLocate.locateStatus.CopyFrom(proxy.LocateStatus == FixOrderStatus.None ? string.Empty : ((char)(byte)proxy.LocateStatus).ToString(), true);
            shortLocate.text.CopyFrom(proxy.Text ?? string.Empty, true);
            return Send(shortLocate);
        }

        public bool Request_ShortLocate(ShortLocate shortLocate, bool isBackOffice)
        {
            return Send(shortLocate);
        }

        /// <summary>
        /// Only the request id is filled in; BranchList messages that arrive are raised through
        /// OnProtocolOldBranchListMessage.
        /// </summary>
        public bool Request_Branch_List(uint requestId)
        {
            return Send(new BranchList { RequestId = requestId });
        }

        public bool Request_Entitled_Accounts(EntitledAcNo entitledAcNo)
        {
            return Send(entitledAcNo);
        }

        public bool Request_Short_Indicator(string symbol, string account)
        {
            return Send(new ShortIndicatorEx { Symbol = symbol, Account = account });
        }

        /// <summary>
        /// The search request is built as a SymbolSearchResults message carrying the search
        /// criteria.
        /// </summary>
        public bool Request_SymbolSearch(string description, string symbol, string exchange)
        {
            return Send(new SymbolSearchResults { Description = description, Symbol = symbol, Exchange = exchange });
        }

        public bool Request_ManagementCmd(string command)
        {
            return Send(new ManagementCommand { Command = command });
        }

        /// <summary>
        /// cmdCode is the enum's ordinal (for example, RedirectUser is 4), and parameters is copied
        /// into param0.
        /// </summary>
        public bool Request_LoadBalancer_MNG(LoadBalancerCommand command, string parameters)
        {
            var message = new LoadBalancerMan { cmdCode = (byte)command };
            message.param0.CopyFrom(parameters, true);
            return Send(message);
        }

        #endregion

        /// <summary>
        /// One pending chart load: the list that the Series and ChartServerBar paths fill, and the
        /// task that LoadChartBars returns.
        /// </summary>
        private class ChartRequest
        {
            public List<IChartBar> Bars { get; } = new List<IChartBar>();
            /// <summary>
            /// RunContinuationsAsynchronously keeps code that awaits the task from running inline,
            /// either on the reader task inside OnMessage or on the thread that calls Close.
            /// </summary>
            public TaskCompletionSource<List<IChartBar>> Completion { get; } = new TaskCompletionSource<List<IChartBar>>(TaskCreationOptions.RunContinuationsAsynchronously);
        }

        private class ChartBar : IChartBar
        {
            public DateTime DateTime { get; set; }
            public double Open { get; set; }
            public double High { get; set; }
            public double Low { get; set; }
            public double Close { get; set; }
            public uint Volume { get; set; }
        }
    }
}
