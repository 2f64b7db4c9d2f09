using RalvoLio.Models.Locates.Enums;

namespace RalvoLio.Models.Accounts
{
    /// <summary>
    /// A locate quote or credit request to the account service: Quantity shares of Symbol for
    /// AccountId, under the client's request id QuoteReqID.
    /// </summary>
    public interface ILocateQuoteRequest
    {
        string AccountId { get; }
        string Symbol { get; }
        string QuoteReqID { get; }
        int Quantity { get; }
        LocateType LocateType { get; }
    }

    /// <summary>
    /// An accept or cancel of the quote QuoteReqID of AccountId.
    /// </summary>
    public interface ILocateAction
    {
        string AccountId { get; }
        string QuoteReqID { get; }
    }

    /// <summary>
    /// Body of api/accounts/locates/quote and .../sell (also the hub's "LocateQuote" argument).
    /// </summary>
    public class LocateQuoteRequest : ILocateQuoteRequest
    {
        public string AccountId { get; set; }
        public string Symbol { get; set; }
        public string QuoteReqID { get; set; }
        public int Quantity { get; set; }
        public LocateType LocateType { get; set; }
    }

    /// <summary>
    /// Body of api/accounts/locates/accept and .../cancel.
    /// </summary>
    public class LocateAction : ILocateAction
    {
        public string AccountId { get; set; }
        public string QuoteReqID { get; set; }
    }
}
