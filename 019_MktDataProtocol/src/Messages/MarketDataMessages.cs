/*
 * Defines the fixed-layout binary messages of a market data link: symbol mapping, quotes, trades,
 * snapshots, limits, depth, bars, subscriptions, top lists, halts, searches, option chains,
 * research, alarms and chat. Every class derives from Header, measures its own layout once through
 * IOReady.SizeOf and hands that size, plus a MessageType, to the Header constructor.
 * VirtualReadData and VirtualWriteData let Header handle its part first, then walk the public
 * fields in one fixed order, advancing a local offset by what each member reports. Raw fields hold
 * the values as they travel, while read-only properties turn scaled prices into doubles through
 * MakePrice and times of day into TimeSpans from milliseconds. Extended classes run their base
 * class's read or write first and append their own fields after it.
 */
using System;
using BaseUtils;
using RalvoLio.DataClient.Interfaces;
using BaseUtils.Markets;
using RalvoLio.Models.DataClient.Interfaces;
using MessageType = RalvoLio.Models.DataClient.Types.MessageType;

namespace MktDataProtocol
{
    /// <summary>
    /// Ties a ticker to the symbol code the later messages carry, with its exchange, names and
    /// time base (epoch seconds of the session). The ticker SYSMSG marks that logon is complete.
    /// </summary>
    public class Symbol : Header, ISymbol
    {
        /// <summary>
        /// The size is computed once, when the static field is first initialized, so it is ready
        /// before any constructor passes it to Header. Every read and write below returns this
        /// value, not the sum the offset reached, so callers step through a buffer in records of a
        /// fixed size.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(Symbol));

        /// <summary>
        /// Field initializers run before this base call, so the FastString buffers below already
        /// exist when Header is constructed with SYMBOL_UPDATE.
        /// </summary>
        public Symbol()
            : base(_IOSize, MessageType.SYMBOL_UPDATE)
        {
        }

        /// <summary>
        /// The code is the first member after the header part, ahead of the ticker; the response
        /// classes here use that order, while the request classes put the ticker first.
        /// </summary>
        public uint symc;
        /// <summary>
        /// Each FastString is created with the same capacity as the [IOSize] width placed on it;
        /// keep the two equal when a field is resized.
        /// </summary>
        [IOSize(32)] public FastString symbol = new FastString(32);
        [IOSize(16)] public FastString exchange = new FastString(16);
        [IOSize(64)] public FastString description = new FastString(64);
        [IOSize(4)] public FastString country = new FastString(4);
        [IOSize(4)] public FastString currency = new FastString(4);
        /// <summary>
        /// Copied to and from the buffer unchanged; no property converts it, unlike the millisecond
        /// times of Quote and Trade.
        /// </summary>
        public uint timebase;
        public byte flags;
        public byte exchangeId;
        /// <summary>
        /// The NAICS code travels as text of width 8, while the SIC code below is a plain uint.
        /// </summary>
        [IOSize(8)] public FastString naicsCode = new FastString(8);
        public uint sicCode;
        public byte isShortRestricted;

        public override uint SymbolCode { get => symc; set => symc = value; }
        /// <summary>
        /// The string properties wrap the FastString buffers: a setter copies into the existing
        /// buffer through CopyFrom and a getter builds a string from it through AsString.
        /// </summary>
        public string SymbolTicker { get => symbol.AsString; set => symbol.CopyFrom(value, true); }
        public string Exchange { get => exchange.AsString; set => exchange.CopyFrom(value, true); }
        public string Description { get => description.AsString; set => description.CopyFrom(value, true); }
        public string Country { get => country.AsString; set => country.CopyFrom(value, true); }
        public string Currency { get => currency.AsString; set => currency.CopyFrom(value, true); }
        public uint Timebase { get => timebase; set => timebase = value; }
        public byte Flags { get => flags; set => flags = value; }
        public byte ExchangeId { get => exchangeId; set => exchangeId = value; }
        public string NaicsCode { get => naicsCode.AsString; set => naicsCode.CopyFrom(value, true); }
        public uint SicCode { get => sicCode; set => sicCode = value; }
        public byte IsShortRestricted { get => isShortRestricted; set => isShortRestricted = value; }

