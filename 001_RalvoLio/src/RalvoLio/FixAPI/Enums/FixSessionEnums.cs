namespace RalvoLio.FixAPI.Enums
{
    /// <summary>
    /// The role a session plays on its connection.
    /// </summary>
    public enum FixSessionType
    {
        Unknown = 0,
        /// <summary>
        /// We connect and send the logon.
        /// </summary>
        Initiator = 1,
        /// <summary>
        /// The counter party connects and logs on to us.
        /// </summary>
        Acceptor = 2,
        /// <summary>
        /// A standard session that receives copies of another session's messages.
        /// </summary>
        DropCopy = 3,
    }

    /// <summary>
    /// Which session log a message is written to.
    /// </summary>
    public enum FixSessionFileType
    {
        Unknown = 0,
        Incoming = 1,
        Outgoing = 2,
    }

    /// <summary>
    /// MsgType (tag 35) values; each value is the character sent on the wire.
    /// </summary>
    public enum FixMsgType
    {
        Unknown = 0,
        Heartbeat = '0',
        TestRequest = '1',
        ResendRequest = '2',
        Reject = '3',
        SequenceReset = '4',
        Logout = '5',
        ExecutionReport = '8',
        OrderCancelReject = '9',
        Logon = 'A',
        NewOrderSingle = 'D',
        OrderCancelRequest = 'F',
        OrderCancelReplaceRequest = 'G',
        OrderStatusRequest = 'H',
    }

    /// <summary>
    /// FIX tags; each value is the tag number.
    /// </summary>
    public enum FixField
    {
        None = 0,
        Account = 1,
        AvgPx = 6,
        BeginSeqNo = 7,
        BeginString = 8,
        BodyLength = 9,
        CheckSum = 10,
        ClOrdID = 11,
        CumQty = 14,
        EndSeqNo = 16,
        ExecID = 17,
        ExecInst = 18,
        LastPx = 31,
        LastQty = 32,
        MsgSeqNum = 34,
        MsgType = 35,
        NewSeqNo = 36,
        OrderID = 37,
        OrderQty = 38,
        OrdStatus = 39,
        OrdType = 40,
        OrigClOrdID = 41,
        PossDupFlag = 43,
        Price = 44,
        RefSeqNum = 45,
        SenderCompID = 49,
        SenderSubID = 50,
        SendingTime = 52,
        Side = 54,
        Symbol = 55,
        TargetCompID = 56,
        TargetSubID = 57,
        Text = 58,
        TimeInForce = 59,
        TransactTime = 60,
        EncryptMethod = 98,
        StopPx = 99,
        ExDestination = 100,
        HeartBtInt = 108,
        TestReqID = 112,
        GapFillFlag = 123,
        ResetSeqNumFlag = 141,
        ExecType = 150,
        LeavesQty = 151,
        TradingSessionID = 336,
        Username = 553,
        Password = 554,
    }
}
