/*
 * Turns a byte stream from the network into protocol messages. ProcessIncomingData appends each
 * read to a stream buffer. Parse then peeks a header whose length field plus two gives the frame
 * size, maps the type to a preallocated message object, fills it and hands it to Events.OnMessage.
 * COMPRESSED frames carry Snappy chunks: ProcessCompressedMessage gathers them between a BEGIN and
 * an END marker, decompresses them, and feeds the result back through Parse frame by frame via
 * ProcessCompresssedBuffer, with the recursive flag set. Buffers, message objects, counters and
 * per-type timing trackers belong to each instance, while ServerVersion and the recent-message
 * list are static and shared by every instance.
 */
using BaseUtils;
using RalvoLio.Models.DataClient.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.DataClient.Types;
using System.Linq;
using System.Text.Json;
using BaseUtils.Algorithms;
using Newtonsoft.Json;
using Snappier;

namespace MktDataProtocol
{
    /// <summary>
    /// Each instance owns its buffers and one reusable object per message kind, so the same object
    /// is handed to Events.OnMessage for every frame of that kind; a handler that keeps a reference
    /// will see it filled again by the next such frame.
    /// </summary>
    public class ProtocolStreamHandler
    {
        /// <summary>
        /// Static, so it is shared by all handlers; ProcessParse overwrites it from each Welcome
        /// frame, and it stays 0 until one arrives.
        /// </summary>
        public static uint ServerVersion { get; set; } = 0;

        /// <summary>
        /// Minimum number of unread bytes ProcessIncomingData needs before it calls Parse, since
        /// Parse peeks a whole header at the current position.
        /// </summary>
        static int SizeOfHeader = IOReady.SizeOf(typeof(Header));              // size of a header
        private byte FeedSource;
        public IProtocolEvents Events { get; }
        /// <summary>
        /// The same events object seen through IProtocolEventsEx, or null when it does not
        /// implement that interface, which is why every call on it uses ?. .
        /// </summary>
        public IProtocolEventsEx EventsEx { get; }
        /// <summary>
        /// Holds network bytes between reads: Position marks the first unparsed byte and Count the
        /// end of valid data.
        /// </summary>
        private BinaryOperations StreamBuffer { get; }
        /// <summary>
        /// CompressedBuffer accumulates the Snappy chunks of one compressed sequence;
        /// DecompressedBuffer receives the decompressed block, which is then parsed frame by frame.
        /// </summary>
        private BinaryOperations CompressedBuffer { get; }
        private BinaryOperations DecompressedBuffer { get; }

        /// <summary>
        /// RawRxBytes counts every byte accepted by ProcessIncomingData; RxBytes gets the same
        /// additions, but ProcessCompressedMessage subtracts each compressed frame and adds the gap
        /// between decompressed and compressed sizes.
        /// </summary>
        public long RawRxBytes { get; private set; }
        public long RawTxBytes { get; private set; }
        public long RxBytes { get; private set; }
        public long TxBytes { get; private set; }
        public long Latency { get; private set; }
        /// <summary>
        /// Incremented by Parse for each frame, including frames inside a decompressed block; a
        /// top-level COMPRESSED frame is taken back off in ProcessCompressedMessage.
        /// </summary>
        public long RxPackets { get; private set; }
        public long TxPackets { get; private set; }

        /// <summary>
        /// With RISK, MessageFromType returns the risk-side objects for several message types that
        /// are shared with the client parser.
        /// </summary>
        public ProtocolParserType ParserType { get; }

        /// <summary>
        /// Static and shared by all instances, created with a capacity of 50 and fed every frame
        /// Parse sees, including frames inside decompressed blocks; Parse locks on the list itself
        /// when adding.
        /// </summary>
        public static CircularList<MessageData> LastMessagesCircularList = new CircularList<MessageData>(50);

        // processing
        Header PeekHeader = new Header((ushort)(IOReady.SizeOf(typeof(Header)) - 2), MessageType.NONE);        // used to peek
        /// <summary>
        /// Per-type count and stopwatch, created on first use by GetMessageTracker and emptied by
        /// DumpTrackingStats, so each dump covers the time since the previous one.
        /// </summary>
        Dictionary<MessageType, MessageTracker> MessageTracking = new Dictionary<MessageType, MessageTracker>();
        /// <summary>
        /// LastMessageProcessed is set as soon as Parse reads a header and appears in the
        /// corrupt-length log of ProcessCompresssedBuffer; LastMessageSuccessful is set after the
        /// frame is handled, whatever status resulted. Inside a decompressed block both take the
        /// inner frame types.
        /// </summary>
        public MessageType LastMessageProcessed = MessageType.NONE;
        public MessageType LastMessageSuccessful = MessageType.NONE;
        bool m_symbolsReady = false;

