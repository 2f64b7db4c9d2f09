using BaseUtils.Markets;

namespace BaseUtils.Interfaces
{
    /// <summary>
    /// One market maker's quote in a Level 2 book.
    /// </summary>
    public interface ILevel2QuoteData
    {
        double Bid { get; }
        uint BidSize { get; }
        byte BidMk { get; }
        double Ask { get; }
        uint AskSize { get; }
        byte AskMk { get; }
        uint MMIDAsInt { get; }
        string MMID { get; }
        byte Condition { get; }
        SourceFeed SourceFeed { get; }
    }
}
