/*
 * Models one row of a bid/ask price grid bound through Dapfor's Field and Format attributes. The
 * row holds a product id, a side string, a price, market and portfolio quantities for each of ask
 * and bid, and a row kind. Every bound setter stores a value only when it differs and then raises
 * PropertyChanged with the matching field-id constant, so subscribers are told only of real
 * changes. The reset overloads and Side also fire a burst of notifications for the price and
 * quantity columns. clone copies another row through the same setters.
 */
using Dapfor.Net.Data;
using Dapfor.Net.Formats;
using System.ComponentModel;

namespace obmeno.common.DapforBusinessData
{
    public class ReflectorFeeder : INotifyPropertyChanged
    {
        /// <summary>
        /// Only the parameterless constructor chooses a default; it picks Content.
        /// </summary>
        public enum FeederType { Header, Content, Footer }

        /// <summary>
        /// Each constant is used both as the Field attribute key and as the PropertyChanged name,
        /// so the bound column and its change event share one string.
        /// </summary>
        public const string FieldProductId = "ProductId";
        public const string FieldSide = "Side";
        public const string FieldPrice = "Price";
        public const string FieldAskMktVol = "AskMktVol";
        public const string FieldAskMktOrder = "AskMktOrder";
        public const string FieldAskPortOrder = "AskPortOrder";
        public const string FieldBidMktVol = "BidMktVol";
        public const string FieldBidMktOrder = "BidMktOrder";
        public const string FieldBidPortOrder = "BidPortOrder";
        public const string FieldRowType = "RowType";

        FeederState _state;

        decimal _price;
        decimal _askMktVol;
        decimal _askPortOrder;
        decimal _askMktOrder;
        decimal _bidMktVol;
        decimal _bidPortOrder;
        decimal _bidMktOrder;
        string  _productid;
        string  _side   ;
        FeederType _rowType;
        /// <summary>
        /// Has no Field attribute, so it is not a bound column of its own; its setter raises the
        /// Price notification instead.
        /// </summary>
        bool _firstPrice = false;

        public ReflectorFeeder()
        {
            _rowType = FeederType.Content;
        }

        public ReflectorFeeder(FeederType rowType)
        {
            this._rowType = rowType;
        }

        /// <summary>
        /// The long quantities widen implicitly to decimal. Fields are assigned directly, so this
        /// constructor raises no change notifications.
        /// </summary>
        public ReflectorFeeder(FeederType rowType, string productid, long askMktVol, long askPortOrder, long askMktOrder, long bidMktVol, long bidPortOrder, long bidMktOrder, decimal price, string side)
        {
            this._rowType = rowType;
            this._productid  = productid;
            this._askMktVol = askMktVol;
            this._askPortOrder = askPortOrder;
            this._askMktOrder = askMktOrder;
            this._bidMktVol = bidMktVol;
            this._bidPortOrder = bidPortOrder;
            this._bidMktOrder = bidMktOrder;
            this._price = price;
            this._side = side;
        }

        /// <summary>
        /// Every bound property follows this pattern: compare, store, then notify. Assigning the
        /// current value is a no-op, and string comparison here is by value.
        /// </summary>
        [Field(FieldProductId)]
        public string ProductId
        {
            get { return _productid; }
            set
            {
                if (_productid != value)
                {
                    _productid = value;
                    Notify(FieldProductId);
                }
            }
        }

        [Field(FieldRowType)]
        public FeederType RowType
        {
            get { return _rowType; }
            set
            {
                if (_rowType != value)
                {
                    _rowType = value;
                    Notify(FieldRowType);
                }
            }
        }

        [Field(FieldSide)]
        public string Side
        {
            get { return _side; }
            set
            {
                if (_side != value)
                {
                    _side = value;
                    Notify(FieldSide);
                    // Besides its own event, a real Side change re-raises the price and all six
                    // quantity fields through notifyDisplay.
                    notifyDisplay();
                }
            }
        }

        [Field(FieldAskMktVol), Format("###,###,###,###")]
        public decimal AskMktVol
        {
            get { return _askMktVol; }
            set
            {
                if (_askMktVol != value)
                {
                    _askMktVol = value;
                    Notify(FieldAskMktVol);
                }
            }
        }

        [Field(FieldBidMktVol), Format("###,###,###,###")]
        public decimal BidMktVol
        {
            get { return _bidMktVol; }
            set
            {
                if (_bidMktVol != value)
                {
                    _bidMktVol = value;
                    Notify(FieldBidMktVol);
                }
            }
        }