        #region Message Ports
        /// <summary>
        /// One preallocated object per message kind; MessageFromType returns these by type, so
        /// parsing a frame allocates no message object.
        /// </summary>
        HostVector HostVector = new HostVector();
        Authentication Authentication = new Authentication(1);
        Auth Auth = new Auth();
        /// <summary>
        /// This one object serves the L1 and L2 request, unsubscribe and snapshot types in
        /// MessageFromType.
        /// </summary>
        ReqOrDelLevel1or2 ReqOrDelLevel1Or2 = new ReqOrDelLevel1or2(MessageType.L2_SUBSCRIBE);
        /// <summary>
        /// Shared by HISTORY_REQUEST and BAR_HISTORY_DATA_END.
        /// </summary>
        ReqOrDelChartBar ReqOrDelChartBar = new ReqOrDelChartBar(MessageType.SUBSCRIBE_CHART_BAR_HISTORY_DATA);
        TimeEx TimeEx = new TimeEx();
        Symbol Symbol = new Symbol();
        SymbolInfo SymbolInfo = new SymbolInfo();
        Current Current = new Current();             // Symbol Security Status, just to link with Current names
        Limits Limits = new Limits();
        Quote Quote = new Quote();
        Trade Trade = new Trade();
        Maker Maker = new Maker();
        SubscribedBarUpdate SubscribedBarUpdate = new SubscribedBarUpdate();
        TopList TopList = new TopList();
        ReqTopList ReqTopList = new ReqTopList();
        Option Option = new Option();
        OptionExp OptionExp = new OptionExp();
        OptionExpEx OptionExpEx = new OptionExpEx();
        ReqOptionChain ReqOptionChain = new ReqOptionChain();
        ReqOptionChainEx ReqOptionChainEx = new ReqOptionChainEx();
        OptionEx OptionEx = new OptionEx();
        Level1Ex Level1Ex = new Level1Ex();
        Order Order = new Order();
        IncomingOrder IncomingOrder = new IncomingOrder();
        OrderDetails1 OrderDetails1 = new OrderDetails1();
        OrderDetails2 OrderDetails2 = new OrderDetails2();
        PositionDetails PositionDetails = new PositionDetails();
        OrderConditional OrderConditional = new OrderConditional();
        CancelOrderReq CancelOrderReq = new CancelOrderReq();
        RspResearchOrAlarm RspResearchOrAlarm = new RspResearchOrAlarm();
        ReqResearchOrAlarm ReqResearchOrAlarm = new ReqResearchOrAlarm(MessageType.ALARM_REQ);
        RouteFeatures RouteFeatures = new RouteFeatures();
        AccountInfo AccountInfo = new AccountInfo();
        CrashReport CrashReport = new CrashReport();
        Ping Ping = new Ping();
        /// <summary>
        /// Read only by ProcessCompressedMessage for a top-level COMPRESSED frame; its Len, Timing,
        /// payload and payloadLen describe one Snappy chunk.
        /// </summary>
        Compress Compress = new Compress();
        Chat Chat = new Chat();
        ChatGetUserList ChatGetUserList = new ChatGetUserList();
        ChatRspUserList ChatRspUserList = new ChatRspUserList();
        ReqSymbolList ReqSymbolList = new ReqSymbolList();
        InternalPendingActions InternalPendingActions = new InternalPendingActions();
        InternalCommand InternalCommand = new InternalCommand();
        
        ShortIndicator ShortIndicator = new ShortIndicator();
        ShortIndicatorEx ShortIndicatorEx = new ShortIndicatorEx();
        BranchList BranchList = new BranchList();
        IncomingShortLocate IncomingShortLocate = new IncomingShortLocate();
        ShortLocateEx ShortLocateEx = new ShortLocateEx();
        ShortQuoteRequest ShortQuoteRequest = new ShortQuoteRequest(0);
        ShortQuoteResponse ShortQuoteResponse = new ShortQuoteResponse();
        EarningsResp EarningsResp = new EarningsResp();
        InternalEarningResp InternalEarningResp = new InternalEarningResp();
        EarningReq EarningReq = new EarningReq();
        InternalEarningReq InternalEarningReq = new InternalEarningReq();
        EntitledAcNo EntitledAcNo = new EntitledAcNo();
        EntitledAccounts EntitledAccounts = new EntitledAccounts();
        ReqServerStat ReqServerStat = new ReqServerStat();
        RspServerStat RspServerStat = new RspServerStat();
        RspServerStat2 RspServerStat2 = new RspServerStat2();
        ReqServerUserStat ReqUserStat = new ReqServerUserStat();
        ManagementCommand ManagementCommand = new ManagementCommand();
        LoadBalancerMan LoadBalancerMan = new LoadBalancerMan();
        Welcome Welcome = new Welcome();
        End End = new End();
        Time Time = new Time();
        Text Text = new Text();
        SysMsg SysMsg = new SysMsg();
        MktInfo MktInfo = new MktInfo();
        NOP NOP = new NOP();
        AuthToken AuthToken = new AuthToken();
        AuthToken2 AuthToken2 = new AuthToken2();
        SymbolSearchResults SymbolSearchResults = new SymbolSearchResults();
        /// <summary>
        /// The field is named Position but is unrelated to StreamBuffer.Position; it is returned
        /// for HOLDINGS, OMS_UNKNOWN_POSITIONS and, outside RISK parsing,
        /// SYMBOL_POSITION_UPDATE_ROUTE.
        /// </summary>
        IncomingPosition Position = new IncomingPosition();

