/*
 * Reports trading-limit alerts for an optional client account as an exception holding three arrays
 * matched by position: limit codes, remarks and per-limit other-name data. The constructors store
 * the arrays and pass the message key "Msg.TradingLimitAlert" to the base with no values.
 * Serialization writes and reads each field by name. getLocalizedExceptionMessage turns the arrays
 * into one text block and places it into that message.
 */
using lib.exception;
using lib.util;
using System;
using System.Runtime.Serialization;
using System.Text;

namespace obmeno.exception
{
    [Serializable]
    public class CreditCheckerAlertException : AppException
    {
        public String client_acc_id;

        public String[] alert_limit_codes;

        public String[] alert_remarks;

        public String[] alert_limit_other_names;

        public CreditCheckerAlertException(String[] a_alert_limit_codes, String[] a_alert_remarks,
             String a_client_acc_id, String[] a_alert_limit_other_names)
            : base("Msg.TradingLimitAlert", null)
        {
            this.alert_limit_codes = a_alert_limit_codes;
            this.alert_limit_other_names = a_alert_limit_other_names;
            this.alert_remarks = a_alert_remarks;
            this.client_acc_id = a_client_acc_id;
        }

        /// <summary>
        /// Leaves client_acc_id null by passing null to the four-argument constructor.
        /// </summary>
        public CreditCheckerAlertException(String[] a_alert_limit_codes, String[] a_alert_remarks, String[] a_alert_limit_other_names)
            : this(a_alert_limit_codes, a_alert_remarks, null, a_alert_limit_other_names)
        {
        }

        protected CreditCheckerAlertException(SerializationInfo info, StreamingContext context)
              : base(info, context)
        {
            this.alert_limit_codes = (String[])info.GetValue(nameof(alert_limit_codes), typeof(String[]));
            this.alert_limit_other_names = (String[])info.GetValue(nameof(alert_limit_other_names), typeof(String[]));
            this.alert_remarks = (String[])info.GetValue(nameof(alert_remarks), typeof(String[]));
            this.client_acc_id = (String)info.GetValue(nameof(client_acc_id), typeof(String));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(alert_limit_codes), this.alert_limit_codes);
            info.AddValue(nameof(alert_limit_other_names), this.alert_limit_other_names);
            info.AddValue(nameof(alert_remarks), this.alert_remarks);
            info.AddValue(nameof(client_acc_id), this.client_acc_id);
        }


        /// <summary>
        /// Walks alert_limit_codes by index and reads the other two arrays at the same index, so
        /// each must have at least as many entries. For codes {A, B} with remarks {"over", ""}, the
        /// text is A's name, " &gt; over", a line break, then B's name. B gets nothing after its
        /// name, because a remark that Library.isEmpty reports empty adds neither the arrow nor the
        /// break.
        /// </summary>
        public override String getLocalizedExceptionMessage(String a_language)
        {
            StringBuilder limitMsg = new StringBuilder();
            for (int i = 0; i < alert_limit_codes.Length; i++)
            {
                String name = new Names(alert_limit_other_names[i]).getName(a_language, Library.msg(a_language, "TradingLimit." + alert_limit_codes[i]));
                limitMsg.Append(name);
                if (!Library.isEmpty(alert_remarks[i]))
                {
                    limitMsg.Append(" > ").Append(alert_remarks[i]).Append(Environment.NewLine);
                }
            }

            return Library.msg(a_language, getReskey(), new String[] { limitMsg.ToString() });
        }
    }
}
