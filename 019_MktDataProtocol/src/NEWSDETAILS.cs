/*
 * Defines five fixed-size news messages derived from Header: NewsHead and NewsKey for an article's
 * header and its key, ReqHeadlines and ReqHeadlinesEx for headline requests by symbol, and
 * RspHeadline for a single headline. Each class sizes itself once from its layout with
 * IOReady.SizeOf and passes that size and its message type to the Header constructor. Its read and
 * write methods handle the base header first and then its own fields in one fixed order. The two
 * methods must keep the same order, because each field starts where the previous one ended. Each
 * returns the full static size, whatever the strings hold.
 */
using System.Runtime.InteropServices;
using BaseUtils;
using RalvoLio.DataClient.Types;
using MessageType = RalvoLio.Models.DataClient.Types.MessageType;

namespace MktDataProtocol
{
    /// response header for news item content
    /// followed by text bytes
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class NewsHead : Header
    {
        public uint pubdate;
        /// <summary>
        /// The capacity given to FastString and the IOSize attribute are stated separately and must
        /// stay equal, 12 here and 201 for the headline.
        /// </summary>
        [IOSize(12)] public FastString artNum = new FastString(12);
        [IOSize(201)] public FastString headline = new FastString(201);
        private static int _IOSize = IOReady.SizeOf(typeof(NewsHead));

        public NewsHead()
            : base(_IOSize, MessageType.NewsHead)
        {
        }

        public uint PubDate => pubdate;

        /// <summary>
        ///     article number
        /// </summary>
        public string ArtNum => artNum.AsString;

        /// <summary>
        ///     article headline
        /// </summary>
        public string Headline => headline.AsString;

        /// <summary>
        /// Returns only the fixed part's size; the text bytes that follow this header are not read
        /// here.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out pubdate);
            // Fields are read back in declaration order, pubdate, artNum, then headline, and
            // VirtualWriteData mirrors that order.
            offset += artNum.VirtualReadData(buffer, offset, 0);
            offset += headline.VirtualReadData(buffer, offset, 0);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, pubdate);
            offset += artNum.VirtualWriteData(buffer, offset, 0);
            offset += headline.VirtualWriteData(buffer, offset, 0);
            return _IOSize;
        }
    }

    /// request header for news item content
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class NewsKey : Header
    {
        /// <summary>
        /// PublisherId and Keyword only return these fields, so code that builds a key assigns
        /// publisherID and keyword directly.
        /// </summary>
        public long publisherID;
        [IOSize(25)] public FastString keyword = new FastString(25);
        private static int _IOSize = IOReady.SizeOf(typeof(NewsKey));

        public NewsKey()
            : base(_IOSize, MessageType.NewsKey)
        {
        }

        public long PublisherId => publisherID;

        /// <summary>
        ///     article handle unique to publisher
        /// </summary>
        public string Keyword => keyword.AsString;

        /// <summary>
        /// Reads publisherID before the keyword; swapping the two in only one of the i/o methods
        /// would shift the keyword's bytes.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out publisherID);
            offset += keyword.VirtualReadData(buffer, offset, 0);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, publisherID);
            offset += keyword.VirtualWriteData(buffer, offset, 0);
            return _IOSize;
        }
    }

    /// request news headline article byte stream
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class ReqHeadlines : Header
    {
        private static int _IOSize = IOReady.SizeOf(typeof(ReqHeadlines));

        /// <summary>
        /// Like NewsHead and NewsKey, this constructor leaves Instructions and PrDisplay at
        /// whatever Header sets, unlike ReqHeadlinesEx and RspHeadline.
        /// </summary>
        public ReqHeadlines()
            : base(_IOSize, MessageType.ReqHeadlines)
        {
        }

        #region i/o

        private const int symbol_len = 32;
        [IOSize(symbol_len)] public FastString symbol = new FastString(symbol_len);

        /// <summary>
        /// A single byte, so it holds 0 to 255; ReqHeadlinesEx uses a ushort, up to 65535.
        /// </summary>
        public byte count;

        public string Symbol => symbol.AsString;
        public byte Count => count;

        /// <summary>
        /// The wire order is the header, then symbol, then count.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += symbol.VirtualReadData(buffer, offset, 0);
            offset += IOReady.ReadMember(buffer, offset, out count);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += symbol.VirtualWriteData(buffer, offset, 0);
            offset += IOReady.WriteMember(buffer, offset, count);
            return _IOSize;
        }

        #endregion
    }

    /// packed set of headlines content
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class ReqHeadlinesEx : Header
    {
        private static int _IOSize = IOReady.SizeOf(typeof(ReqHeadlinesEx));

        public ReqHeadlinesEx()
            : base(_IOSize, MessageType.ReqHeadlinesEx)
        {
            Instructions = 0; // let all the details come through
            PrDisplay = 0; // point for prices
        }

        #region i/o

        /// <summary>
        /// Both strings share this one 32-character capacity, so changing text_len resizes both
        /// fields and the whole message.
        /// </summary>
        private const int text_len = 32;
        [IOSize(text_len)] public FastString symbol = new FastString(text_len);
        [IOSize(text_len)] public FastString keywords = new FastString(text_len);
        public ushort count;


        public string Symbol => symbol.AsString;
        public string Keywords => keywords.AsString;

        public ushort Count => count;

        /// <summary>
        /// Reads symbol, keywords, then count; VirtualWriteData must keep the same order.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += symbol.VirtualReadData(buffer, offset, 0);
            offset += keywords.VirtualReadData(buffer, offset, 0);
            offset += IOReady.ReadMember(buffer, offset, out count);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += symbol.VirtualWriteData(buffer, offset, 0);
            offset += keywords.VirtualWriteData(buffer, offset, 0);
            offset += IOReady.WriteMember(buffer, offset, count);
            return _IOSize;
        }

        #endregion
    }

    /// headline data
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class RspHeadline : Header
    {
        /// <summary>
        /// Public so other code can read each field's capacity without an instance.
        /// </summary>
        public const int title_len = 165;
        public const int link_len = 50;
        public const int symbol_len = 10;
        private static int _IOSize = IOReady.SizeOf(typeof(RspHeadline));

        public RspHeadline()
            : base(_IOSize, MessageType.RspHeadline)
        {
            Instructions = 0; // let all the details come through
            PrDisplay = 0; // point for prices
        }

        #region i/o

        /// <summary>
        /// The three strings come first and the two 64-bit numbers last, the order both i/o methods
        /// use.
        /// </summary>
        [IOSize(title_len)] public FastString title = new FastString(title_len);
        [IOSize(link_len)] public FastString link = new FastString(link_len);
        [IOSize(symbol_len)] public FastString symbol = new FastString(symbol_len);
        /// <summary>
        /// utctime is unsigned and id signed; the read-only properties return them unchanged.
        /// </summary>
        public ulong utctime;
        public long id;

        public string Title => title.AsString;
        public string Link => link.AsString;
        public string Symbol => symbol.AsString;

        public ulong UtcTime => utctime;

        public long Id => id;

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += title.VirtualReadData(buffer, offset, 0);
            offset += link.VirtualReadData(buffer, offset, 0);
            offset += symbol.VirtualReadData(buffer, offset, 0);
            offset += IOReady.ReadMember(buffer, offset, out utctime);
            offset += IOReady.ReadMember(buffer, offset, out id);
            return _IOSize;
        }

        /// <summary>
        /// Writes title, link and symbol, then utctime and id, matching VirtualReadData step for
        /// step.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += title.VirtualWriteData(buffer, offset, 0);
            offset += link.VirtualWriteData(buffer, offset, 0);
            offset += symbol.VirtualWriteData(buffer, offset, 0);
            offset += IOReady.WriteMember(buffer, offset, utctime);
            offset += IOReady.WriteMember(buffer, offset, id);
            return _IOSize;
        }

        #endregion
    }
}