        /// <summary>
        /// Reads members in exactly the order VirtualWriteData writes them; moving, adding or
        /// retyping a field in one method without the other shifts every later member. Each call
        /// returns its byte count and the offset accumulates it: if the uint symc reports 4 bytes,
        /// the 32-wide ticker starts 4 bytes after it.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out symc);
            offset += symbol.VirtualReadData(buffer, offset);
            offset += exchange.VirtualReadData(buffer, offset);
            offset += description.VirtualReadData(buffer, offset);
            offset += country.VirtualReadData(buffer, offset);
            offset += currency.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out timebase);
            offset += IOReady.ReadMember(buffer, offset, out flags);
            offset += IOReady.ReadMember(buffer, offset, out exchangeId);
            offset += naicsCode.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out sicCode);
            offset += IOReady.ReadMember(buffer, offset, out isShortRestricted);
            // The final offset is dropped; returning the fixed size means the caller moves on by
            // _IOSize whatever the members summed to.
            return _IOSize;
        }

        /// <summary>
        /// Writes Header's part at the given offset and then the members in the read order; nothing
        /// here checks the buffer, so it must hold _IOSize bytes from offset.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, symc);
            offset += symbol.VirtualWriteData(buffer, offset);
            offset += exchange.VirtualWriteData(buffer, offset);
            offset += description.VirtualWriteData(buffer, offset);
            offset += country.VirtualWriteData(buffer, offset);
            offset += currency.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, timebase);
            offset += IOReady.WriteMember(buffer, offset, flags);
            offset += IOReady.WriteMember(buffer, offset, exchangeId);
            offset += naicsCode.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, sicCode);
            offset += IOReady.WriteMember(buffer, offset, isShortRestricted);
            return _IOSize;
        }
    }

    /// <summary>
    /// Descriptive data of one symbol code.
    /// </summary>
    public class SymbolInfo : Header
    {
        /// <summary>
        /// Sized from its own type, apart from Symbol, although the two share their leading
        /// members.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(SymbolInfo));

        /// <summary>
        /// Unlike the other messages here it passes MessageType.NONE to Header rather than a type
        /// of its own.
        /// </summary>
        public SymbolInfo()
            : base(_IOSize, MessageType.NONE)
        {
        }

        public uint symc;
        [IOSize(32)] public FastString symbol = new FastString(32);
        [IOSize(64)] public FastString description = new FastString(64);
        /// <summary>
        /// The last member; no property wraps it, so callers use the byte directly.
        /// </summary>
        public byte SecurityType;

        public override uint SymbolCode { get => symc; set => symc = value; }
        public string SymbolTicker { get => symbol.AsString; set => symbol.CopyFrom(value, true); }
        public string Description { get => description.AsString; set => description.CopyFrom(value, true); }

        /// <summary>
        /// Shares Symbol's first two members (code, then the 32-wide ticker) and then differs: the
        /// description follows the ticker directly, with no exchange between them.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out symc);
            offset += symbol.VirtualReadData(buffer, offset);
            offset += description.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out SecurityType);
            return _IOSize;
        }

        /// <summary>
        /// Mirrors VirtualReadData member for member, so an instance written here reads back into
        /// the same values.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, symc);
            offset += symbol.VirtualWriteData(buffer, offset);
            offset += description.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, SecurityType);
            return _IOSize;
        }
    }

    /// <summary>
    /// Best bid and offer of a symbol code at a time of day (milliseconds since midnight).
    /// </summary>
    public class Quote : Header, IQuote
    {
        /// <summary>
        /// Quote's own layout size; each record in a buffer occupies exactly this many bytes.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(Quote));

        public Quote()
            : base(_IOSize, MessageType.QUOTE)
        {
        }

        public uint symc;
        /// <summary>
        /// Milliseconds since midnight as a uint; Time turns it into a TimeSpan.
        /// </summary>
        public uint time;
        /// <summary>
        /// Prices are scaled integers; the sizes beside them are signed ints, unlike the uint sizes
        /// in Maker.
        /// </summary>
        public uint bid;
        public int bidSize;
        public byte bidExch;
        public uint ask;
        public int askSize;
        public byte askExch;
        public byte condition;
        public byte flags;

        public override uint SymbolCode { get => symc; set => symc = value; }
        /// <summary>
        /// Converts the raw count directly: 34,200,000 ms gives a TimeSpan of 09:30:00.
        /// </summary>
        public TimeSpan Time => TimeSpan.FromMilliseconds(time);
        /// <summary>
        /// Bid and Ask go through MakePrice, while sizes, exchange bytes, condition and flags are
        /// handed out raw.
        /// </summary>
        public double Bid => MakePrice(bid);
        public int BidSize => bidSize;
        public byte BidExch => bidExch;
        public double Ask => MakePrice(ask);
        public int AskSize => askSize;
        public byte AskExch => askExch;
        public byte Condition => condition;
        public byte Flags => flags;

        /// <summary>
        /// After the code and time, each side follows as price, size and exchange byte in turn, bid
        /// before ask; condition and flags trail.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out symc);
            offset += IOReady.ReadMember(buffer, offset, out time);
            offset += IOReady.ReadMember(buffer, offset, out bid);
            offset += IOReady.ReadMember(buffer, offset, out bidSize);
            offset += IOReady.ReadMember(buffer, offset, out bidExch);
            offset += IOReady.ReadMember(buffer, offset, out ask);
            offset += IOReady.ReadMember(buffer, offset, out askSize);
            offset += IOReady.ReadMember(buffer, offset, out askExch);
            offset += IOReady.ReadMember(buffer, offset, out condition);
            offset += IOReady.ReadMember(buffer, offset, out flags);
            return _IOSize;
        }

        /// <summary>
        /// Same member order as VirtualReadData; the two must change together.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, symc);
            offset += IOReady.WriteMember(buffer, offset, time);
            offset += IOReady.WriteMember(buffer, offset, bid);
            offset += IOReady.WriteMember(buffer, offset, bidSize);
            offset += IOReady.WriteMember(buffer, offset, bidExch);
            offset += IOReady.WriteMember(buffer, offset, ask);
            offset += IOReady.WriteMember(buffer, offset, askSize);
            offset += IOReady.WriteMember(buffer, offset, askExch);
            offset += IOReady.WriteMember(buffer, offset, condition);
            offset += IOReady.WriteMember(buffer, offset, flags);
            return _IOSize;
        }
    }

    /// <summary>
    /// One trade print of a symbol code with the running VWAP and volume.
    /// </summary>
    public class Trade : Header, ITrade
    {
        /// <summary>
        /// Trade's own layout size, returned by both read and write.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(Trade));

        public Trade()
            : base(_IOSize, MessageType.TRADE)
        {
        }

        public uint symc;
        public uint time;
        /// <summary>
        /// Scaled price; Price turns it into a double through MakePrice.
        /// </summary>
        public uint price;
        public int size;
        public byte market;
        public byte flags;
        public byte condition;
        /// <summary>
        /// The running VWAP is scaled like the price and converted the same way by the VWAP
        /// property.
        /// </summary>
        public uint vwap;
        /// <summary>
        /// 64-bit volume, the last member of the layout.
        /// </summary>
        public long volume;

        public override uint SymbolCode { get => symc; set => symc = value; }
        /// <summary>
        /// Same millisecond conversion as Quote.Time: 57,600,000 ms gives 16:00:00.
        /// </summary>
        public TimeSpan Time => TimeSpan.FromMilliseconds(time);
        public double Price => MakePrice(price);
        public int Size => size;
        public byte Market => market;
        public byte Flags => flags;
        public byte Condition => condition;
        public double VWAP => MakePrice(vwap);
        public long Volume => volume;

        /// <summary>
        /// Order: code, time, price, size, market, flags, condition, VWAP, volume; flags come
        /// before condition here, the reverse of Quote.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out symc);
            offset += IOReady.ReadMember(buffer, offset, out time);
            offset += IOReady.ReadMember(buffer, offset, out price);
            offset += IOReady.ReadMember(buffer, offset, out size);
            offset += IOReady.ReadMember(buffer, offset, out market);
            offset += IOReady.ReadMember(buffer, offset, out flags);
            offset += IOReady.ReadMember(buffer, offset, out condition);
            offset += IOReady.ReadMember(buffer, offset, out vwap);
            offset += IOReady.ReadMember(buffer, offset, out volume);
            return _IOSize;
        }

        /// <summary>
        /// Writes in the order VirtualReadData reads, starting with Header's part.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, symc);
            offset += IOReady.WriteMember(buffer, offset, time);
            offset += IOReady.WriteMember(buffer, offset, price);
            offset += IOReady.WriteMember(buffer, offset, size);
            offset += IOReady.WriteMember(buffer, offset, market);
            offset += IOReady.WriteMember(buffer, offset, flags);
            offset += IOReady.WriteMember(buffer, offset, condition);
            offset += IOReady.WriteMember(buffer, offset, vwap);
            offset += IOReady.WriteMember(buffer, offset, volume);
            return _IOSize;
        }
    }

    /// <summary>
    /// The current state of a symbol code: volume, last quote and last trade.
    /// </summary>
    public class Current : Header, ILiveCurrent
    {
        /// <summary>
        /// Current's own layout size, the largest of the quote and trade messages here.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(Current));

        public Current()
            : base(_IOSize, MessageType.CURRENT)
        {
        }

        public uint symc;
        /// <summary>
        /// Volume follows the code directly in this layout, while Trade carries it last.
        /// </summary>
        public long volume;
        public uint bid;
        public int bidSize;
        public byte bidExch;
        public uint ask;
        public int askSize;
        public byte askExch;
        /// <summary>
        /// Both last-quote and last-trade times are milliseconds since midnight, converted by their
        /// properties like Quote.Time.
        /// </summary>
        public uint lastQuoteTime;
        public uint vwap;
        public uint lastTradeTime;
        public uint lastTradePrice;
        public int lastTradeSize;
        public byte lastTradeExch;

        public override uint SymbolCode { get => symc; set => symc = value; }
        public long Volume => volume;
        public double Bid => MakePrice(bid);
        public int BidSize => bidSize;
        public byte BidExch => bidExch;
        public double Ask => MakePrice(ask);
        public int AskSize => askSize;
        public byte AskExch => askExch;
        /// <summary>
        /// 45,000,500 ms gives 12:30:00.500.
        /// </summary>
        public TimeSpan LastQuoteTime => TimeSpan.FromMilliseconds(lastQuoteTime);
        public double VWAP => MakePrice(vwap);
        public TimeSpan LastTradeTime => TimeSpan.FromMilliseconds(lastTradeTime);
        public double LastTradePrice => MakePrice(lastTradePrice);
        public int LastTradeSize => lastTradeSize;
        public byte LastTradeExch => lastTradeExch;

        /// <summary>
        /// The members come in three groups: volume, then the quote side (bid, ask, quote time),
        /// then the trade side (VWAP, trade time, price, size, exchange).
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out symc);
            offset += IOReady.ReadMember(buffer, offset, out volume);
            offset += IOReady.ReadMember(buffer, offset, out bid);
            offset += IOReady.ReadMember(buffer, offset, out bidSize);
            offset += IOReady.ReadMember(buffer, offset, out bidExch);
            offset += IOReady.ReadMember(buffer, offset, out ask);
            offset += IOReady.ReadMember(buffer, offset, out askSize);
            offset += IOReady.ReadMember(buffer, offset, out askExch);
            offset += IOReady.ReadMember(buffer, offset, out lastQuoteTime);
            offset += IOReady.ReadMember(buffer, offset, out vwap);
            offset += IOReady.ReadMember(buffer, offset, out lastTradeTime);
            offset += IOReady.ReadMember(buffer, offset, out lastTradePrice);
            offset += IOReady.ReadMember(buffer, offset, out lastTradeSize);
            offset += IOReady.ReadMember(buffer, offset, out lastTradeExch);
            return _IOSize;
        }

        /// <summary>
        /// Mirrors VirtualReadData; the grouping order must stay identical in both.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, symc);
            offset += IOReady.WriteMember(buffer, offset, volume);
            offset += IOReady.WriteMember(buffer, offset, bid);
            offset += IOReady.WriteMember(buffer, offset, bidSize);
            offset += IOReady.WriteMember(buffer, offset, bidExch);
            offset += IOReady.WriteMember(buffer, offset, ask);
            offset += IOReady.WriteMember(buffer, offset, askSize);
            offset += IOReady.WriteMember(buffer, offset, askExch);
            offset += IOReady.WriteMember(buffer, offset, lastQuoteTime);
            offset += IOReady.WriteMember(buffer, offset, vwap);
            offset += IOReady.WriteMember(buffer, offset, lastTradeTime);
            offset += IOReady.WriteMember(buffer, offset, lastTradePrice);
            offset += IOReady.WriteMember(buffer, offset, lastTradeSize);
            offset += IOReady.WriteMember(buffer, offset, lastTradeExch);
            return _IOSize;
        }
    }

    /// <summary>
    /// The day's and the year's limits of a symbol code.
    /// </summary>
    public class Limits : Header, ISymbolLimits
    {
        /// <summary>
        /// Limits' own layout size.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(Limits));

        public Limits()
            : base(_IOSize, MessageType.LIMITS)
        {
        }

        public uint symc;
        /// <summary>
        /// All nine limits are scaled uint prices and each has a matching MakePrice property below.
        /// </summary>
        public uint open;
        public uint high;
        public uint low;
        public uint close;
        public uint yearHigh;
        public uint yearLow;
        public uint prevClose;
        public uint preMktHigh;
        public uint preMktLow;

        public override uint SymbolCode { get => symc; set => symc = value; }
        public double Open => MakePrice(open);
        public double High => MakePrice(high);
        public double Low => MakePrice(low);
        public double Close => MakePrice(close);
        public double YearHigh => MakePrice(yearHigh);
        public double YearLow => MakePrice(yearLow);
        public double PrevClose => MakePrice(prevClose);
        public double PreMktHigh => MakePrice(preMktHigh);
        public double PreMktLow => MakePrice(preMktLow);

        /// <summary>
        /// Order: code, open, high, low, close, year high, year low, previous close, pre-market
        /// high, pre-market low.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out symc);
            offset += IOReady.ReadMember(buffer, offset, out open);
            offset += IOReady.ReadMember(buffer, offset, out high);
            offset += IOReady.ReadMember(buffer, offset, out low);
            offset += IOReady.ReadMember(buffer, offset, out close);
            offset += IOReady.ReadMember(buffer, offset, out yearHigh);
            offset += IOReady.ReadMember(buffer, offset, out yearLow);
            offset += IOReady.ReadMember(buffer, offset, out prevClose);
            offset += IOReady.ReadMember(buffer, offset, out preMktHigh);
            offset += IOReady.ReadMember(buffer, offset, out preMktLow);
            return _IOSize;
        }

        /// <summary>
        /// Same order as VirtualReadData.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, symc);
            offset += IOReady.WriteMember(buffer, offset, open);
            offset += IOReady.WriteMember(buffer, offset, high);
            offset += IOReady.WriteMember(buffer, offset, low);
            offset += IOReady.WriteMember(buffer, offset, close);
            offset += IOReady.WriteMember(buffer, offset, yearHigh);
            offset += IOReady.WriteMember(buffer, offset, yearLow);
            offset += IOReady.WriteMember(buffer, offset, prevClose);
            offset += IOReady.WriteMember(buffer, offset, preMktHigh);
            offset += IOReady.WriteMember(buffer, offset, preMktLow);
            return _IOSize;
        }
    }

    /// <summary>
    /// One market maker's depth quote (Level II) for a symbol code; the MMID travels as four
    /// characters packed in a uint.
    /// </summary>
    public class Maker : Header, IMaker
    {
        /// <summary>
        /// Maker's own layout size.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(Maker));

        public Maker()
            : base(_IOSize, MessageType.MAKER)
        {
        }

        public uint symc;
        /// <summary>
        /// Prices are scaled like the others, but the sizes in this message are uint rather than
        /// int.
        /// </summary>
        public uint bid;
        public uint bidSize;
        /// <summary>
        /// A one-byte code carried apart from the four-character MMID further down.
        /// </summary>
        public byte mmCode;
        public uint ask;
        public uint askSize;
        /// <summary>
        /// Four ASCII characters packed in one uint, decoded by the MMID property.
        /// </summary>
        public uint mmid;
        public byte condition;
        public byte feed;

        public override uint SymbolCode { get => symc; set => symc = value; }
        /// <summary>
        /// A second read-only view of symc next to SymbolCode.
        /// </summary>
        public uint SymCode => symc;
        public double BidPrice => MakePrice(bid);
        public uint BidSize => bidSize;
        public byte MMCode => mmCode;
        public double AskPrice => MakePrice(ask);
        public uint AskSize => askSize;
        public uint MMIDAsInt => mmid;
        /// <summary>
        /// BitConverter.GetBytes yields the four bytes in the machine's byte order, ASCII decoding
        /// turns each into one character and TrimEnd drops trailing NULs and spaces. On a
        /// little-endian machine 0x00434241 gives bytes 41 42 43 00 and so "ABC"; a byte of 128 or
        /// more decodes as '?'.
        /// </summary>
        public string MMID => System.Text.Encoding.ASCII.GetString(BitConverter.GetBytes(mmid)).TrimEnd('\0', ' ');
        public byte Condition => condition;
        public byte Feed => feed;

        /// <summary>
        /// Order: code, bid, bid size, MM code, ask, ask size, MMID, condition, feed; the MM code
        /// sits between the two sides.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out symc);
            offset += IOReady.ReadMember(buffer, offset, out bid);
            offset += IOReady.ReadMember(buffer, offset, out bidSize);
            offset += IOReady.ReadMember(buffer, offset, out mmCode);
            offset += IOReady.ReadMember(buffer, offset, out ask);
            offset += IOReady.ReadMember(buffer, offset, out askSize);
            offset += IOReady.ReadMember(buffer, offset, out mmid);
            offset += IOReady.ReadMember(buffer, offset, out condition);
            offset += IOReady.ReadMember(buffer, offset, out feed);
            return _IOSize;
        }

        /// <summary>
        /// Same order as VirtualReadData.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, symc);
            offset += IOReady.WriteMember(buffer, offset, bid);
            offset += IOReady.WriteMember(buffer, offset, bidSize);
            offset += IOReady.WriteMember(buffer, offset, mmCode);
            offset += IOReady.WriteMember(buffer, offset, ask);
            offset += IOReady.WriteMember(buffer, offset, askSize);
            offset += IOReady.WriteMember(buffer, offset, mmid);
            offset += IOReady.WriteMember(buffer, offset, condition);
            offset += IOReady.WriteMember(buffer, offset, feed);
            return _IOSize;
        }
    }

    /// <summary>
    /// A combined Level I update of a symbol code: quote, last trade and volume at a time of day.
    /// </summary>
    public class Level1Ex : Header
    {
        /// <summary>
        /// Level1Ex's own layout size.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(Level1Ex));

        public Level1Ex()
            : base(_IOSize, MessageType.LEVEL1UPDATEEX)
        {
        }

        public uint symc;
        /// <summary>
        /// Milliseconds since midnight, exposed through Time.
        /// </summary>
        public uint time;
        public uint bid;
        public int bidSize;
        public uint ask;
        public int askSize;
        public uint last;
        /// <summary>
        /// Sizes and the 64-bit volume have no properties; callers read these public fields
        /// directly.
        /// </summary>
        public int lastSize;
        public long volume;

        public override uint SymbolCode { get => symc; set => symc = value; }
        public TimeSpan Time => TimeSpan.FromMilliseconds(time);
        public double Bid => MakePrice(bid);
        public double Ask => MakePrice(ask);
        /// <summary>
        /// Last is converted through MakePrice like Bid and Ask.
        /// </summary>
        public double Last => MakePrice(last);

        /// <summary>
        /// Order: code, time, bid, bid size, ask, ask size, last, last size, volume; unlike Quote
        /// there are no exchange bytes.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out symc);
            offset += IOReady.ReadMember(buffer, offset, out time);
            offset += IOReady.ReadMember(buffer, offset, out bid);
            offset += IOReady.ReadMember(buffer, offset, out bidSize);
            offset += IOReady.ReadMember(buffer, offset, out ask);
            offset += IOReady.ReadMember(buffer, offset, out askSize);
            offset += IOReady.ReadMember(buffer, offset, out last);
            offset += IOReady.ReadMember(buffer, offset, out lastSize);
            offset += IOReady.ReadMember(buffer, offset, out volume);
            return _IOSize;
        }

        /// <summary>
        /// Mirrors VirtualReadData.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, symc);
            offset += IOReady.WriteMember(buffer, offset, time);
            offset += IOReady.WriteMember(buffer, offset, bid);
            offset += IOReady.WriteMember(buffer, offset, bidSize);
            offset += IOReady.WriteMember(buffer, offset, ask);
            offset += IOReady.WriteMember(buffer, offset, askSize);
            offset += IOReady.WriteMember(buffer, offset, last);
            offset += IOReady.WriteMember(buffer, offset, lastSize);
            offset += IOReady.WriteMember(buffer, offset, volume);
            return _IOSize;
        }
    }

    /// <summary>
    /// An update of the current chart bar of a subscribed symbol code.
    /// </summary>
    public class SubscribedBarUpdate : Header, ISubscribedBarUpdate
    {
        /// <summary>
        /// SubscribedBarUpdate's own layout size.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(SubscribedBarUpdate));

        public SubscribedBarUpdate()
            : base(_IOSize, MessageType.BAR_UPDATE)
        {
        }

        public uint symc;
        /// <summary>
        /// Raw uint seconds with no converting property, passed through as received.
        /// </summary>
        public uint unixtime;
        /// <summary>
        /// Signed bar width, read and written as an int with no conversion.
        /// </summary>
        public int granularity;
        public uint open;
        public uint high;
        public uint low;
        public uint close;
        /// <summary>
        /// Bar volume is a uint here, so it tops out at 4,294,967,295, while the other messages
        /// carry volume as long.
        /// </summary>
        public uint Volume;

        public override uint SymbolCode { get => symc; set => symc = value; }
        /// <summary>
        /// Only the four prices have converting properties; time, granularity and volume stay raw.
        /// </summary>
        public double Open => MakePrice(open);
        public double High => MakePrice(high);
        public double Low => MakePrice(low);
        public double Close => MakePrice(close);

        /// <summary>
        /// Order: code, time, granularity, open, high, low, close, volume.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out symc);
            offset += IOReady.ReadMember(buffer, offset, out unixtime);
            offset += IOReady.ReadMember(buffer, offset, out granularity);
            offset += IOReady.ReadMember(buffer, offset, out open);
            offset += IOReady.ReadMember(buffer, offset, out high);
            offset += IOReady.ReadMember(buffer, offset, out low);
            offset += IOReady.ReadMember(buffer, offset, out close);
            offset += IOReady.ReadMember(buffer, offset, out Volume);
            return _IOSize;
        }

        /// <summary>
        /// Same order as VirtualReadData.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, symc);
            offset += IOReady.WriteMember(buffer, offset, unixtime);
            offset += IOReady.WriteMember(buffer, offset, granularity);
            offset += IOReady.WriteMember(buffer, offset, open);
            offset += IOReady.WriteMember(buffer, offset, high);
            offset += IOReady.WriteMember(buffer, offset, low);
            offset += IOReady.WriteMember(buffer, offset, close);
            offset += IOReady.WriteMember(buffer, offset, Volume);
            return _IOSize;
        }
    }

    /// <summary>
    /// Subscribes or unsubscribes Level I or II data of a symbol; the message type says which.
    /// </summary>
    public class ReqOrDelLevel1or2 : Header
    {
        /// <summary>
        /// One layout serves all four subscribe and unsubscribe variants; only the type tag
        /// differs.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(ReqOrDelLevel1or2));

        public ReqOrDelLevel1or2(MessageType msgType)
            : base(_IOSize, msgType)
        {
        }

        /// <summary>
        /// The parameterless form defaults to L1_REQUEST.
        /// </summary>
        public ReqOrDelLevel1or2()
            : this(MessageType.L1_REQUEST)
        {
        }

        /// <summary>
        /// In this request the ticker comes before the code, the reverse of the response messages.
        /// </summary>
        [IOSize(32)] public FastString symbol = new FastString(32);
        public uint symc;
        /// <summary>
        /// One byte, so request IDs range over 0 to 255.
        /// </summary>
        public byte requestID;

        public override uint SymbolCode { get => symc; set => symc = value; }
        public string Symbol { get => symbol.AsString; set => symbol.CopyFrom(value, true); }

        /// <summary>
        /// Order: ticker, code, request ID.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += symbol.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out symc);
            offset += IOReady.ReadMember(buffer, offset, out requestID);
            return _IOSize;
        }

        /// <summary>
        /// Same order as VirtualReadData.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += symbol.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, symc);
            offset += IOReady.WriteMember(buffer, offset, requestID);
            return _IOSize;
        }
    }

    /// <summary>
    /// Requests (or ends) chart bar history of a symbol: granularity in minutes and bar count.
    /// </summary>
    public class ReqOrDelChartBar : Header
    {
        /// <summary>
        /// One layout for requesting and ending chart history; the type tag tells them apart.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(ReqOrDelChartBar));

        /// <summary>
        /// The caller's MessageType picks between a history request and its removal.
        /// </summary>
        public ReqOrDelChartBar(MessageType msgType)
            : base(_IOSize, msgType)
        {
        }

        /// <summary>
        /// Defaults to HISTORY_REQUEST.
        /// </summary>
        public ReqOrDelChartBar()
            : this(MessageType.HISTORY_REQUEST)
        {
        }

        [IOSize(32)] public FastString symbol = new FastString(32);
        public uint symc;
        /// <summary>
        /// Granularity and count are signed ints copied unchanged.
        /// </summary>
        public int granularity;
        public int count;
        public byte requestID;

        public override uint SymbolCode { get => symc; set => symc = value; }
        public string Symbol { get => symbol.AsString; set => symbol.CopyFrom(value, true); }

        /// <summary>
        /// Order: ticker, code, granularity, count, request ID.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += symbol.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out symc);
            offset += IOReady.ReadMember(buffer, offset, out granularity);
            offset += IOReady.ReadMember(buffer, offset, out count);
            offset += IOReady.ReadMember(buffer, offset, out requestID);
            return _IOSize;
        }

        /// <summary>
        /// Same order as VirtualReadData.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += symbol.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, symc);
            offset += IOReady.WriteMember(buffer, offset, granularity);
            offset += IOReady.WriteMember(buffer, offset, count);
            offset += IOReady.WriteMember(buffer, offset, requestID);
            return _IOSize;
        }
    }

    /// <summary>
    /// One row of a top list (gainers, losers, volume leaders ...) of an exchange.
    /// </summary>
    public class TopList : Header, ITopList
    {
        /// <summary>
        /// TopList's own layout size.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(TopList));

        public TopList()
            : base(_IOSize, MessageType.TOP_LIST)
        {
        }

        /// <summary>
        /// List type, exchange and rank lead the layout, ahead of the symbol code that starts most
        /// other responses.
        /// </summary>
        public byte ListType;
        public byte Exchange;
        /// <summary>
        /// A ushort, so ranks range from 0 to 65,535.
        /// </summary>
        public ushort Rank;
        public uint symc;
        [IOSize(32)] public FastString symbol = new FastString(32);
        public uint price;
        /// <summary>
        /// A signed change, so a drop is carried as a negative value.
        /// </summary>
        public int change;
        public long Volume;

        public override uint SymbolCode { get => symc; set => symc = value; }
        public string Symbol { get => symbol.AsString; set => symbol.CopyFrom(value, true); }
        public double Price => MakePrice(price);
        /// <summary>
        /// The signed change is divided by UINT_TO_DOUBLE_MULTIPLIER itself instead of going
        /// through MakePrice, which the unsigned price uses.
        /// </summary>
        public double Change => change / UINT_TO_DOUBLE_MULTIPLIER;

        /// <summary>
        /// Order: list type, exchange, rank, code, ticker, price, change, volume.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out ListType);
            offset += IOReady.ReadMember(buffer, offset, out Exchange);
            offset += IOReady.ReadMember(buffer, offset, out Rank);
            offset += IOReady.ReadMember(buffer, offset, out symc);
            offset += symbol.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out price);
            offset += IOReady.ReadMember(buffer, offset, out change);
            offset += IOReady.ReadMember(buffer, offset, out Volume);
            return _IOSize;
        }

        /// <summary>
        /// Same order as VirtualReadData.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, ListType);
            offset += IOReady.WriteMember(buffer, offset, Exchange);
            offset += IOReady.WriteMember(buffer, offset, Rank);
            offset += IOReady.WriteMember(buffer, offset, symc);
            offset += symbol.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, price);
            offset += IOReady.WriteMember(buffer, offset, change);
            offset += IOReady.WriteMember(buffer, offset, Volume);
            return _IOSize;
        }
    }

    /// <summary>
    /// Asks for a top list of an exchange and how many rows.
    /// </summary>
    public class ReqTopList : Header
    {
        /// <summary>
        /// ReqTopList's own layout size.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(ReqTopList));

        public ReqTopList()
            : base(_IOSize, MessageType.TOP_LIST_REQ)
        {
        }

        /// <summary>
        /// The exchange comes before the list type here, the opposite of their order in TopList.
        /// </summary>
        public byte Exchange;
        public byte ListType;
        /// <summary>
        /// A ushort row count, 0 to 65,535.
        /// </summary>
        public ushort Count;

        /// <summary>
        /// Order: exchange, list type, count.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out Exchange);
            offset += IOReady.ReadMember(buffer, offset, out ListType);
            offset += IOReady.ReadMember(buffer, offset, out Count);
            return _IOSize;
        }

        /// <summary>
        /// Same order as VirtualReadData.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, Exchange);
            offset += IOReady.WriteMember(buffer, offset, ListType);
            offset += IOReady.WriteMember(buffer, offset, Count);
            return _IOSize;
        }
    }

    /// <summary>
    /// A trading halt (or its end) of a symbol; an empty symbol with status Loading-Complete ends
    /// the first dump of halts.
    /// </summary>
    public class SymbolHalt : Header, ISymbolHalt
    {
        /// <summary>
        /// SymbolHalt's own layout size; this message carries a ticker but no symbol code.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(SymbolHalt));

        public SymbolHalt()
            : base(_IOSize, MessageType.SYMBOL_HALT_UPDATE)
        {
        }

        [IOSize(32)] public FastString symbol = new FastString(32);
        /// <summary>
        /// Status and reason travel as text, not as codes.
        /// </summary>
        [IOSize(32)] public FastString haltStatus = new FastString(32);
        [IOSize(64)] public FastString reason = new FastString(64);
        /// <summary>
        /// Raw 64-bit value with no conversion property.
        /// </summary>
        public long HaltTicks;

        /// <summary>
        /// These properties hand out the FastString objects themselves rather than strings, and
        /// each read fills those same objects, so a kept reference shows the next halt's contents.
        /// </summary>
        public FastString Symbol => symbol;
        public FastString HaltStatus => haltStatus;
        public FastString Reason => reason;

        /// <summary>
        /// A copy that keeps its values when the handler reads the next halt into this instance.
        /// </summary>
        public SymbolHalt Clone() => Clone<SymbolHalt>();

        /// <summary>
        /// Order: ticker, status, reason, ticks.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += symbol.VirtualReadData(buffer, offset);
            offset += haltStatus.VirtualReadData(buffer, offset);
            offset += reason.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out HaltTicks);
            return _IOSize;
        }

        /// <summary>
        /// Same order as VirtualReadData.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += symbol.VirtualWriteData(buffer, offset);
            offset += haltStatus.VirtualWriteData(buffer, offset);
            offset += reason.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, HaltTicks);
            return _IOSize;
        }
    }

    /// <summary>
    /// One match of a symbol search; Last marks the final match.
    /// </summary>
    public class SymbolSearchResults : Header
    {
        /// <summary>
        /// SymbolSearchResults' own layout size.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(SymbolSearchResults));

        public SymbolSearchResults()
            : base(_IOSize, MessageType.SYMBOL_SEARCH_RESULTS)
        {
        }

        /// <summary>
        /// Order here is ticker, description, exchange, unlike Symbol where the exchange comes
        /// before the description.
        /// </summary>
        [IOSize(32)] public FastString symbol = new FastString(32);
        [IOSize(64)] public FastString description = new FastString(64);
        [IOSize(16)] public FastString exchange = new FastString(16);
        /// <summary>
        /// A raw byte; a caller checks it to know no more matches follow.
        /// </summary>
        public byte Last;

        public string Symbol { get => symbol.AsString; set => symbol.CopyFrom(value, true); }
        public string Description { get => description.AsString; set => description.CopyFrom(value, true); }
        public string Exchange { get => exchange.AsString; set => exchange.CopyFrom(value, true); }

        /// <summary>
        /// Reads the three texts and then the last flag.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += symbol.VirtualReadData(buffer, offset);
            offset += description.VirtualReadData(buffer, offset);
            offset += exchange.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out Last);
            return _IOSize;
        }

        /// <summary>
        /// Same order as VirtualReadData.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += symbol.VirtualWriteData(buffer, offset);
            offset += description.VirtualWriteData(buffer, offset);
            offset += exchange.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, Last);
            return _IOSize;
        }
    }

    /// <summary>
    /// Asks for a list of symbols (by list type).
    /// </summary>
    public class ReqSymbolList : Header
    {
        /// <summary>
        /// ReqSymbolList's own layout size.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(ReqSymbolList));

        public ReqSymbolList()
            : base(_IOSize, MessageType.SYMBOL_OBJECT_LIST_REQ)
        {
        }

        public byte ListType;
        /// <summary>
        /// A uint request ID, wider than the byte requestID of the subscription requests.
        /// </summary>
        public uint RequestId;

        /// <summary>
        /// Order: list type, then request ID.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out ListType);
            offset += IOReady.ReadMember(buffer, offset, out RequestId);
            return _IOSize;
        }

        /// <summary>
        /// Same order as VirtualReadData.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, ListType);
            offset += IOReady.WriteMember(buffer, offset, RequestId);
            return _IOSize;
        }
    }

    /// <summary>
    /// Asks for (and answers with) the short-sale indicator of a symbol.
    /// </summary>
    public class ShortIndicator : Header, IShortIndicator
    {
        /// <summary>
        /// ShortIndicator's own layout size; ShortIndicatorEx declares its own, larger one.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(ShortIndicator));

        /// <summary>
        /// Tags the message NYX_REQUEST.
        /// </summary>
        public ShortIndicator()
            : base(_IOSize, MessageType.NYX_REQUEST)
        {
        }

        /// <summary>
        /// Lets ShortIndicatorEx hand Header its larger size and its own type while reusing this
        /// class's members.
        /// </summary>
        protected ShortIndicator(int ioSize, MessageType msgType)
            : base(ioSize, msgType)
        {
        }

        [IOSize(32)] public FastString symbol = new FastString(32);
        /// <summary>
        /// One raw byte, the only member after the ticker.
        /// </summary>
        public byte Indicator;

        public string Symbol { get => symbol.AsString; set => symbol.CopyFrom(value, true); }

        /// <summary>
        /// Reads the ticker and then the indicator byte; the extended class builds on this order.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += symbol.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out Indicator);
            return _IOSize;
        }

        /// <summary>
        /// Same order as VirtualReadData.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += symbol.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, Indicator);
            return _IOSize;
        }
    }

    /// <summary>
    /// The short-sale indicator request with the account asking.
    /// </summary>
    public class ShortIndicatorEx : ShortIndicator
    {
        /// <summary>
        /// This field hides ShortIndicator._IOSize: inside this class the name means the extended
        /// size, while the base class's methods still return their own.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(ShortIndicatorEx));

        /// <summary>
        /// Carries the same NYX_REQUEST tag as its base class; only the larger size differs.
        /// </summary>
        public ShortIndicatorEx()
            : base(_IOSize, MessageType.NYX_REQUEST)
        {
        }

        /// <summary>
        /// The account follows the whole base layout.
        /// </summary>
        [IOSize(32)] public FastString account = new FastString(32);
        public uint RequestId;

        public string Account { get => account.AsString; set => account.CopyFrom(value, true); }

        /// <summary>
        /// The base read returns ShortIndicator._IOSize, so with that size S the account starts at
        /// offset + S, then the request ID follows.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += account.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out RequestId);
            return _IOSize;
        }

        /// <summary>
        /// Writes the base part first so the account lands after it, matching VirtualReadData.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += account.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, RequestId);
            return _IOSize;
        }
    }

    /// <summary>
    /// One series of an option chain: root, series symbol, strike, expiry (yyyymmdd), put or call.
    /// </summary>
    public class Option : Header
    {
        /// <summary>
        /// Option's own layout size.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(Option));

        public Option()
            : base(_IOSize, MessageType.OPSERIES)
        {
        }

        /// <summary>
        /// Lets OptionEx pass its larger size and OPSERIESEX while keeping this class's members.
        /// </summary>
        protected Option(int ioSize, MessageType msgType)
            : base(ioSize, msgType)
        {
        }

        public uint symc;
        [IOSize(32)] public FastString root = new FastString(32);
        [IOSize(32)] public FastString symbol = new FastString(32);
        /// <summary>
        /// Strike is a scaled price, converted by Strike.
        /// </summary>
        public uint strike;
        /// <summary>
        /// The eight-digit expiry stays a plain uint with no conversion.
        /// </summary>
        public uint Expiry;
        /// <summary>
        /// Put or call as a raw byte.
        /// </summary>
        public byte PutCall;

        public override uint SymbolCode { get => symc; set => symc = value; }
        public string Root { get => root.AsString; set => root.CopyFrom(value, true); }
        public string Symbol { get => symbol.AsString; set => symbol.CopyFrom(value, true); }
        public double Strike => MakePrice(strike);

        /// <summary>
        /// Order: code, root, series symbol, strike, expiry, put/call.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out symc);
            offset += root.VirtualReadData(buffer, offset);
            offset += symbol.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out strike);
            offset += IOReady.ReadMember(buffer, offset, out Expiry);
            offset += IOReady.ReadMember(buffer, offset, out PutCall);
            return _IOSize;
        }

        /// <summary>
        /// Same order as VirtualReadData; OptionEx relies on it staying that way.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, symc);
            offset += root.VirtualWriteData(buffer, offset);
            offset += symbol.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, strike);
            offset += IOReady.WriteMember(buffer, offset, Expiry);
            offset += IOReady.WriteMember(buffer, offset, PutCall);
            return _IOSize;
        }
    }

    /// <summary>
    /// An option series with its underlying and exercise style.
    /// </summary>
    public class OptionEx : Option
    {
        /// <summary>
        /// Hides Option._IOSize; this class's methods return the extended size.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(OptionEx));

        /// <summary>
        /// Uses OPSERIESEX, distinct from the base type OPSERIES.
        /// </summary>
        public OptionEx()
            : base(_IOSize, MessageType.OPSERIESEX)
        {
        }

        /// <summary>
        /// Placed after the whole Option layout.
        /// </summary>
        [IOSize(32)] public FastString underlying = new FastString(32);
        public byte Style;

        public string Underlying { get => underlying.AsString; set => underlying.CopyFrom(value, true); }

        /// <summary>
        /// Option's read returns Option._IOSize, so the underlying begins that many bytes after
        /// offset, followed by the style byte.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += underlying.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out Style);
            return _IOSize;
        }

        /// <summary>
        /// Writes Option's part first, then the underlying and style.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += underlying.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, Style);
            return _IOSize;
        }
    }

    /// <summary>
    /// One expiry (yyyymmdd) of an option root; Last marks the final one.
    /// </summary>
    public class OptionExp : Header
    {
        /// <summary>
        /// OptionExp's own layout size.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(OptionExp));

        public OptionExp()
            : base(_IOSize, MessageType.OPEXPIRY)
        {
        }

        /// <summary>
        /// Lets OptionExpEx pass its own size and type.
        /// </summary>
        protected OptionExp(int ioSize, MessageType msgType)
            : base(ioSize, msgType)
        {
        }

        [IOSize(32)] public FastString root = new FastString(32);
        /// <summary>
        /// Raw eight-digit expiry with no conversion.
        /// </summary>
        public uint Expiry;
        public byte Last;

        public string Root { get => root.AsString; set => root.CopyFrom(value, true); }

        /// <summary>
        /// Order: root, expiry, last flag.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += root.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out Expiry);
            offset += IOReady.ReadMember(buffer, offset, out Last);
            return _IOSize;
        }

        /// <summary>
        /// Same order as VirtualReadData.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += root.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, Expiry);
            offset += IOReady.WriteMember(buffer, offset, Last);
            return _IOSize;
        }
    }

    /// <summary>
    /// An option expiry with its flags (weekly, monthly, quarterly).
    /// </summary>
    public class OptionExpEx : OptionExp
    {
        /// <summary>
        /// Hides OptionExp._IOSize for this class's methods.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(OptionExpEx));

        public OptionExpEx()
            : base(_IOSize, MessageType.OPEXPIRYEX)
        {
        }

        /// <summary>
        /// A raw byte appended after the whole OptionExp layout.
        /// </summary>
        public byte Flags;

        /// <summary>
        /// The base read returns OptionExp._IOSize, so Flags sits right after that layout.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out Flags);
            return _IOSize;
        }

        /// <summary>
        /// Writes the base part first, then Flags.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, Flags);
            return _IOSize;
        }
    }

    /// <summary>
    /// Asks for the option chain of a root.
    /// </summary>
    public class ReqOptionChain : Header
    {
        /// <summary>
        /// ReqOptionChain's own layout size.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(ReqOptionChain));

        /// <summary>
        /// Tags the message OPRA_OPTION_CHAIN_EX, the same type the extended class uses; only the
        /// size tells them apart.
        /// </summary>
        public ReqOptionChain()
            : base(_IOSize, MessageType.OPRA_OPTION_CHAIN_EX)
        {
        }

        /// <summary>
        /// Lets ReqOptionChainEx pass its larger size.
        /// </summary>
        protected ReqOptionChain(int ioSize, MessageType msgType)
            : base(ioSize, msgType)
        {
        }

        [IOSize(32)] public FastString root = new FastString(32);
        /// <summary>
        /// One byte, so request IDs range over 0 to 255.
        /// </summary>
        public byte requestID;

        public string Root { get => root.AsString; set => root.CopyFrom(value, true); }

        /// <summary>
        /// Order: root, request ID.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += root.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out requestID);
            return _IOSize;
        }

        /// <summary>
        /// Same order as VirtualReadData.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += root.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, requestID);
            return _IOSize;
        }
    }

    /// <summary>
    /// Asks for the option chain of a root between two expiries (yyyymmdd).
    /// </summary>
    public class ReqOptionChainEx : ReqOptionChain
    {
        /// <summary>
        /// Hides ReqOptionChain._IOSize for this class's methods.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(ReqOptionChainEx));

        public ReqOptionChainEx()
            : base(_IOSize, MessageType.OPRA_OPTION_CHAIN_EX)
        {
        }

        /// <summary>
        /// Both bounds are raw eight-digit expiries placed after the base layout.
        /// </summary>
        public uint FromExpiry;
        public uint ToExpiry;

        /// <summary>
        /// The base read returns ReqOptionChain._IOSize, so the from-expiry begins that many bytes
        /// after offset and the to-expiry follows it.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out FromExpiry);
            offset += IOReady.ReadMember(buffer, offset, out ToExpiry);
            return _IOSize;
        }

        /// <summary>
        /// Writes the base part first, then the two expiries in the read order.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, FromExpiry);
            offset += IOReady.WriteMember(buffer, offset, ToExpiry);
            return _IOSize;
        }
    }

    /// <summary>
    /// A research item or a triggered alarm for a symbol: its kind, price, net change (and in
    /// percent), volume and text.
    /// </summary>
    public class RspResearchOrAlarm : Header, IRspResearchOrAlarm
    {
        /// <summary>
        /// RspResearchOrAlarm's own layout size.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(RspResearchOrAlarm));

        public RspResearchOrAlarm()
            : base(_IOSize, MessageType.RESEARCHORALARM_RSP)
        {
        }

        public uint symc;
        [IOSize(32)] public FastString symbol = new FastString(32);
        /// <summary>
        /// A signed int here, while the request carries its type as a byte.
        /// </summary>
        public int type;
        public uint price;
        /// <summary>
        /// Net change and percent change are signed, so falls stay negative.
        /// </summary>
        public int netChg;
        public int percNetCh;
        public long volume;
        /// <summary>
        /// The text is 128 wide, the second widest text member in this file.
        /// </summary>
        [IOSize(128)] public FastString text = new FastString(128);

        public override uint SymbolCode { get => symc; set => symc = value; }
        public string Symbol { get => symbol.AsString; set => symbol.CopyFrom(value, true); }
        public int Type => type;
        public double Price => MakePrice(price);
        /// <summary>
        /// Both changes are divided by UINT_TO_DOUBLE_MULTIPLIER directly, as TopList.Change is,
        /// rather than going through MakePrice.
        /// </summary>
        public double NetChg => netChg / UINT_TO_DOUBLE_MULTIPLIER;
        public double PercNetCh => percNetCh / UINT_TO_DOUBLE_MULTIPLIER;
        public long Volume => volume;
        public string Text { get => text.AsString; set => text.CopyFrom(value, true); }

        /// <summary>
        /// Order: code, ticker, type, price, net change, percent change, volume, text.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out symc);
            offset += symbol.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out type);
            offset += IOReady.ReadMember(buffer, offset, out price);
            offset += IOReady.ReadMember(buffer, offset, out netChg);
            offset += IOReady.ReadMember(buffer, offset, out percNetCh);
            offset += IOReady.ReadMember(buffer, offset, out volume);
            offset += text.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        /// <summary>
        /// Same order as VirtualReadData.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, symc);
            offset += symbol.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, type);
            offset += IOReady.WriteMember(buffer, offset, price);
            offset += IOReady.WriteMember(buffer, offset, netChg);
            offset += IOReady.WriteMember(buffer, offset, percNetCh);
            offset += IOReady.WriteMember(buffer, offset, volume);
            offset += text.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// Sets an alarm or asks for research of a symbol; the message type says which.
    /// </summary>
    public class ReqResearchOrAlarm : Header
    {
        /// <summary>
        /// One layout serves alarms and research requests; the type tag tells them apart.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(ReqResearchOrAlarm));

        /// <summary>
        /// The caller's MessageType chooses between an alarm and research.
        /// </summary>
        public ReqResearchOrAlarm(MessageType msgType)
            : base(_IOSize, msgType)
        {
        }

        /// <summary>
        /// Defaults to ALARM_REQ.
        /// </summary>
        public ReqResearchOrAlarm()
            : this(MessageType.ALARM_REQ)
        {
        }

        [IOSize(32)] public FastString symbol = new FastString(32);
        public byte Type;
        /// <summary>
        /// No property converts this price; callers set the raw integer directly.
        /// </summary>
        public uint price;

        public string Symbol { get => symbol.AsString; set => symbol.CopyFrom(value, true); }

        /// <summary>
        /// Order: ticker, type, price.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += symbol.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out Type);
            offset += IOReady.ReadMember(buffer, offset, out price);
            return _IOSize;
        }

        /// <summary>
        /// Same order as VirtualReadData.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += symbol.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, Type);
            offset += IOReady.WriteMember(buffer, offset, price);
            return _IOSize;
        }
    }

    /// <summary>
    /// A chat line from one user to another.
    /// </summary>
    public class Chat : Header, IChat
    {
        /// <summary>
        /// Chat's own layout size.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(Chat));

        public Chat()
            : base(_IOSize, MessageType.CHAT)
        {
        }

        /// <summary>
        /// Sender and receiver names are each 32 wide.
        /// </summary>
        [IOSize(32)] public FastString from = new FastString(32);
        [IOSize(32)] public FastString to = new FastString(32);
        /// <summary>
        /// At 256 this is the widest text member in the file; CopyFrom fits longer input into that
        /// buffer.
        /// </summary>
        [IOSize(256)] public FastString text = new FastString(256);

        public string From { get => from.AsString; set => from.CopyFrom(value, true); }
        public string To { get => to.AsString; set => to.CopyFrom(value, true); }
        public string Text { get => text.AsString; set => text.CopyFrom(value, true); }

        /// <summary>
        /// Order: from, to, text.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += from.VirtualReadData(buffer, offset);
            offset += to.VirtualReadData(buffer, offset);
            offset += text.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        /// <summary>
        /// Same order as VirtualReadData.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += from.VirtualWriteData(buffer, offset);
            offset += to.VirtualWriteData(buffer, offset);
            offset += text.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// Asks for the users that can be chatted with.
    /// </summary>
    public class ChatGetUserList : Header
    {
        /// <summary>
        /// A message with only Header's part; its size comes from the type like the others.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(ChatGetUserList));

        public ChatGetUserList()
            : base(_IOSize, MessageType.CHAT_LIST_REQUEST)
        {
        }


        /// <summary>
        /// No members follow Header's part, so its byte count is not added to the offset.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            base.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        /// <summary>
        /// Writes only Header's part and reports the fixed size.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            base.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// One user of the chat list; Last marks the final one.
    /// </summary>
    public class ChatRspUserList : Header, IChatUserList
    {
        /// <summary>
        /// ChatRspUserList's own layout size.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(ChatRspUserList));

        public ChatRspUserList()
            : base(_IOSize, MessageType.CHAT_LIST_RESPONSE)
        {
        }

        [IOSize(32)] public FastString userName = new FastString(32);
        /// <summary>
        /// A raw byte; a caller checks it to know the list has ended.
        /// </summary>
        public byte Last;

        public string UserName { get => userName.AsString; set => userName.CopyFrom(value, true); }

        /// <summary>
        /// Order: user name, last flag.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += userName.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out Last);
            return _IOSize;
        }

        /// <summary>
        /// Same order as VirtualReadData.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += userName.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, Last);
            return _IOSize;
        }
    }
}
