using BaseUtils;

namespace RalvoLio.Models.DataClient.Interfaces
{
    /// <summary>
    /// A trading halt or resume of one symbol. The feed ends its first dump of halts with an entry
    /// of empty Symbol and HaltStatus "Loading-Complete".
    /// </summary>
    public interface ISymbolHalt
    {
        FastString Symbol { get; }
        FastString HaltStatus { get; }
        FastString Reason { get; }
    }

    /// <summary>
    /// A research or alarm hit (new high, new low, ...) of a symbol. Type is the alarm kind's code;
    /// PercNetCh the net change in percent.
    /// </summary>
    public interface IRspResearchOrAlarm
    {
        string Symbol { get; }
        int Type { get; }
        double Price { get; }
        double NetChg { get; }
        double PercNetCh { get; }
        long Volume { get; }
    }

    /// <summary>
    /// A chat message as the stream handler reads it; nothing hands it on (no window listens for
    /// chat) and no caller reads a member through this interface yet.
    /// </summary>
    public interface IChat
    {
    }

    /// <summary>
    /// The list of chat users; handed on as is.
    /// </summary>
    public interface IChatUserList
    {
    }

    /// <summary>
    /// A news key (a headline's id) announced by the data server; handed on as is.
    /// </summary>
    public interface INewsKey
    {
    }

    /// <summary>
    /// An OMS branch record for the risk windows; handed on as is.
    /// </summary>
    public interface IOMSBranch
    {
    }

    /// <summary>
    /// An update of a subscribed chart bar; the subscription manager takes it and does nothing yet.
    /// </summary>
    public interface ISubscribedBarUpdate
    {
    }

    /// <summary>
    /// A short-sale indicator of a symbol, pushed on the market-data provider's stream as is.
    /// </summary>
    public interface IShortIndicator
    {
    }

    /// <summary>
    /// A short-locate quote: the price offered for locating Symbol, and when (UpdatedDate, in
    /// seconds since 1970).
    /// </summary>
    public interface IShortQuoteResponse
    {
        string Symbol { get; }
        double LocatePrice { get; }
        double UpdatedDate { get; }
    }
}
