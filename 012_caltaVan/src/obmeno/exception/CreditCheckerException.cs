/*
 * Signals that a single trading limit was violated, carrying the client account id and the
 * limit-names XML. The constructor hands the base the key "Error.ViolateTradingLimit" with one
 * value, "=TradingLimit." plus the limit code. getLocalizedExceptionMessage later reads that value
 * back to build the text.
 */
using lib.exception;
using lib.util;
using System;
using System.Runtime.Serialization;

namespace obmeno.exception
{
    [Serializable]
    public class CreditCheckerException : AppException
    {
        public String client_acc_id;
        public String limit_names_xml;

        public CreditCheckerException(String a_limit_code, String a_client_acc_id, String a_limit_names_xml)
            : base("Error.ViolateTradingLimit", new String[] { "=TradingLimit." + a_limit_code })
        {
            this.client_acc_id = a_client_acc_id;
            this.limit_names_xml = a_limit_names_xml;
        }

        /// <summary>
        /// Leaves client_acc_id null.
        /// </summary>
        public CreditCheckerException(String a_limit_code, String a_limit_names_xml) : this(a_limit_code, null, a_limit_names_xml)
        {
        }

        protected CreditCheckerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.client_acc_id = (String)info.GetValue(nameof(client_acc_id), typeof(String));
            this.limit_names_xml = (String)info.GetValue(nameof(limit_names_xml), typeof(String));
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(client_acc_id), this.client_acc_id);
            info.AddValue(nameof(limit_names_xml), this.limit_names_xml);
        }


        /// <summary>
        /// Resolves the stored value with Library.getLocalizedString for the language and passes it
        /// as the second argument to Names.getName over limit_names_xml. The resulting name becomes
        /// the single value of the base message.
        /// </summary>
        public override String getLocalizedExceptionMessage(String a_language)
        {
            String limit_code = Library.getLocalizedString(a_language, getValues()[0]);
            String localized_limit_name = new Names(limit_names_xml).getName(a_language, limit_code);
            return Library.msg(a_language, getReskey(), new String[] { localized_limit_name});
        }
    }
}
