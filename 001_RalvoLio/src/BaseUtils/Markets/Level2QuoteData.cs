/*
 * Copies one market maker's depth entry into a read-only level 2 quote, reading every value once
 * in the constructor so the quote holds a snapshot of the entry at that moment. IMaker also
 * exposes SymCode, which the quote does not carry.
 */
using System.Linq;
using BaseUtils.Interfaces;

namespace BaseUtils.Markets
{
    /// <summary>
    /// Level 2 quote built from a market maker's depth entry
    /// </summary>
    public class Level2QuoteData : ILevel2QuoteData
    {
        public Level2QuoteData(IMaker depth)
        {
            Bid = depth.BidPrice;
            BidSize = depth.BidSize;
            BidMk = depth.MMCode;
            Ask = depth.AskPrice;
            AskSize = depth.AskSize;
            // The depth entry has a single MMCode, so the bid and ask sides both get the same
            // maker code.
            AskMk = depth.MMCode;
            MMIDAsInt = depth.MMIDAsInt;
            MMID = depth.MMID;
            Condition = depth.Condition;
            // The raw feed byte is cast to SourceFeed without any range check, so a byte with no
            // matching member still produces an enum value.
            SourceFeed = (SourceFeed)depth.Feed;
        }

        public double Bid { get; }
        public uint BidSize { get; }
        public byte BidMk { get; }
        public double Ask { get; }
        public uint AskSize { get; }
        public byte AskMk { get; }
        public uint MMIDAsInt { get; }
        public string MMID { get; }
        public byte Condition { get; }
        public SourceFeed SourceFeed { get; }
    }

    /// <summary>
    /// A market maker's depth entry
    /// </summary>
    public interface IMaker
    {
        double BidPrice { get; }
        uint BidSize { get; }
        byte MMCode { get; }
        double AskPrice { get; }
        uint AskSize { get; }
        uint MMIDAsInt { get; }
        string MMID { get; }
        byte Condition { get; }
        byte Feed { get; }
        uint SymCode { get; }
    }
}
