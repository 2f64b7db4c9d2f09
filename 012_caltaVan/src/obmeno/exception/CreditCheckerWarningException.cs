/*
 * Reports trading-limit warnings as an exception holding two sets of parallel arrays: pending
 * limits (codes, exposures, remarks, other names) and alert limits (codes, remarks), plus an
 * optional client account id. Constructors store the arrays under the key
 * "Msg.TradingLimitWarning", and serialization writes and reads every field by name. The localized
 * message lists pending limits first, then any alert limits not already pending. Those alert
 * limits come under an extra heading unless the auto-approve flag is set.
 */
using lib.exception;
using lib.util;
using System;
using System.Runtime.Serialization;
using System.Text;

namespace obmeno.exception
{
    [Serializable]
    public class CreditCheckerWarningException : AppException
    {
        /// <summary>
        /// Pending limit codes. remarks and limit_other_names are read at the same index, so they
        /// must be at least this long.
        /// </summary>
        public String[] limit_codes;

        public Decimal[] exposures;

        public String[] remarks;

        /// <summary>
        /// The pending limits' other names, at their limit_codes position.
        /// </summary>
        public String[] limit_other_names;

        /// <summary>
        /// Alert codes, with alert_remarks read at the same index. A code here may also appear in
        /// limit_codes.
        /// </summary>
        public String[] alert_limit_codes;

        public String[] alert_remarks;

        public String client_acc_id;

        /// <summary>
        /// Keeps references to the caller's arrays. Lengths are not checked here, so the message
        /// loops rely on them matching.
        /// </summary>
        public CreditCheckerWarningException(String[] a_limit_codes, Decimal[] a_exposures,
         String[] a_remarks, String[] a_alert_limit_codes, String[] a_alert_remarks, String a_client_acc_id, String[] a_limit_other_names)
            : base("Msg.TradingLimitWarning", null)
        {
            this.limit_codes = a_limit_codes;
            this.limit_other_names = a_limit_other_names;
            this.exposures = a_exposures;
            this.remarks = a_remarks;
            this.alert_limit_codes = a_alert_limit_codes;
            this.alert_remarks = a_alert_remarks;
            this.client_acc_id = a_client_acc_id;
        }

        public CreditCheckerWarningException(String[] a_limit_codes, Decimal[] a_exposures,
      String[] a_remarks, String[] a_alert_limit_codes, String[] a_alert_remarks, String[] a_limit_other_names)
            : this(a_limit_codes, a_exposures, a_remarks, a_alert_limit_codes, a_alert_remarks, null, a_limit_other_names)
        {
        }

        protected CreditCheckerWarningException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.limit_codes = (String[])info.GetValue(nameof(limit_codes), typeof(String[]));
            this.limit_other_names = (String[])info.GetValue(nameof(limit_other_names), typeof(String[]));
            this.exposures = (Decimal[])info.GetValue(nameof(exposures), typeof(Decimal[]));
            this.remarks = (String[])info.GetValue(nameof(remarks), typeof(String[]));
            this.alert_limit_codes = (String[])info.GetValue(nameof(alert_limit_codes), typeof(String[]));
            this.alert_remarks = (String[])info.GetValue(nameof(alert_remarks), typeof(String[]));
            this.client_acc_id = (String)info.GetValue(nameof(client_acc_id), typeof(String));
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(limit_codes), this.limit_codes);
            info.AddValue(nameof(limit_other_names), this.limit_other_names);
            info.AddValue(nameof(exposures), this.exposures);
            info.AddValue(nameof(remarks), this.remarks);
            info.AddValue(nameof(alert_limit_codes), this.alert_limit_codes);
            info.AddValue(nameof(alert_remarks), this.alert_remarks);
            info.AddValue(nameof(client_acc_id), this.client_acc_id);
        }


        /// <summary>
        /// The base override always builds the text with the auto-approve flag off.
        /// </summary>
        public override String getLocalizedExceptionMessage(String a_language)
        {
            return getLocalizedExceptionMessage(a_language, false);
        }


        public String getLocalizedExceptionMessage(String a_language, Boolean a_enableAutoApproveOrderByApprovalLevel)
        {   
            StringBuilder pendingLimitMsg = new StringBuilder();
            // Each pending line is the name from Names, with the TradingLimit message as the
            // default. It is joined by a space with its remark and followed by a line break.
            for (int i = 0; i < limit_codes.Length; i++)
            {
                String msg = new Names(limit_other_names[i]).getName(a_language, Library.msg(a_language, "TradingLimit." + limit_codes[i]));
                msg = Library.joinString(" ", new String[] { msg, remarks[i] });
                pendingLimitMsg.Append(msg).Append(Environment.NewLine);
            } // for
            
            StringBuilder otherLimitMsg = new StringBuilder();
            
            for (int i = 0; i < alert_limit_codes.Length; i++)
            {

                String alert_limit_code = alert_limit_codes[i];
                Boolean isLimitPending = false;
                // Codes are compared with string ==, so matching is by exact value.
                foreach (String limit_code in limit_codes)
                {
                    if (alert_limit_code == limit_code)
                    {
                        isLimitPending = true;
                    }
                } // foreach

                // With the flag on, SPAN and SPAN-E alerts add only their remark. This runs before
                // the pending test, so they are listed even when also pending.
                if (a_enableAutoApproveOrderByApprovalLevel)
                {
                    if (alert_limit_code == "SPAN" || alert_limit_code == "SPAN-E")
                    {
                        otherLimitMsg.Append(alert_remarks[i]).Append(Environment.NewLine);
                        continue;
                    }
                }

                // put other limits except pending limits 
                if (!isLimitPending)
                {
                    // limit_other_names holds only the pending limits' names, so the alert takes
                    // its default name.
                    String name = Library.msg(a_language, "TradingLimit." + alert_limit_codes[i]);
                    otherLimitMsg.Append(name).Append(" > ").Append(alert_remarks[i]).Append(Environment.NewLine);
                }
            } 

            String pend_order_group_alert = pendingLimitMsg.ToString();
            // Adds the other-limit block only when it has text. Example with the flag off: pending
            // A with remark r, and alerts A and B with remarks a and b, give "A r", break, break,
            // the OtherAlert heading, break, "B > b", break. A's alert is dropped because it is
            // pending.
            if (otherLimitMsg.Length > 0)
            {
                pend_order_group_alert = pend_order_group_alert + Environment.NewLine
                    + (a_enableAutoApproveOrderByApprovalLevel? "" : Library.msg(a_language, "CreditCheckerException.OtherAlert") + Environment.NewLine)
                    + otherLimitMsg.ToString();
            }

            // The whole block becomes the single value for the warning message key.
            return Library.msg(a_language, getReskey(), new String[] { pend_order_group_alert });
        }

    }
}