        [Field(FieldAskPortOrder), Format("###,###,###,###")]
        public decimal AskPortOrder
        {
            get { return _askPortOrder; }
            set
            {
                if (_askPortOrder != value)
                {
                    _askPortOrder = value;
                    Notify(FieldAskPortOrder);
                }
            }
        }

        [Field(FieldBidPortOrder), Format("###,###,###,###")]
        public decimal BidPortOrder
        {
            get { return _bidPortOrder; }
            set
            {
                if (_bidPortOrder != value)
                {
                    _bidPortOrder = value;
                    Notify(FieldBidPortOrder);
                }
            }
        }

        [Field(FieldAskMktOrder), Format("###,###,###,###")]
        public decimal AskMktOrder
        {
            get { return _askMktOrder; }
            set
            {
                if (_askMktOrder != value)
                {
                    _askMktOrder = value;
                    Notify(FieldAskMktOrder);
                }
            }
        }

        [Field(FieldBidMktOrder), Format("###,###,###,###")]
        public decimal BidMktOrder
        {
            get { return _bidMktOrder; }
            set
            {
                if (_bidMktOrder != value)
                {
                    _bidMktOrder = value;
                    Notify(FieldBidMktOrder);
                }
            }
        }

        /// <summary>
        /// Keeps up to five fractional digits, while the quantity columns show whole numbers with
        /// group separators.
        /// </summary>
        [Field(FieldPrice), Format("###,###,###,###.#####")]
        public decimal Price
        {
            get { return _price; }
            set
            {
                if (_price != value)
                {
                    _price = value;
                    Notify(FieldPrice);
                }
            }
        }

        public bool FirstPrice
        {
            get { return _firstPrice; }
            set
            {
                if (_firstPrice != value)
                {
                    _firstPrice = value;
                    // Raises Price rather than a FirstPrice name, so listeners see this change as
                    // a Price change.
                    Notify(FieldPrice);
                }
            }
        }

        /// <summary>
        /// With qtyOnly true, ProductId and Price are kept, and the six quantities and Side are
        /// cleared. With false, ProductId is also blanked and Price zeroed.
        /// </summary>
        public void reset(bool qtyOnly)
        {
            AskMktVol = 0;
            AskMktOrder = 0;
            AskPortOrder = 0;
            BidMktVol = 0;
            BidMktOrder = 0;
            BidPortOrder = 0;
            Side = "";
            if (!qtyOnly)
            {
                ProductId = "";
                Price = 0;
            }

            // Fires the seven numeric events even when the setters above changed nothing, so a row
            // already at zero still reports a refresh.
            notifyDisplay();
        }

        /// <summary>
        /// Clears the market and portfolio groups independently. For example, (true, false) zeroes
        /// the four market fields and Side but keeps AskPortOrder and BidPortOrder. (false, false)
        /// changes no values but still fires notifyDisplay.
        /// </summary>
        public void reset(bool mktQty , bool portQty)
        {
            if (mktQty)
            {
                AskMktVol = 0;
                AskMktOrder = 0;
                BidMktVol = 0;
                BidMktOrder = 0;
                Side = "";
            }

            if (portQty)
            {
                AskPortOrder = 0;
                BidPortOrder = 0;
            }
            notifyDisplay();
        }


        /// <summary>
        /// Covers Price and the six quantity fields only. ProductId, Side and RowType are not
        /// re-announced.
        /// </summary>
        private void notifyDisplay()
        {
            Notify(FieldPrice);
            Notify(FieldAskMktVol);
            Notify(FieldAskMktOrder);
            Notify(FieldAskPortOrder);
            Notify(FieldBidMktVol);
            Notify(FieldBidMktOrder);
            Notify(FieldBidPortOrder);
        }

        /// <summary>
        /// Copies src into this instance instead of creating a new one, and returns this for
        /// chaining. Because each copy goes through a setter, only differing values notify. A
        /// differing Side also fires the full notifyDisplay burst. A null src fails on its first
        /// read.
        /// </summary>
        public ReflectorFeeder clone(ReflectorFeeder src)
        {
            this.Price = src.Price;
            this.ProductId = src.ProductId;
            this.AskMktVol = src.AskMktVol;
            this.AskMktOrder = src.AskMktOrder;
            this.AskPortOrder = src.AskPortOrder;
            this.BidMktVol = src.BidMktVol;
            this.BidMktOrder = src.BidMktOrder;
            this.BidPortOrder = src.BidPortOrder;
            this.RowType = src.RowType;
            this.Side = src.Side;
            this.FirstPrice = src.FirstPrice;
            return this;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when there are no subscribers. The event argument carries the field-id
        /// string unchanged.
        /// </summary>
        private void Notify(string fieldId)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(fieldId));
            }
        }
    }
}