        RiskSetting RiskSetting = new RiskSetting(0);
        /// <summary>
        /// Returned for MSG_OMS_ORDER_V2 in every mode and for several other types when ParserType
        /// is RISK.
        /// </summary>
        RiskEntity RiskEntity = new RiskEntity();
        RiskPositionOld _riskPositionOld = new RiskPositionOld();
        OMSBranch _omsBranch = new OMSBranch();

        RiskObjectMover RiskObjectMover = new RiskObjectMover();
        RiskManageListAccount RiskManageListAccount = new RiskManageListAccount();
        RiskManageAccount2 RiskManageAccount2 = new RiskManageAccount2();
        RiskManageTrader RiskManageTrader = new RiskManageTrader();
        RiskPositionAction RiskPositionAction = new RiskPositionAction();
        RiskOrderAction RiskOrderAction = new RiskOrderAction();
        /// <summary>
        /// Despite the attribute, MessageFromType still returns it for OMS_ACCOUNT_ACTION.
        /// </summary>
        [Obsolete]
        RiskAccountAction RiskAccountAction = new RiskAccountAction();
        UpdateClientSubscriptionParam UpdClientSubscriptionParam = new UpdateClientSubscriptionParam();

        SymbolHalt SymbolHalt = new SymbolHalt();
        /// <summary>
        /// These two supplemental-field objects are left out of the length mismatch logs in both
        /// ProcessParse and Parse.
        /// </summary>
        SupplementalNumericFields_MP SymbolSupplementalNumericFields_MP = new SupplementalNumericFields_MP();
        SupplementalStringFields_MP SymbolSupplementalStringFields_MP = new SupplementalStringFields_MP();
        ClockTimes_MP ClockTimes_MP = new ClockTimes_MP();

        ClientStats ClientStats = new ClientStats();
        Series Series = new Series();
        ChartServerBar ChartServerBar = new ChartServerBar();
        #endregion

        /// <summary>
        /// Buffer sizes are given in kilobytes and multiplied by 1024, so kbSize 64 yields a
        /// 65,536-byte stream buffer. The stream buffer must hold the largest single read plus any
        /// partial frame left over, or ProcessIncomingData reports an overflow.
        /// </summary>
        public ProtocolStreamHandler(int kbSize, int compressKbSize, int deCompressKbSize, IProtocolEvents events, ProtocolParserType parserType)
        {
            ParserType = parserType;
            Events = events;
            EventsEx = events as IProtocolEventsEx;
            StreamBuffer = new BinaryOperations(kbSize * 1024);
            CompressedBuffer = new BinaryOperations(compressKbSize * 1024);
            DecompressedBuffer = new BinaryOperations(deCompressKbSize * 1024);
        }

        /// <summary>
        /// Drops all buffered stream bytes, including any partial frame, and restarts TotalOffset
        /// at zero. CompressedBuffer is left as it is, so a pending compressed sequence is
        /// discarded only when the next BEGIN or BEGIN_END chunk arrives.
        /// </summary>
        public void Reset()
        {
            StreamBuffer.Count = 0;
            StreamBuffer.Position = 0;
            TotalOffset = 0;
        }

