/*
 * Holds one instrument's data as an immutable record for display through the Dapfor data layer.
 * The constructor copies every value into readonly fields, and the only computed value is a
 * composite "exchange:code" key that also serves as the instrument id. Properties marked with a
 * Field attribute are exposed under string ids matching the public constants. Numeric properties
 * carry Dapfor format attributes that control how their values are rendered.
 */
namespace obmeno.common.DapforBusinessData
{
    public class Instrument
    {
        /// <summary>
        /// These constants repeat the ids used in the Field attributes below, so other code can
        /// address a column by the same string; an id changed in one place must also be changed in
        /// the other.
        /// </summary>
        public const string FieldInstrumentId = "InstrumentId";
        public const string FieldExchange = "exchange";
        public const string FieldCode = "code";
        public const string FieldName = "name";
        public const string FieldExpiryDate = "expiry_date";
        public const string FieldProductGroup = "product_group";
        public const string FieldContractMonth = "contract_month";
        public const string FieldProductGroupName = "product_group_name";
        public const string FieldProducIDShortcut = "product_id_shortcut";

        /// <summary>
        /// Every field is readonly and assigned only in the constructor, so an instance never
        /// changes after it is built.
        /// </summary>
        private readonly string _exchange;
        private readonly string _code;
        private readonly double _capitalization;
        private readonly string _solace_code;
        private readonly string _isin;
        private readonly string _mnemo;
        private readonly string _name;
        private readonly long _shares;
        private readonly double _weight;
        private readonly string _currency;
        private readonly string _expiry_date;
        private readonly string _product_group;
        private readonly string _contract_month;
        private readonly string _product_group_name;
        private readonly string _product_id_shortcut;

        public Instrument(string exchange, string code, string name, string mnemo, long shares, double capitalization,
            double weight, string currency, string expiry_date, string product_group, string contract_month, string product_group_name, string product_id_shortcut)
        {
            _exchange = exchange;
            _code = code;
            _name = name;
            _shares = shares;
            _mnemo = mnemo;
            _shares = shares;
            _capitalization = capitalization;
            _weight = weight;
            _currency = currency;
            // Joins exchange and code with a colon; for example, exchange "EX" and code "F1" give
            // "EX:F1". A null part becomes empty in the concatenation, so a null exchange gives
            // ":F1".
            _solace_code = _exchange + ":" + _code;
            // The instrument id is the same composite key, not a separately supplied identifier,
            // so it depends on exchange and code being set first.
            _isin = _solace_code;
            _expiry_date = expiry_date;
            _product_group = product_group;
            _contract_month = contract_month;
            _product_group_name = product_group_name;
            _product_id_shortcut = product_id_shortcut;
        }

        [Dapfor.Net.Data.Field("exchange")]
        public string Exchange
        {
            get
            {
                return _exchange;
            }
        }

        [Dapfor.Net.Data.Field("code")]
        public string Code
        {
            get
            {
                return _code;
            }
        }

        [Dapfor.Net.Data.Field("expiry_date")]
        public string ExpiryDate
        {
            get
            {
                return _expiry_date;
            }
        }

        [Dapfor.Net.Data.Field("product_group")]
        public string ProductGroup
        {
            get
            {
                return _product_group;
            }
        }

        [Dapfor.Net.Data.Field("product_group_name")]
        public string ProductGroupName
        {
            get
            {
                return _product_group_name;
            }
        }

        [Dapfor.Net.Data.Field("contract_month")]
        public string ContractMonth
        {
            get
            {
                return _contract_month;
            }
        }

        /// <summary>
        /// Unlike the column properties above, this one has no Field attribute.
        /// </summary>
        public string Solace_Code
        {
            get
            {
                return _solace_code;
            }
        }

        public string Product_ID_Shortcut
        {
            get
            {
                return _product_id_shortcut;
            }
        }

        [Dapfor.Net.Data.Field("name")]
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Binds Isin to the "InstrumentId" id, so the column named by FieldInstrumentId shows the
        /// exchange:code key built in the constructor.
        /// </summary>
        [Dapfor.Net.Data.Field("InstrumentId")]
        public string Isin
        {
            get
            {
                return _isin;
            }
        }

        public string Mnemo
        {
            get
            {
                return _mnemo;
            }
        }

        /// <summary>
        /// Formatting attributes affect only how the value is displayed; the stored number stays
        /// unchanged.
        /// </summary>
        [Dapfor.Net.Formats.Format(typeof(Formats.NumericFormat))]
        public long Shares
        {
            get
            {
                return _shares;
            }
        }

        [Dapfor.Net.Formats.Format(typeof(Formats.NumericFormat))]
        public double Capitalization
        {
            get
            {
                return _capitalization;
            }
        }

        /// <summary>
        /// Weight uses a DoubleFormat with explicit arguments instead of the NumericFormat used by
        /// Shares and Capitalization.
        /// </summary>
        [Dapfor.Net.Formats.DoubleFormat(2, false, false)]
        public double Weight
        {
            get
            {
                return _weight;
            }
        }

        public string Currency
        {
            get
            {
                return _currency;
            }
        }
    }
}
