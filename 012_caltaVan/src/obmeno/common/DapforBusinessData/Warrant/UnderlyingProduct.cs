/*
 * Keeps the quote of one underlying product as bindable Dapfor fields: code, name, status, bid and
 * ask, nominal price, previous close, volume and turnover. Each setter stores the value and raises
 * PropertyChanged with the matching field id only when the value actually differs. change and
 * changePercent have no storage. They are computed from nominal and prevClose on each read, so the
 * setters of those two inputs also announce both derived fields.
 */
using Dapfor.Net.Data;
using System.ComponentModel;
using lib.util;

namespace obmeno.common.DapforBusinessData.Warrant
{
    public class UnderlyingProduct : INotifyPropertyChanged
    {
        public const string FieldProductName = "product_name";
        public const string FieldStatus = "status";
        public const string FieldProductCode = "product_code";
        public const string FieldBidPrice = "bid_price";
        public const string FieldAskPrice = "ask_price";
        public const string FieldNominal = "nominal";
        public const string FieldPrevClose = "prev_close";
        public const string FieldChange = "change";
        public const string FieldChangePercent = "change_percent";
        public const string FieldVolume = "volume";
        public const string FieldTurnover = "turnover";

        private string _productCode;
        private string _name;
        private string _status;
        private decimal _bidPrice;
        private decimal _askPrice;
        private decimal _nominal;
        private decimal _prevClose;
        /// <summary>
        /// Volume is stored as a string, unlike the decimal price and turnover fields, so it is
        /// compared as text in its setter.
        /// </summary>
        private string _volume;
        private decimal _turnover;

        [Field("product_code")]
        public string productCode
        {
            get { return _productCode; }
            set
            {
                if (_productCode != value)
                {
                    _productCode = value;
                    Notify(FieldProductCode);
                }
            }
        }
        [Field("product_name")]
        public string name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    Notify(FieldProductName);
                }
            }
        }
        [Field("status")]
        public string status
        {
            get { return _status; }
            set
            {
                if (_status != value)
                {
                    _status = value;
                    Notify(FieldStatus);
                }
            }
        }
        [Field("bid_price")]
        public decimal bidPrice
        {
            get { return _bidPrice; }
            set
            {
                if (_bidPrice != value)
                {
                    _bidPrice = value;
                    Notify(FieldBidPrice);
                }
            }
        }
        [Field("ask_price")]
        public decimal askPrice
        {
            get { return _askPrice; }
            set
            {
                if (_askPrice != value)
                {
                    _askPrice = value;
                    Notify(FieldAskPrice);
                }
            }
        }
        [Field("nominal")]
        public decimal nominal
        {
            get { return _nominal; }
            set
            {
                // Change and change percent are derived from nominal, so they are re-announced
                // here. Without this, a bound view would get no event for the derived values.
                if (_nominal != value)
                {
                    _nominal = value;
                    Notify(FieldNominal);
                    Notify(FieldChange);
                    Notify(FieldChangePercent);
                }
            }
        }
        [Field("prev_close")]
        public decimal prevClose
        {
            get { return _prevClose; }
            set
            {
                if (_prevClose != value)
                {
                    _prevClose = value;
                    Notify(FieldPrevClose);
                    Notify(FieldChange);
                    Notify(FieldChangePercent);
                }
            }
        }
        [Field("change")]
        public decimal change
        {
            get
            {
                // Returns 0 when either input is 0 instead of a difference against zero. Otherwise
                // it is nominal minus previous close, for example 52 − 50 = 2.
                if (prevClose == 0 || nominal == 0)
                    return 0;
                else
                    return nominal - prevClose;
            }
        }
        [Field("change_percent")]
        public decimal changePercent
        {
            get
            {
                // The same zero guard also keeps the division by prevClose from throwing. The
                // percent of previous close is passed to Library.round with 2; prevClose 50 and
                // nominal 52 give 2 × 100 / 50 = 4.
                if (prevClose == 0 || nominal == 0)
                    return 0;
                else
                    return Library.round(change * 100 / prevClose, 2);
            }
        }
        [Field("volume")]
        public string volume
        {
            get { return _volume; }
            set
            {
                if (_volume != value)
                {
                    _volume = value;
                    Notify(FieldVolume);
                }
            }
        }
        [Field("turnover")]
        public decimal turnover
        {
            get { return _turnover; }
            set
            {
                if (_turnover != value)
                {
                    _turnover = value;
                    Notify(FieldTurnover);
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with one of the field id constants; it does nothing without
        /// subscribers.
        /// </summary>
        protected void Notify(string fieldId)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(fieldId));
        }
    }
}
