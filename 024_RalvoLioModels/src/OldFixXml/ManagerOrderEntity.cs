/*
 * Flat order records and a list wrapper, built from public fields marked with DefaultValue for XML
 * serialization. Each ManagerOrderEntity carries identity, quantity, price, option and FIX
 * timestamp fields. ManagerOrderEntityList bundles an array of them with a FormWindowRequester
 * string, a field each entity also has. ToString joins branch, trader and symbol.
 */
using System;
using System.ComponentModel;
using RalvoLio.Models.OldFixXml.Enums;
using System.Xml.Serialization;


namespace RalvoLio.Models.OldFixXml
{
    public class ManagerOrderEntity
    {
        public long DBOrderID;
        /// <summary>
        /// XmlSerializer leaves out a field whose value equals its DefaultValue; the attribute does
        /// not initialise the field, so strings start null, not empty.
        /// </summary>
        [DefaultValue("")]
        public string Branch;
        [DefaultValue("")]
        public string Trader;
        [DefaultValue("")]
        public string Account;
        [DefaultValue("")]
        public string ClientOrderID;
        [DefaultValue("")]
        public string OrderNumber;
        [DefaultValue("")]
        public string Symbol;
        /// <summary>
        /// An unset Side is 0, which names no ActionTypeEnum member; Unknown is -1.
        /// </summary>
        public ActionTypeEnum Side;
        [DefaultValue(0)]
        public decimal Price;
        [DefaultValue(0)]
        public decimal AvgPrice;
        /// <summary>
        /// Qty, Open, LvsQty and CXL have no DefaultValue, so they are always written.
        /// </summary>
        public int Qty;
        public int Open;
        public int LvsQty;
        [DefaultValue("")]
        public string Status;
        [DefaultValue("")]
        public string Route;
        [DefaultValue("")]
        public string Tif;
        [DefaultValue("")]
        public string Bkr;
        [DefaultValue("")]
        public string Token;
        public int CXL;
        [DefaultValue(0)]
        public long OriginatingTraderID;
        [DefaultValue("")]
        public string OriginatingTraderUsername;
        /// <summary>
        /// Unset dates hold DateTime.MinValue, the default of DateTime.
        /// </summary>
        [DefaultValue(typeof(DateTime), "")]
        public DateTime CreatedDate;
        [DefaultValue(typeof(DateTime), "")]
        public DateTime UpdatedDate;
        [DefaultValue(typeof(DateTime), "")]
        public DateTime FIXPendingNewDate;
        [DefaultValue(typeof(DateTime), "")]
        public DateTime FIXNewDate;
        [DefaultValue(typeof(DateTime), "")]
        public DateTime FIXCancelDate;
        [DefaultValue(typeof(DateTime), "")]
        public DateTime FIXRejectedDate;
        [DefaultValue(typeof(DateTime), "")]
        public DateTime FIXFillDate;
        /// <summary>
        /// Like Side, an unset AccountType is 0, a value AccountTypeEnum does not name.
        /// </summary>
        public AccountTypeEnum AccountType;
        [DefaultValue("")]
        public string Type;
        [DefaultValue(0)]
        public double StopPrice;
        [DefaultValue(0)]
        public double ReserveAmount;
        [DefaultValue("")]
        public string ExecInstr;
        [DefaultValue("")]
        public string Text;
        [DefaultValue("")]
        public string RootSymbol;
        [DefaultValue("")]
        public string TradedSymbol;
        [DefaultValue("")]
        public string SecurityType;
        [DefaultValue("")]
        public string PutCall;
        /// <summary>
        /// Nullable here, unlike the plain decimal StrikePrice on ManagerPositionEntity.
        /// </summary>
        [DefaultValue(0)]
        public Nullable<decimal> StrikePrice;
        [DefaultValue("")]
        public string OptAttribute;
        [DefaultValue(typeof(DateTime), "")]
        public DateTime OptExpDate;
        [DefaultValue(0)]
        public decimal OrdPegDiff;
        [DefaultValue(typeof(DateTime), "")]
        public DateTime OrdExpDate;
        [DefaultValue(false)]
        public Nullable<bool> RangeOrder;
        [DefaultValue("")]
        public string RangePairClOrdID;
        [DefaultValue(RequestActionType.Select)]
        public RequestActionType ActionType;
        [DefaultValue("")]
        public string FormWindowRequester;
        [DefaultValue("")]
        public string UserOrderID;
        [DefaultValue(0)]
        public decimal LastPrice;
        [DefaultValue(0)]
        public int LastQty;
        [DefaultValue("")]
        public string Condition;
        [DefaultValue("")]
        public string ReferencedUserOrderId;
        /// <summary>
        /// Joins with hyphens, e.g. Branch "NY", Trader "T7", Symbol "XYZ" gives "NY-T7-XYZ"; null
        /// parts become empty, so a null Branch gives "-T7-XYZ".
        /// </summary>
        public override string ToString()
        {
            return Branch + "-" + Trader + "-" + Symbol;
        }
    }

    /// <summary>
    /// Bundles orders with one FormWindowRequester for the whole list, alongside each entity's own
    /// field of that name.
    /// </summary>
    [Serializable()]
    public class ManagerOrderEntityList
    {
        public ManagerOrderEntity[] managerOrderEntity;
        public string FormWindowRequester;
    }
}
