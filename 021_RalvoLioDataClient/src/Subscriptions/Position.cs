/*
 * A settable copy of a position: the constructor reads each IPosition member of the given record
 * into a matching property, so the copy holds the values as they were at construction.
 */
using RalvoLio.DataClient.Interfaces;

namespace RalvoLio.DataClient.Subscriptions
{
    /// <summary>
    /// Every property has a public setter, so a holder can change single fields such as Shares
    /// without building a new object.
    /// </summary>
    public class Position : IPosition
    {
        public string Accnt { get; set; }
        public char AccoutnType { get; set; }
        public char ActionType { get; set; }
        public string DayOvr { get; set; }
        public uint DBAccountId { get; set; }
        public long DBPositionId { get; set; }
        public long DTOptExp { get; set; }
        public double PriceAvg { get; set; }
        public double PriceClose { get; set; }
        public double PriceOpen { get; set; }
        public double PriceStrike { get; set; }
        public char PutCall { get; set; }
        public double Realized { get; set; }
        public char SecurityType { get; set; }
        public long Shares { get; set; }
        public long SharesIn { get; set; }
        public long SharesOut { get; set; }
        public char Side { get; set; }
        public long Sym { get; set; }
        public string Symbl { get; set; }
        public string TradedSym { get; set; }

        /// <summary>
        /// Copies all 21 IPosition members, and a null position throws NullReferenceException at
        /// the first read. A member added to IPosition needs both a property and a copy line here;
        /// the compiler rejects a missing property but not a missing copy.
        /// </summary>
        public Position(IPosition position)
        {
            Accnt = position.Accnt;
            AccoutnType = position.AccoutnType;
            ActionType = position.ActionType;
            DayOvr = position.DayOvr;
            DBAccountId = position.DBAccountId;
            DBPositionId = position.DBPositionId;
            DTOptExp = position.DTOptExp;
            PriceAvg = position.PriceAvg;
            PriceClose = position.PriceClose;
            PriceOpen = position.PriceOpen;
            PriceStrike = position.PriceStrike;
            PutCall = position.PutCall;
            Realized = position.Realized;
            SecurityType = position.SecurityType;
            Shares = position.Shares;
            SharesIn = position.SharesIn;
            SharesOut = position.SharesOut;
            Side = position.Side;
            Sym = position.Sym;
            Symbl = position.Symbl;
            TradedSym = position.TradedSym;
        }
    }
}