        /// <summary>
        /// Appends one network read to StreamBuffer and parses as many whole frames as it holds.
        /// Returns false when the bytes cannot be buffered or a frame reports ERROR_PRIMARY or
        /// ERROR_SECONDARY, and true otherwise, including when a frame is still incomplete; status
        /// carries the last status from Parse.
        /// </summary>
        public bool ProcessIncomingData(byte[] srcBuffer, int position, int bytesRead, out ProtocolParsingStatus status)
        {
            lock (this)
            {
                status = ProtocolParsingStatus.NONE;

                try
                {
                    // When free space at the end is short, the unread bytes are first moved to the
                    // front; e.g. with 5,536 bytes free and 8,000 incoming, an overflow is
                    // reported only if the shift still leaves fewer than 8,000 free.
                    if (bytesRead > (StreamBuffer.Size - StreamBuffer.Count))
                    {
                        if (StreamBuffer.Position != 0)
                            StreamBuffer.ShiftToFront();

                        // The exception is caught just below, logged and turned into a false
                        // return, with no bytes copied.
                        if (bytesRead > (StreamBuffer.Size - StreamBuffer.Count))
                            throw new InvalidOperationException($"Stream buffer overflow: incoming={bytesRead} buffered={StreamBuffer.Count} size={StreamBuffer.Size}");
                    }

                    // New bytes go after Count, so a partial frame left from the previous read is
                    // completed in place.
                    Memory.Copy(srcBuffer, position, StreamBuffer.Buffer, StreamBuffer.Count, bytesRead);
                    StreamBuffer.Count += bytesRead;

                    // Both counters grow by the raw read; RxBytes is adjusted later for compressed
                    // frames.
                    RawRxBytes += bytesRead;
                    RxBytes += bytesRead;
                }
                catch (Exception e)
                {
                    ExceptionLogging.LogException(e, null);
                    return false;
                }

                // A zero-byte read skips parsing but still compacts the buffer below.
                if (bytesRead > 0)
                {
                    // Parsing stops while the unread bytes are fewer than a header. Those bytes
                    // stay in the buffer for the next read.
                    while (StreamBuffer.Count - StreamBuffer.Position >= SizeOfHeader)                         // we should at least have a header
                    {
                        // Parse returns the frame size, or -1 for an incomplete frame. It returns
                        // 0 for a COMPRESSED frame whose inner block failed to parse; in that case
                        // status is already an error and the switch below returns.
                        int len = Parse(StreamBuffer.Buffer, StreamBuffer.Position, StreamBuffer.Count - StreamBuffer.Position, out status);

                        switch (status)
                        {
                            case ProtocolParsingStatus.ERROR_PRIMARY:
                            case ProtocolParsingStatus.ERROR_SECONDARY:
                                return false;                                    // abandon the read and the connection
                            default:
                                break;
                        }

                        // The incomplete frame stays at Position without compaction, and the next
                        // read is appended after it.
                        if (len < 0)                                            // need to read more from network
                            return true;

                        // Advances by the header-declared frame size rather than by what the
                        // message object read, so a size mismatch does not misalign later frames.
                        StreamBuffer.Position += len;
                    }
                }

                // Moves the unread bytes to the front so the next read has the most free space
                // behind them.
                StreamBuffer.ShiftToFront();

                return true;
            }
        }
        /// <summary>
        /// Logs each message type's count and total handling time, slowest first, then clears the
        /// trackers so the next dump starts from zero. It takes the same instance lock as
        /// ProcessIncomingData, so it does not run in the middle of a read.
        /// </summary>
        public void DumpTrackingStats()
        {
            lock (this)
                try
                {
                    var trackers = MessageTracking.Values.ToList();
                    // The negated comparison sorts by elapsed ticks in descending order.
                    trackers.Sort((x, y) => { return -(x.Stopwatch.ElapsedTicks.CompareTo(y.Stopwatch.ElapsedTicks)); });
                    foreach (var tracker in trackers)
                        Logging.Log("MessageProcessingTime", tracker.Type.ToString(), $"{tracker.Count} in {tracker.Stopwatch.Elapsed.TotalSeconds.ToString("0.0")}");

                    MessageTracking.Clear();
                }
                catch (Exception e)
                {
                    Logging.LogException(e);
                }
        }

