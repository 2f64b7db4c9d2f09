/*
 * Copies one depth entry from an IMaker into an immutable snapshot of bid and ask price, size and
 * market-maker fields, plus the feed it came from.
 */
using BaseUtils.Interfaces;
using BaseUtils.Markets;

using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.Subscriptions
{
	public class Level2QuoteData : ILevel2QuoteData
	{
		public Level2QuoteData(IMaker depth)
		{
			// The bid and ask market-maker bytes are both taken from the same MMCode value.
			Bid = depth.BidPrice; BidSize = depth.BidSize; BidMk = depth.MMCode;
			Ask = depth.AskPrice; AskSize = depth.AskSize; AskMk = depth.MMCode;
			MMIDAsInt = depth.MMIDAsInt; MMID = depth.MMID; Condition = depth.Condition;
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
}
