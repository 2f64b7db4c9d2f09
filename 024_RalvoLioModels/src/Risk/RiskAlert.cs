/*
 * Record of one risk alert raised against an account, carrying the account's equity, buying power,
 * profit and loss and exposure at the moment the alert was created. JSON serialization goes
 * through Newtonsoft, and the alert type is written as a plain integer under the name "AlertType".
 * AlertID comes from storage, and FirmId, BranchId and the ownership fields are filled separately
 * from the constructor.
 */
using Newtonsoft.Json;
using System;
using RalvoLio.Models.Risk.Enums;

namespace RalvoLio.Models.Risk
{
    public class RiskAlert
    {
        public RiskAlert()
        {
        }

        /// <summary>
        /// Sets every figure except AlertID, FirmId, BranchId, Owner and OwnershipStatus, which
        /// keep their defaults. The parameters come in a different order from the assignments, so
        /// callers must follow the parameter list, not the property layout.
        /// </summary>
        public RiskAlert(long accountId, string account, string firm, string branch, RiskAlertType alertType, string alertTitle, string alertData, DateTime createdDate, string byManager, decimal equity, decimal equityPercent, decimal totalPNL, decimal bpMargin, decimal bpEquity, double multiplier, decimal dayUnrealized, decimal dayRealized, decimal dayTotalPNL, decimal realizedPNL, decimal unrealizedPNL, decimal exposure, bool priorityAlert)
        {
            AccountID = accountId;
            Account = account;
            Firm = firm;
            Branch = branch;
            AlertType = alertType;
            AlertTitle = alertTitle;
            AlertData = alertData;
            CreatedDate = createdDate;
            ByManager = byManager;
            Equity = equity;
            EquityPercent = equityPercent;
            BPMargin = bpMargin;
            BPEquity = bpEquity;
            Multiplier = multiplier;
            DayRealized = dayRealized;
            DayUnrealized = dayUnrealized;
            DayTotalPNL = dayTotalPNL;
            RealizedPNL = realizedPNL;
            UnrealizedPNL = unrealizedPNL;
            TotalPNL = totalPNL;
            Exposure = exposure;
            PriorityAlert = priorityAlert;
        }



        //Database assigned
        public long AlertID { get; set; }
        public long AccountID { get; set; }
        public string Account { get; set; }
        public string Firm { get; set; }
        public string Branch { get; set; }
        /// <summary>
        /// The enum itself is hidden from JSON so that only the integer form below is written and
        /// read.
        /// </summary>
        [JsonIgnore]
        public RiskAlertType AlertType { get; set; }
        /// <summary>
        /// Casts in both directions without a range check, so an integer with no matching
        /// RiskAlertType member is still stored and written back unchanged.
        /// </summary>
        [JsonProperty("AlertType")]
        public int AlertTypeInt { get { return (int)AlertType; } set { AlertType = (RiskAlertType)value; } }
        public string AlertTitle { get; set; }
        public string AlertData { get; set; }
        public DateTime CreatedDate { get; set; }
        public string ByManager { get; set; }
        public decimal Equity { get; set; }
        public decimal EquityPercent { get; set; }
        public decimal BPMargin { get; set; }
        public decimal BPEquity { get; set; }
        /// <summary>
        /// Multiplier is the only double among these figures, and the rest are decimal, so mixing
        /// it into decimal arithmetic needs an explicit cast.
        /// </summary>
        public double Multiplier { get; set; }
        public decimal DayRealized { get; set; }
        public decimal DayUnrealized { get; set; }
        public decimal DayTotalPNL { get; set; }
        public decimal RealizedPNL { get; set; }
        public decimal UnrealizedPNL { get; set; }
        public decimal TotalPNL { get; set; }
        public decimal Exposure { get; set; }
        public bool PriorityAlert { get; set; }

        /// <summary>
        /// Not set by the constructor, so these stay zero until assigned.
        /// </summary>
        public long FirmId { get; set; }
        public long BranchId { get; set; }


        //Alert ownership
        public string Owner { get; set; }
        /// <summary>
        /// Holds the current ownership state; RiskAlertOwnership records individual ownership
        /// entries tied to an alert by AlertID.
        /// </summary>
        public RiskAlertOwnershipStatus OwnershipStatus { get; set; }
    }
}
