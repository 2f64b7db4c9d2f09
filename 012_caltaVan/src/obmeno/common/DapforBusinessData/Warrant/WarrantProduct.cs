/*
 * Extends UnderlyingProduct with warrant terms: a call or put flag, strike price, ratio and expiry
 * date. It also computes a premium percentage by comparing the warrant's exercise cost with the
 * nominal of a linked underlying product. The premium is never stored. Changes to strike price,
 * ratio, the underlying link, or the nominal of either product raise Notify for the premium field,
 * so bound displays read it again. The constructor hooks the warrant's own PropertyChanged and the
 * underlyingProduct setter hooks the new underlying's, both into one shared handler. Notify,
 * nominal and FieldNominal are inherited from UnderlyingProduct.
 */
using System.ComponentModel;
using Dapfor.Net.Data;
using Dapfor.Net.Events;
using Dapfor.Net.Formats;

namespace obmeno.common.DapforBusinessData.Warrant
{
    /// <summary>
    /// Represent Warrant Product
    /// </summary>
    public class WarrantProduct : UnderlyingProduct
    {
        public const string FieldWarrantCallPut = "wrnt_call_put";
        public const string FieldPremium = "premium";
        public const string FieldEffectiveGear = "effective_gear";
        public const string FieldImpliedVolatility = "implied_volatility";
        public const string FieldDelta = "delta";
        public const string FieldExpiryDate = "expiry_date";
        
        public WarrantProduct()
           
        {
            PropertyChanged += _underlyingProduct_PropertyChanged;
        }

        private UnderlyingProduct _underlyingProduct;
        private string _warrantCallPut;
        private decimal _strikePrice;
        private decimal _warrantRatio;
        private string _expiryDate;

        /// <summary>
        /// Premium depends on the underlying's nominal and the warrant's own, so a nominal change on
        /// either (the constructor hooks the warrant's own event) refreshes the premium cell.
        /// </summary>
        private void _underlyingProduct_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == FieldNominal)
            {
                Notify(FieldPremium);
            }
        }

        public UnderlyingProduct underlyingProduct
        {
            get
            {
                return _underlyingProduct;
            }
            set
            {
                if (_underlyingProduct != value)
                {
                    _underlyingProduct = value;
                    // The value must not be null: a null gets past the inequality check, is
                    // stored, and then throws when this line subscribes to its event.
                    _underlyingProduct.PropertyChanged += _underlyingProduct_PropertyChanged;
                    Notify(FieldPremium);
                }
            }
        }

        [FieldAttribute(FieldWarrantCallPut)]
        public string warrantCallPut
        {
            get
            {
                return _warrantCallPut;
            }
            set
            {
                if (_warrantCallPut != value)
                {
                    _warrantCallPut = value;
                    Notify(FieldWarrantCallPut);
                }
            }
        }

        /// <summary>
        /// Strike price and ratio have no field id of their own; a change to either only refreshes
        /// premium.
        /// </summary>
        public decimal strikePrice
        {
            get
            {
                return _strikePrice;
            }
            set
            {
                if (_strikePrice != value)
                {
                    _strikePrice = value;
                    Notify(FieldPremium);
                }
            }
        }

        public decimal warrantRatio
        {
            get
            {
                return _warrantRatio;
            }
            set
            {
                if (_warrantRatio != value)
                {
                    _warrantRatio = value;
                    Notify(FieldPremium);
                }
            }
        }

        [FieldAttribute(FieldPremium)]
        [Format("0.00")]
        public decimal? premium
        {
            get
            {
                // No underlying set returns null; a zero underlying price returns null instead of
                // dividing by zero.
                if (underlyingProduct == null || underlyingProduct.nominal == decimal.Zero)
                {
                    return null;
                }
                else if (warrantCallPut == "C")
                {
                    // Call premium is the strike plus the warrant cost per ratio, measured against
                    // the underlying. For example, strike 10, nominal 0.5 and ratio 10 give 15;
                    // with the underlying at 12, (15 − 12) / 12 × 100 = 25.
                    return ((strikePrice + nominal * warrantRatio) - underlyingProduct.nominal) / underlyingProduct.nominal * 100m;
                }
                else if (warrantCallPut == "P")
                {
                    // Put premium is the underlying minus the strike net of the warrant cost. For
                    // example, strike 10, nominal 0.2 and ratio 10 give 8; with the underlying at
                    // 9, (9 − 8) / 9 × 100 shows as 11.11 under the 0.00 format.
                    return (underlyingProduct.nominal - (strikePrice - nominal * warrantRatio)) / underlyingProduct.nominal * 100m;
                }
                else
                {
                    // Any flag other than exactly "C" or "P" falls through to null, including null
                    // itself and lower-case letters.
                    return null;
                }
            }
        }

        [FieldAttribute(FieldExpiryDate)]
        public string expiryDate
        {
            get
            {
                return _expiryDate;
            }
            set
            {
                if (_expiryDate != value)
                {
                    _expiryDate = value;
                    // Expiry is a plain string; changing it notifies only its own field.
                    Notify(FieldExpiryDate);
                }
            }
        }
    }
}
