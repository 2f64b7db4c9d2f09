namespace RalvoLio.Win32.Sockets.Tools
{
    using System;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Collections.Generic;
    using System.Timers;

    /// <summary>
    /// Represents a Ping diagnostic
    /// </summary>
    public class PingDiag : IDisposable
    {
        Ping _Ping { get; set; }
        IPAddress _Destination { get; set; }
        bool _Running { get; set; }
        PingOptions _Options { get; set; }
        static byte[] _Buffer { get; set; }
        List<PingNode> _Nodes { get; set; }
        System.Timers.Timer _TimerUpdates { get; set; }
        bool _Sending { get; set; }

        #region Public Properties
        /// <summary>
        /// Gets or sets the target IP Address to send the Ping to
        /// </summary>
        public string HostNameOrAddress { get; set; } = String.Empty;

        /// <summary>
        /// Gets or sets the Timeout value (milliseconds) the Ping should
        /// wait before stopping attempt.
        /// </summary>
        public int Timeout { get; set; }

        /// <summary>
        /// Gets or sets the number of attempts to make
        /// </summary>
        public Int32 Times { get; set; }
        #endregion Public Properties

        #region Private Properties
        Int32 TimesSent { get; set; }
        int Ttl { get; set; }
        #endregion Private Properties

        #region Event Handlers
        /// <summary>
        /// Raised when a node is found.
        /// </summary>
        public event EventHandler<PingNodeFoundEventArgs> PingNodeFound;
        public event EventHandler<EventArgs> AllPingCompleted;
        #endregion Event Handlers

        #region Construction
        /// <summary>
        /// Create a new instance of this class.
        /// </summary>
        /// <param name="times">Times to send a request to the destination if no response is returned</param>
        /// <param name="ttl">Maximum TTL value for Ping</param>
        /// <param name="timeout">The amount of time to allow for a timeout</param>
        public PingDiag(int times = 5, int ttl = 48, int timeout = 5000)
        {
            Timeout = timeout;
            Times = times;
            Ttl = ttl;
        }
        #endregion Construction

        #region Operations

        #region Public Properties
        /// <summary>
        /// Gets an array of the nodes found from this Ping
        /// </summary>
        public PingNode[] Nodes
        {
            get
            {
                // Valid only after StartPing, since _Nodes is null before then. Returns a copy so
                // callers can enumerate while replies are still being added.
                lock (_Nodes)
                {
                    return _Nodes.ToArray();
                }
            }
        }

        public bool Running
        {
            get
            {
                return _Running;
            }
            private set
            {
                _Running = value;

                // True starts the 700 ms timer that drives each send. False goes through Dispose,
                // which clears _Ping so StartPing can be called again.
                if (Running)
                {
                    _TimerUpdates = new System.Timers.Timer(700);
                    _TimerUpdates.Elapsed += TimerUpdated_Elapsed;
                    _TimerUpdates.AutoReset = true;
                    _TimerUpdates.Enabled = true;
                }
                else
                {
                    Dispose();
                }
            }
        }
        #endregion Public Properties

        #region Internal Properties
        static byte[] Buffer
        {
            get
            {
                if(_Buffer == null)
                {
                    // One 32-byte payload, built on first use and shared by every instance.
                    _Buffer = new byte[32];

                    for (int i = 0; i < _Buffer.Length; i++)
                    {
                        _Buffer[i] = (byte)'e';
                    }
                }
                return _Buffer;
            }
        }
        #endregion Internal Properties

        #region Public Methods
        /// <summary>
        /// Start sending Pings to the host named by HostNameOrAddress.
        /// </summary>
        public void StartPing()
        {
            if (_Ping != null)
            {
                throw new InvalidOperationException("This object is already in use");
            }

            if (String.IsNullOrWhiteSpace(HostNameOrAddress))
            {
                throw new Exception("Invalid hostname/Address specified");
            }

            IPAddress AnyIP;

            // TryParse leaves AnyIP null when the text is not an address, so a non-null AnyIP
            // means a literal address was given.
            if(IPAddress.TryParse(HostNameOrAddress,out AnyIP) && IPAddress.IsLoopback(AnyIP))
            {
                _Destination = AnyIP;
            }
            else if(AnyIP != null)
            {
                _Destination = AnyIP;
            }
            else
            {
                // Only names that do not parse as addresses reach the DNS lookup. The first
                // address it returns is used.
                var Host = Dns.GetHostEntry(HostNameOrAddress);

                _Destination = Host.AddressList[0];
            }

            _Nodes = new List<PingNode>();
            _Ping = new Ping();
            // Uses the constructor's TTL (default 48) and sets the don't-fragment flag.
            _Options = new PingOptions(Ttl, true);
            _Ping.PingCompleted += new PingCompletedEventHandler(OnPingCompleted);
            TimesSent = 0;
            Running = true;

        }

        /// <summary>
        /// Stop the Ping
        /// </summary>
        public void StopPing()
        {
            if (_Ping == null)
            {
                return;
            }

            Running = false;
   
        }

        /// <summary>
        /// Raised on the thread that completes the async send. A null Reply adds no node, but
        /// _Sending is still cleared so the next timer tick can send again.
        /// </summary>
        private void OnPingCompleted(object sender, PingCompletedEventArgs e)
        {
            if (e.Reply != null)
            {
                ProcessPing(e.Reply.Address, e.Reply.Status);
            }
          
            _Sending = false;
        }

        /// <summary>
        /// Process the ping.
        /// </summary>
        /// <param name="address"></param>
        /// <param name="status"></param>
        protected void ProcessPing(IPAddress address,IPStatus status)
        {
            var RoundtripTime = PingReply.InvalidPing;
            //Only try this if the TTL expired or the ping succeeded.
            if (status == IPStatus.TtlExpired || status == IPStatus.Success)
            {
                // The async reply only supplies the address and status. A second, blocking ping to
                // that address supplies the round-trip time and replaces the status, holding this
                // thread for up to Timeout.
                Ping TryNested = new Ping();
                try
                {
                    var Result = TryNested.Send(address, Timeout);
                    if (Result != null)
                    {
                        RoundtripTime = Result.RoundtripTime;
                        status = Result.Status;
                    }
                    else
                    {
                        status = IPStatus.Unknown;
                    }
                }
                catch(PingException)
                {
                    //Internal ping exception for some reason, ignore it, timeout.
                }
                finally
                {
                    TryNested.Dispose();
                }
            }

            // Records the configured TTL, not a value taken from the reply.
            var Node = new PingNode(address, RoundtripTime, status, _Options.Ttl);

            lock (_Nodes)
            {
                _Nodes.Add(Node);
            }

            PingNodeFound?.Invoke(this, new PingNodeFoundEventArgs(Node));


        }

        private void TimerUpdated_Elapsed(object obj, ElapsedEventArgs e)
        {
            // _Sending allows one request in flight, so ticks are skipped until the reply arrives.
            // With the 700 ms timer and the default 5000 ms timeout, up to seven ticks can pass
            // unused.
            if (Running && !_Sending)
            {
                // Dispose locks the same object, so a send never overlaps disposal. The _Ping
                // check covers a tick that fires after Dispose has cleared it.
                lock (this)
                {
                    if (_Ping != null)
                    {
                        _Sending = true;
                        TimesSent++;

                        _Ping.SendAsync(_Destination, Timeout, Buffer, _Options, null);    

                        // With the default of 5, the fifth send ends the run. The event fires once
                        // the last request is started, on a timer thread-pool thread, so WPF
                        // handlers must marshal to the UI thread.
                        if (Times <= TimesSent)
                        {
                            Running = false;
                            AllPingCompleted?.Invoke(this, new EventArgs());
                        }
                    }
                }
            }
        }
        #endregion  Public Methods

        #endregion Operations

        #region IDisposable Support
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                // _Ping is cleared on the first call, so later calls do nothing.
                if (_Ping != null)
                {
                    if (_Ping != null)
                    {
                        _Ping.Dispose();
                        _Ping = null;
                    }
                    if (_TimerUpdates != null)
                    {
                        _TimerUpdates.Stop();
                        _TimerUpdates.Dispose();
                        _TimerUpdates = null;
                    }
                }
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(Boolean) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
