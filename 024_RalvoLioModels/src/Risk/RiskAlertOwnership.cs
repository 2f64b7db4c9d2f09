/*
 * One ownership entry for a risk alert, linked by AlertID, recording who holds it, in what status,
 * with a note and a creation time.
 */
using System;
using RalvoLio.Models.Risk.Enums;

namespace RalvoLio.Models.Risk
{
    public class RiskAlertOwnership
    {
        public RiskAlertOwnership()
        {
        }

        /// <summary>
        /// Leaves AlertOwnershipID and AlertCreatedDate at their defaults.
        /// </summary>
        public RiskAlertOwnership(long alertID, string owner, RiskAlertOwnershipStatus ownershipStatus, string note, DateTime createdDate)
        {
            AlertID = alertID;
            Owner = owner;
            OwnershipStatus = ownershipStatus;
            Note = note;
            CreatedDate = createdDate;
        }



        //Database assigned
        public long AlertOwnershipID { get; set; }


        public long AlertID { get; set; }
        public string Owner { get; set; }
        public RiskAlertOwnershipStatus OwnershipStatus { get; set; }
        public string Note { get; set; }
        public DateTime CreatedDate { get; set; }


        /// <summary>
        /// Creation time of the alert itself, kept apart from CreatedDate, which belongs to this
        /// ownership entry.
        /// </summary>
        public DateTime AlertCreatedDate { get; set; }
    }
}
