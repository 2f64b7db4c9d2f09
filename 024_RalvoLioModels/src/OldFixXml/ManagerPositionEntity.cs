/*
 * Position record and list wrapper shaped like ManagerOrderEntity: public fields with DefaultValue
 * attributes for XML serialization. ManagerPositionEntityList holds two ManagerPositionEntity
 * arrays, one named for diffs, plus a FormWindowRequester. The entity's diffType and
 * DBPositionDiffID fields sit alongside its position data.
 */
using System;
using System.ComponentModel;
using RalvoLio.Models.OldFixXml.Enums;
using System.Xml.Serialization;


namespace RalvoLio.Models.OldFixXml
{
    public class ManagerPositionEntity
    {
        public long DBPositionID;
        [DefaultValue(0)]
        public long DBAccountID;
        [DefaultValue("")]
        public string Symbol;
        public AccountTypeEnum AccountType;
        [DefaultValue(0)]
        public int Shares;
        [DefaultValue(0)]
        public double AvgPrice;
        [DefaultValue(0)]
        public double Realized;
        [DefaultValue(0)]
        public int SharesIn;
        [DefaultValue(0)]
        public int SharesOut;
        [DefaultValue(typeof(DateTime), "")]
        public DateTime CreatedDate;
        [DefaultValue(typeof(DateTime), "")]
        public DateTime UpdatedDate;
        [DefaultValue(0)]
        public double OpenPrice;
        [DefaultValue(0)]
        public double ClosePrice;
        [DefaultValue("")]
        public string Side;
        /// <summary>
        /// An unset DayOver is Day, since Day is 0 in DayOvernightEnum.
        /// </summary>
        public DayOvernightEnum DayOver;
        [DefaultValue("")]
        public string Branch;
        [DefaultValue("")]
        public string Account;
        /// <summary>
        /// Unlike the order entity, ActionType has no DefaultValue, so it is always written.
        /// </summary>
        public RequestActionType ActionType;
        [DefaultValue("")]
        public string FormWindowRequester;
        [DefaultValue("")]
        public string diffType;
        [DefaultValue("")]
        public string RootSymbol;
        public string TradedSymbol;
        [DefaultValue("")]
        public string SecurityType;
        [DefaultValue("")]
        public string PutCall;
        /// <summary>
        /// Plain decimal here: an unset strike price reads 0, where ManagerOrderEntity's nullable
        /// one reads null.
        /// </summary>
        [DefaultValue(0)]
        public decimal StrikePrice;
        [DefaultValue("")]
        public string OptAttribute;
        [DefaultValue(typeof(DateTime), "")]
        public DateTime OptExpDate;
        [DefaultValue(0)]
        public long DBPositionDiffID;
        /// <summary>
        /// Joins with a space, e.g. Account "ACC1" and Symbol "XYZ" give "ACC1 XYZ".
        /// </summary>
        public override string ToString()
        {

            return Account + " " + Symbol;
        }
    }

    [Serializable()]
    public class ManagerPositionEntityList
    {
        public ManagerPositionEntity[] managerPositionEntity;
        /// <summary>
        /// Same entity type as the first array.
        /// </summary>
        public ManagerPositionEntity[] managerPositionDiffEntity;
        public string FormWindowRequester;
    }
}