        /// <summary>
        /// Running offset of top-level frames, advanced by what ProcessParse and
        /// ProcessCompressedMessage read but not by frames inside a decompressed block. Frames
        /// mapped to PeekHeader or null add nothing. It is shown in mismatch logs and passed to
        /// OnCompressedMessage.
        /// </summary>
        private ulong TotalOffset { get; set; } = 0;
        /// <summary>
        /// Fills obj from the frame at offset, records a Welcome's server version and passes
        /// IMessage objects to Events.OnMessage, which sets status. Any exception in reading or
        /// handling becomes ERROR_PRIMARY, which makes ProcessIncomingData return false. It returns
        /// the fixed size of obj's type rather than the bytes read, so Parse's own check compares
        /// that size with the frame length.
        /// </summary>
        int ProcessParse(IOReady obj, byte[] data, int offset, bool recursive, bool hasIssues, out ProtocolParsingStatus status)
        {
            status = ProtocolParsingStatus.NONE;
            int parsedRead = 0;
            try
            {
                parsedRead = obj.VirtualReadData(data, offset);
                if (!recursive)
                    TotalOffset += (ulong)parsedRead;

                if (obj is Welcome)
                    ServerVersion = (obj as Welcome).ServerVersion;

                if (obj is IMessage message)
                {
                    Events.OnMessage(message, out status);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                status = ProtocolParsingStatus.ERROR_PRIMARY;
            }
            Type expectedType = obj.GetType();
            int expectedLen = IOReady.SizeOf(expectedType);
            // EntitledAccounts and the two supplemental-field types are not checked; for every
            // other type a difference between bytes read and the type's size is only logged, and
            // parsing goes on.
            if (expectedLen != parsedRead && 
                !(obj is EntitledAccounts) &&
                !(obj is SupplementalNumericFields_MP) && 
                !(obj is SupplementalStringFields_MP))
                {
                    string messageString = string.Empty;
                    if (obj is IMessage msg)
                    {
                        messageString = msg.MsgType.ToString();
                    }
                    else
                    {
                        messageString = expectedType.FullName;
                    }
                    
                    Logging.Log("", "ProtocolStreamHandler.ProcessParse", $"Mismatch Message: {messageString} Read: {parsedRead} Length: {expectedLen}");
                }
            return expectedLen;
        }

        /// <summary>
        /// Walks a decompressed block frame by frame, passing each frame to Parse with recursive
        /// set. Each frame starts with a 16-bit length read with BitConverter that excludes its own
        /// two bytes, so a value of 38 means a 40-byte frame. Returns false only with status set to
        /// an error, which ProcessCompressedMessage passes back through Parse.
        /// </summary>
        private bool ProcessCompresssedBuffer(BinaryOperations compressedBuffer, out ProtocolParsingStatus status, bool onlyCharts = false)
        {
            status = ProtocolParsingStatus.NONE;

            int origPos = compressedBuffer.Position;
            int origCount = compressedBuffer.Count;
            int origLenFull = compressedBuffer.Length;
            int parsedMsgs = 0;
            ushort nextMsgLen = 0;

            // Stops once Length is two or fewer, since that can hold no more than a length field.
            while (compressedBuffer.Length > 2)
            {
                nextMsgLen = (ushort)(BitConverter.ToUInt16(compressedBuffer.Buffer, compressedBuffer.Position) + 2);
                if (nextMsgLen > compressedBuffer.Length)
                {
                    // A truncated frame longer than 300 bytes is treated as a corrupt length and
                    // reported as an error, so the connection is abandoned. Position and Count are
                    // restored to their values on entry. A shorter truncated frame leaves the
                    // rest of the data in place.
                    if (nextMsgLen > 300)
                    {
                        Logging.Log("Data", "Parsing", $"Message with wrong Data len = {nextMsgLen} and previous message processed is {LastMessageProcessed}");
                        compressedBuffer.Position = origPos;
                        compressedBuffer.Count = origCount;
                        status = ProtocolParsingStatus.ERROR_PRIMARY;
                        return false;
                    }
                    return true; // not enough data to check full message
                }

                // The return value of Parse is ignored and the position moves by nextMsgLen; a
                // COMPRESSED frame nested in the block returns at once from
                // ProcessCompressedMessage and is skipped.
                Parse(compressedBuffer.Buffer, compressedBuffer.Position, compressedBuffer.Count - compressedBuffer.Position, out status, true);

                switch (status)
                {
                    case ProtocolParsingStatus.ERROR_PRIMARY:
                    case ProtocolParsingStatus.ERROR_SECONDARY:
                        Logging.Log("Data", "Parsing", $"FAILED Parsing, parsedMsgs={parsedMsgs}  lenAtStart={origLenFull}  lenNow={compressedBuffer.Length}  nextMsgLen={nextMsgLen}");
                        // can't recover just throw away the compressed buffer
                        return false;
                }

                parsedMsgs++;
                compressedBuffer.Position += nextMsgLen;
            }

            // Position and Count go back to zero only when the block was consumed exactly.
            // Leftover bytes are not carried into the next block, because ProcessCompressedMessage
            // resets DecompressedBuffer on each decompression.
            if (compressedBuffer.Length == 0)
            {
                compressedBuffer.Count = 0;
                compressedBuffer.Position = 0;
            }

            return true;
        }

        /// <summary>
        /// Handles one frame at offset with count bytes available, where the frame size is Len plus
        /// the 2-byte length field. E.g. Len 98 with only 80 bytes available returns -1. Otherwise
        /// it returns Len + 2 even when the object read a different amount. It returns 0 when a
        /// top-level compressed block fails, or when a nested COMPRESSED frame is met.
        /// </summary>
        private int Parse(byte[] data, int offset, int count, out ProtocolParsingStatus status, bool recursive = false)  // when recursive or inside a compressed buffer, we are receiving a queued bundle so we don't want to report on CEP
        {
            status = ProtocolParsingStatus.NONE;

            PeekHeader.VirtualReadData(data, offset);       // just to peek, we don't want to advance the ptr
            int msgLen = PeekHeader.Len;
            MessageType msgType = PeekHeader.MsgType;
            if (msgLen + 2 > count)
                return -1;                                    // not enough to read the full message, we need more packets to read from Network                

            MessageTracker tracker = GetMessageTracker(msgType);
            tracker.Count++;
            if (msgType != MessageType.COMPRESSED)
                tracker.Stopwatch.Start();
            LastMessageProcessed = msgType;
            RxPackets++;
                                                            // compressed are managed outside
            int parsedRead = 0;
            // When ProcessCompressedMessage returns false (the normal case, and also after it logs
            // an exception), the frame continues below. COMPRESSED has no case in MessageFromType,
            // so it falls to PeekHeader, and the header itself goes to Events.OnMessage, which
            // sets status again.
            if (msgType == MessageType.COMPRESSED && ProcessCompressedMessage(data, offset, ref status, recursive, tracker, ref parsedRead))
                return 0;

            // Null means the frame is skipped with no event, e.g. a BAR_UPDATE whose Len is not
            // SubscribedBarUpdate._IOSize - 2; PeekHeader means the type has no object, so the
            // peeked header is reported instead.
            IOReady obj = MessageFromType(msgType, msgLen);
            bool hasIssues = obj == PeekHeader; // Uses this class when IOReady msg type not found
            if (obj == PeekHeader)
            {
                Events.OnMessage(PeekHeader, out status);
            }
            else if (obj != null)
            {
                parsedRead = ProcessParse(obj, data, offset, recursive, hasIssues, out status);
            }

            if (msgType != MessageType.COMPRESSED)
                tracker.Stopwatch.Stop();

            LastMessageSuccessful = msgType;

            // The list is static and shared across instances, so it is guarded by its own lock
            // rather than by this instance.
            lock (LastMessagesCircularList)
                LastMessagesCircularList.Add(new MessageData(msgType, obj?.GetType(), parsedRead, msgLen + 2, offset));

            // Types named here are not checked. Apart from COMPRESSED, any frame given no object
            // or the PeekHeader leaves parsedRead at 0, so such frames are always logged with
            // TotalOffset.
            switch (msgType)
            {
                case MessageType.OPSERIES:
                case MessageType.ENTITLED_ACCOUNTS:
                    break;
                default:
                    if (msgType != MessageType.OPEXPIRY && msgType != MessageType.SYMBOL_SUPPLEMENTAL_NUMERIC_FIELDS_MP && msgType != MessageType.SYMBOL_SUPPLEMENTAL_STRING_FIELDS_MP && parsedRead != (msgLen + 2))
                        Logging.Log("", "ProtocolStreamHandler.Parse", $"ERROR Mismatch {msgType.ToString()} mismatch on Len @ offset {TotalOffset}");
                    break;
            }

            return msgLen + 2;
        }

        /// <summary>
        /// Returns the tracker for a type, adding one the first time the type is seen; Parse calls
        /// it while running under ProcessIncomingData's instance lock.
        /// </summary>
        private MessageTracker GetMessageTracker(MessageType messageType)
        {
            MessageTracker tracker;
            if (!MessageTracking.TryGetValue(messageType, out tracker))
            {
                tracker = new MessageTracker(messageType);
                MessageTracking.Add(messageType, tracker);
            }

            return tracker;
        }

        /// <summary>
        /// Maps a header type to the reusable object that will read it, and several types share one
        /// object. Where two variants exist, headerLen excludes the two length bytes, so comparing
        /// it with _IOSize - 2 compares whole frame sizes: SSE, NYX_REQUEST and the OPRA chain
        /// types take the extended form when the frame is larger than the base one. RISK swaps in
        /// risk-side objects, null skips the frame, and PeekHeader is the fallback for unmapped
        /// types, including COMPRESSED.
        /// </summary>
        IOReady MessageFromType(MessageType type, int headerLen)
        {
            return type switch
            {
                MessageType.AUTH => Authentication,
                MessageType.AUTH_TOKEN => AuthToken,
                MessageType.AUTH_TOKEN2 => AuthToken2,
                MessageType.AUTH2 => Auth,
                MessageType.TIME => Time,
                MessageType.TIMEEX => TimeEx,    // SS time converted to ET
                MessageType.SYMBOL_UPDATE => Symbol,
                MessageType.VEC => HostVector,
                MessageType.CURRENT => Current,   // Symbol Security Status
                MessageType.LIMITS => Limits,
                MessageType.QUOTE => Quote,
                MessageType.TRADE => Trade,
                MessageType.BAR_UPDATE => (headerLen == MktDataProtocol.SubscribedBarUpdate._IOSize - 2) ? SubscribedBarUpdate : null,
                MessageType.L1_REQUEST => ReqOrDelLevel1Or2,
                MessageType.L1_UNSUBSCRIBE => ReqOrDelLevel1Or2,
                MessageType.L2_REQUEST => ReqOrDelLevel1Or2,
                MessageType.L2_UNSUBSCRIBE => ReqOrDelLevel1Or2,
                MessageType.L2_SNAPSHOT => ReqOrDelLevel1Or2,
                MessageType.HISTORY_REQUEST => ReqOrDelChartBar,
                MessageType.BAR_HISTORY_DATA_END => ReqOrDelChartBar,
                MessageType.LEVEL1UPDATEEX => Level1Ex,
                MessageType.MAKER => Maker,
                MessageType.WELCOME => Welcome,
                MessageType.OPEXPIRY => OptionExp,
                MessageType.OPEXPIRYEX => OptionExpEx,
                MessageType.OPSERIES => Option,
                MessageType.OPSERIESEX => OptionEx,
                MessageType.SYSMSG => SysMsg,
                MessageType.SERVERSTAT_REQ => ReqServerStat,
                MessageType.SERVERSTAT => RspServerStat,
                MessageType.SERVERSTAT2 => RspServerStat2,
                MessageType.SERVER_USER_STAT_REQ => ReqUserStat,
                MessageType.MKTINFO => MktInfo,
                MessageType.SSE => (headerLen > ShortLocate._IOSize - 2) ? ShortLocateEx : IncomingShortLocate,
                MessageType.OMS_OBJECT_MOVER => RiskObjectMover,
                MessageType.OMS_GROUP_USER_LIST => RiskManageListAccount,
                MessageType.SYMBOL_POSITION_UPDATE_ROUTE => (ParserType == ProtocolParserType.RISK) ? RiskEntity : Position,
                MessageType.POSITION_ROUTE_UPDATE => PositionDetails,
                MessageType.ROUTE_POS_UPDATE => _riskPositionOld,
                MessageType.OMS_GROUP_USER_LIST2 => RiskManageAccount2,
                MessageType.OMS_TRADER_LIST => RiskManageTrader,
                MessageType.DEFINE_BRANCH_SYMBOLS => BranchList,
                MessageType.SYMBOL_OBJECT_LIST_REQ => ReqSymbolList,
                MessageType.ORD_CANCEL_REQUEST_ROUTE => CancelOrderReq,
                MessageType.ROUTE_POST_POSITION_UPDATE => PositionDetails,
                MessageType.MANAGE_CANCEL_ALL_CONDITIONAL_ORDERS_ROUTE => (ParserType == ProtocolParserType.RISK) ? OrderConditional : null,
                MessageType.MANAGE_ADD_ORDER_ROUTE => Order,
                // CEP messages
                MessageType.OPEN_POSITION => AccountInfo,
                MessageType.LOGGED_IN => AccountInfo,
                MessageType.OPEN_POSITIONS => AccountInfo,
                MessageType.LOGGED_OUT => AccountInfo, // Security Gateway -> RiskServer
                MessageType.USER_ROUTE_ADD => RouteFeatures,
                MessageType.NYX_REQUEST => (headerLen > MktDataProtocol.ShortIndicator._IOSize - 2) ? ShortIndicatorEx : ShortIndicator,
                MessageType.OPRA_OPTION_CHAIN_EX => (headerLen > MktDataProtocol.ReqOptionChain._IOSize - 2) ? ReqOptionChainEx : ReqOptionChain,
                MessageType.OPRA_OPTION_CHAIN_EX_NO_ORDERING => (headerLen > MktDataProtocol.ReqOptionChain._IOSize - 2) ? ReqOptionChainEx : ReqOptionChain,
                MessageType.TOP_LIST_REQ => ReqTopList,
                MessageType.ALARM_REQ => ReqResearchOrAlarm,
                MessageType.ALARMPERF_REQ => ReqResearchOrAlarm,
                MessageType.RESEARCH_REQ => ReqResearchOrAlarm,
                MessageType.MACHINE_LEARNING_STRATEGY_PREDICTION_REQ => (ParserType == ProtocolParserType.RISK) ? RiskEntity : PeekHeader,
                MessageType.OMS_BRANCH => _omsBranch,
                MessageType.CEP_MANAGEMENT_COMMAND => ManagementCommand,
                MessageType.PING => Ping,                                // Server send Ping to client
                MessageType.CEP_LOAD_BALANCER_COMMAND => LoadBalancerMan,
                MessageType.CHAT_LIST_REQUEST => ChatGetUserList,
                MessageType.CHAT_LIST_RESPONSE => ChatRspUserList,
                MessageType.CHAT => Chat,
                MessageType.SYMBOL_SEARCH_RESULTS => SymbolSearchResults,
                MessageType.MSG_OMS_ORDER_V2 => RiskEntity,
                MessageType.MSG_OMS_COB_STRUCTURE_V2 => RiskSetting,
                MessageType.CRASH_REPORT => CrashReport,
                MessageType.RESEARCHORALARM_RSP => RspResearchOrAlarm,
                MessageType.ALARMPERF_RSP => RspResearchOrAlarm,
                MessageType.MACHINE_LEARNING_REQ => null,                 // no longer handled through QMS
                MessageType.OMS_ORDERS2 => (ParserType == ProtocolParserType.RISK) ? RiskEntity : IncomingOrder,
                MessageType.ORD_MOD_REJECT_ROUTE => (ParserType == ProtocolParserType.RISK) ? Order : IncomingOrder,
                MessageType.ORD_EXE_POST_ROUTE => OrderDetails1,
                MessageType.EXECUTION => OrderDetails1,
                MessageType.ROUTE_TRADE => OrderDetails2,
                MessageType.TRADE_INFO => OrderDetails2,
                MessageType.ENTITLED_AC_NO_COUNT => EntitledAcNo,
                MessageType.ENTITLED_ACCOUNTS => EntitledAccounts,
                MessageType.TOP_LIST => TopList,
                MessageType.ROUTE_DETAILS => LoadBalancerMan,
                MessageType.HOLDINGS => Position,
                MessageType.OMS_UNKNOWN_POSITIONS => Position,
                MessageType.SHORT_QUOTE_RESPONSE => ShortQuoteResponse,
                MessageType.SHORT_QUOTE_REQUEST => ShortQuoteRequest,
                MessageType.CLIENT_STATS => ClientStats,
                MessageType.OMS_ACCOUNT_ACTION => RiskAccountAction,
                MessageType.OMS_POSITION_ACTION => RiskPositionAction,
                MessageType.OMS_ORDER_ACTION => RiskOrderAction,
                MessageType.UPDATE_USER_SUBSCRIPTION => UpdClientSubscriptionParam,
                MessageType.SYMBOL_HALT_UPDATE => SymbolHalt,
                MessageType.SYMBOL_SUPPLEMENTAL_NUMERIC_FIELDS_MP => SymbolSupplementalNumericFields_MP,
                MessageType.SYMBOL_SUPPLEMENTAL_STRING_FIELDS_MP=> SymbolSupplementalStringFields_MP,
                MessageType.CLOCK_TIMES_MP => ClockTimes_MP,
                MessageType.Series => Series,
                MessageType.ChartServerBars => ChartServerBar,
                _ => PeekHeader
            };
        }

        /// <summary>
        /// Handles a top-level COMPRESSED frame by reading the chunk into Compress and appending
        /// its payload to CompressedBuffer. On an END or BEGIN_END chunk, it decompresses the
        /// gathered bytes with Snappy and parses the result through ProcessCompresssedBuffer.
        /// Returns true only when that parse fails, so that Parse returns 0 with the error status;
        /// for a nested COMPRESSED frame it returns true at once and the frame is skipped.
        /// Exceptions are logged and give false.
        /// </summary>
        private bool ProcessCompressedMessage(byte[] data, int offset, ref ProtocolParsingStatus status, bool recursive, MessageTracker tracker, ref int parsedRead)
        {
            if (recursive)
                return true;

            parsedRead = Compress.VirtualReadData(data, offset);
            TotalOffset += (ulong)parsedRead;

            ProtocolParsingStatus parsingStatus = ProtocolParsingStatus.NONE;
            // EventsEx is told about each chunk before it is buffered; later calls add the
            // decompressed size or the failure flag.
            EventsEx?.OnCompressedMessage(TotalOffset, Compress, data, offset, Compress.Len, recursive, false, 0, ref parsingStatus);

            // The wrapper is not counted as a packet, since the frames inside the block each add
            // one in Parse, and its bytes come off RxBytes.
            RxPackets--;
            RxBytes -= (Compress.Len + 2); // don't count Compress

            try
            {
                tracker.Stopwatch.Start();

                // A BEGIN chunk starts a new sequence and drops anything still buffered; BEGIN_END
                // is a single-chunk sequence, and any other chunk appends to what is already
                // there.
                if (Compress.Timing == TimingEnum.BEGIN || Compress.Timing == TimingEnum.BEGIN_END)
                {
                    CompressedBuffer.Position = 0;
                    CompressedBuffer.Count = 0;
                }

                if (Compress.payloadLen > 0)
                {
                    // On overflow the partial sequence is discarded and the exception reaches the
                    // outer catch, which logs it. The method then returns false, so Parse reports
                    // the frame through the PeekHeader fallback.
                    if (Compress.payloadLen > CompressedBuffer.Size - CompressedBuffer.Count)
                    {
                        int buffered = CompressedBuffer.Count;
                        CompressedBuffer.Position = 0;
                        CompressedBuffer.Count = 0;
                        tracker.Stopwatch.Stop();
                        throw new InvalidOperationException($"Compressed buffer overflow: payloadLen={Compress.payloadLen} buffered={buffered} size={CompressedBuffer.Size}");
                    }

                    Memory.Copy(Compress.payload, 0, CompressedBuffer.Buffer, CompressedBuffer.Count, Compress.payloadLen);
                    CompressedBuffer.Count += Compress.payloadLen;
                }

                if (Compress.Timing == TimingEnum.END || Compress.Timing == TimingEnum.BEGIN_END)
                {
                    // A Snappy block begins with its uncompressed size, and when the sequence
                    // began with BEGIN or BEGIN_END the block starts at index 0, so the size is
                    // read from the start of the buffer.
                    int length = Snappy.GetUncompressedLength(CompressedBuffer.Buffer);
                    // E.g. 400 buffered compressed bytes that decompress to 1,500 add 1,100 here.
                    RxBytes += length - CompressedBuffer.Count; // rx bytes are inflated by the pre-decompressed count

                    try
                    {
                        // Decompress writes from index 0 and returns the byte count, which becomes
                        // Count with Position reset, replacing anything left from the previous
                        // block.
                        DecompressedBuffer.Count = Snappy.Decompress(CompressedBuffer.Buffer.AsSpan(CompressedBuffer.Position, CompressedBuffer.Count), DecompressedBuffer.Buffer.AsSpan(0));
                        DecompressedBuffer.Position = 0;

                        tracker.Stopwatch.Stop();
                        EventsEx?.OnCompressedMessage(TotalOffset, Compress, data, offset, Compress.Len, recursive, false, DecompressedBuffer.Count, ref parsingStatus);
                    }
                    catch (Exception ex)
                    {
                        tracker.Stopwatch.Stop();
                        BaseUtils.Logging.Log("Snappy", "Crash", $"DecompressedBuffer.Count={DecompressedBuffer.Count} vs expected {length}");
                        EventsEx?.OnCompressedMessage(TotalOffset, Compress, data, offset, Compress.Len, recursive, true, 0, ref parsingStatus);
                        // Rethrown to the outer catch below, which logs it again and returns
                        // false.
                        throw ex;
                    }
                    
                    // A decompressed size that differs from the size stated in the block is only
                    // logged; parsing goes on with the bytes actually produced.
                    if (length != DecompressedBuffer.Count)
                        BaseUtils.Logging.Log("Snappy", "Mismatch", $"DecompressedBuffer.Count={DecompressedBuffer.Count} vs expected {length}");
                    // status is the status Parse passed in, so a failure inside the block reaches
                    // ProcessIncomingData as an error.
                    if (!ProcessCompresssedBuffer(DecompressedBuffer, out status))
                    {
                        Logging.Log("", "ProtocolStreamHandler.Parse", "ERROR Failed parsing compressed message");
                        return true;    // abandon any further processing
                    }
                }
                else
                {
                    // Chunks before END only extend the buffer; nothing is parsed until the
                    // closing chunk arrives.
                    tracker.Stopwatch.Stop();
                }
            }
            catch (Exception e)
            {
                ExceptionLogging.LogException(e);
            }

            return false;
        }
    }
}
