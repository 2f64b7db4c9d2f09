/*
 * Holds the live quote for one instrument on one market and reports each change through
 * INotifyPropertyChanged. A feed writes prices, quantities, level values and indicator values
 * through the setters. Most setters compare the new value with the stored one and call Notify only
 * on a real change, passing the same identifier string that names the property's Field attribute.
 * Computed properties such as Mid, Change and ChangePercent have no storage, so the setters of
 * their inputs raise those identifiers too. The Last setter also keeps a bounded history list and
 * widens Hi and Low, and several price setters keep the value that was in place before each write.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Dapfor.Net.Data;
using Dapfor.Net.Formats;

namespace obmeno.common.DapforBusinessData
{
    public class Feeder : INotifyPropertyChanged
    {
        /// <summary>
        /// MaxHistoryLength caps the History list kept by the Last setter. Each Field constant is
        /// used twice, once in a Field attribute and once in a Notify call, so renaming only one
        /// side breaks the link between a property and the change events raised for it.
        /// </summary>
        public const int MaxHistoryLength = 40;
        public const string FieldAsk = "Ask";
        public const string FieldAskQty = "AskQty";
        public const string FieldBid = "Bid";
        public const string FieldBidQty = "BidQty";
        public const string FieldMid = "Mid";
        public const string FieldClose = "Close";
        public const string FieldHi = "Hi";
        public const string FieldHistory = "History";
        public const string FieldInstrument = "InstrumentName";
        public const string FieldLast = "Last";
        public const string FieldNominal = "Nominal";
        public const string FieldLastQty = "LastQty";
        public const string FieldLow = "Low";
        public const string FieldMarket = "MarketName";
        public const string FieldOpen = "Open";
        public const string FieldVolume = "Volume";
        public const string FieldTurnover = "Turnover";
        public const string FieldChange = "Change";
        public const string FieldChangePercent = "ChangePercent";
        public const string FieldState = "State";
        public const string FieldDecimalDenom = "DecimalDenom";
        public const string FieldPD_bid_1 = "PD_bid_1";
        public const string FieldPD_bid_2 = "PD_bid_2";
        public const string FieldPD_bid_3 = "PD_bid_3";
        public const string FieldPD_bid_4 = "PD_bid_4";
        public const string FieldPD_bid_5 = "PD_bid_5";
        public const string FieldPD_bidvol_1 = "PD_bidvol_1";
        public const string FieldPD_bidvol_2 = "PD_bidvol_2";
        public const string FieldPD_bidvol_3 = "PD_bidvol_3";
        public const string FieldPD_bidvol_4 = "PD_bidvol_4";
        public const string FieldPD_bidvol_5 = "PD_bidvol_5";
        public const string FieldPD_ask_1 = "PD_ask_1";
        public const string FieldPD_ask_2 = "PD_ask_2";
        public const string FieldPD_ask_3 = "PD_ask_3";
        public const string FieldPD_ask_4 = "PD_ask_4";
        public const string FieldPD_ask_5 = "PD_ask_5";
        public const string FieldPD_askvol_1 = "PD_askvol_1";
        public const string FieldPD_askvol_2 = "PD_askvol_2";
        public const string FieldPD_askvol_3 = "PD_askvol_3";
        public const string FieldPD_askvol_4 = "PD_askvol_4";
        public const string FieldPD_askvol_5 = "PD_askvol_5";
        public const string FieldPD_bid_amt5 = "PD_bid_amt5";
        public const string FieldPD_bid_amt10 = "PD_bid_amt10";
        public const string FieldPD_ask_amt5 = "PD_ask_amt5";
        public const string FieldPD_ask_amt10 = "PD_ask_amt10";
        public const string FieldImpliedBid = "ImpliedBid";
        public const string FieldImpliedBidVol = "ImpliedBidVol";
        public const string FieldImpliedAsk = "ImpliedAsk";
        public const string FieldImpliedAskVol = "ImpliedAskVol";

        public const string FieldOrderQty = "OrderQty";

        /// <summary>
        /// Fixed at construction and exposed without setters, so a Feeder stays tied to one
        /// instrument and one market for its whole life.
        /// </summary>
        private readonly Instrument _instrument;
        private readonly Market _market;
        /// <summary>
        /// Holds the most recent Last value at index 0 and the oldest at the end. It is never
        /// longer than MaxHistoryLength and is handed out directly by History.
        /// </summary>
        private readonly List<double> _history = new List<double>();
        private double _ask;
        private double _askQty;
        private double _bid;
        private double _bidQty;
        private double _close;
        private double _hi;
        private double _last;
        private double _nominal;
        private double _lastQty;

        private double _low;
        private double _open;
        /// <summary>
        /// Each holds the value its setter replaced on the latest call, whether or not that call
        /// changed anything.
        /// </summary>
        private double _prevAsk;
        private double _prevBid;
        private double _prevLast;
        private double _prevNominal;
        private FeederState _state;
        private double _volume;

        /// <summary>
        /// Seeds the session values from a snapshot and raises no notification. Bid, Ask, Nominal,
        /// Turnover, State and all level fields start at their defaults, and History starts empty.
        /// lastQty arrives as a long and is stored as a double. Hi and Low are taken as given, so a
        /// Low of 0 is never lowered by the Last setter when prices are positive.
        /// </summary>
        public Feeder(Instrument instrument, Market market, double last,
            long lastQty, double volume, double close, double open, double hi, double low)
        {
            _instrument = instrument;
            _market = market;
            _last = last;
            _volume = volume;
            _lastQty = lastQty;
            _close = close;
            _open = open;
            _hi = hi;
            _low = low;
        }

        [Field(FieldState)]
        public FeederState State
        {
            get { return _state; }
            set
            {
                // Only a real change raises FieldState; assigning the current state again is
                // silent.
                if (_state != value)
                {
                    _state = value;
                    Notify(FieldState);
                }
            }
        }

        private double _turnover;

        /// <summary>
        /// Starts at 0 and, like State, notifies only when a different value is assigned.
        /// </summary>
        private int _decimalDenom = 0;

        [Field(FieldDecimalDenom)]
        public int DecimalDenom
        {
            get { return _decimalDenom; }
            set { if (_decimalDenom != value) { _decimalDenom = value; Notify(FieldDecimalDenom); } } 
        }

        #region Symbol

        /// <summary>
        /// Tagged CompositeField rather than Field, and read-only because the backing field is
        /// fixed in the constructor.
        /// </summary>
        [CompositeField]
        public Market Market
        {
            get { return _market; }
        }

        [CompositeField]
        public Instrument Instrument
        {
            get { return _instrument; }
        }

        #endregion Symbol

        #region Market data

        /// <summary>
        /// Computed on each read with no backing field, which is why the Bid and Ask setters also
        /// raise FieldMid. Example: bid 10.00 and ask 10.02 give 10.01. An unset side counts as
        /// zero, so bid 0 with ask 10.02 gives 5.01.
        /// </summary>
        [Field(FieldMid), DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public double Mid
        {
            get { return (_bid + _ask)/2; }
        }

        [Field(FieldBid), DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public double Bid
        {
            set
            {
                // The previous bid is recorded before the equality test, so repeating the same bid
                // makes PrevBid equal Bid. Because the test uses != on doubles, a NaN write always
                // counts as a change, since NaN never equals itself.
                _prevBid = _bid;
                if (_bid != value)
                {
                    _bid = value;
                    Notify(FieldBid);
                    Notify(FieldMid);
                }
            }
            get { return _bid; }
        }

        /// <summary>
        /// The first format is a three-section .NET pattern for positive, negative and zero values.
        /// With it, 3 shows as +3, -2.5 as -2.5 and zero as 0.
        /// </summary>
        [Field(FieldChange), Format("+0.######;-0.######;0", "+;-;", "")]
        public double Change
        {
            get
            {
                // Change defined as Last - Close, or Nominal - Close
                if ((_close > 0) && (_last > 0))
                    return _last - _close;

                // Reached only when Last is not positive, so Nominal serves as the fallback price.
                if ((_close > 0) && (_nominal > 0))
                    return _nominal - _close;

                // Set to zero if feeder changed to JSE extract and Last/Nominal fields no longer provided
                return 0;
            }
        }

        /// <summary>
        /// The two-decimal pattern rounds the shown value, so 1.234 displays as +1.23 and -2.5 as
        /// -2.5.
        /// </summary>
        [Field(FieldChangePercent), Format("+0.##;-0.##;0", "", " %")]
        public double ChangePercent
        {
            get
            {
                // ChangePercent defined as 100 * ((Last - Close) / Close), or 100 * ((Nominal - Close) / Close)
                if ((_close > 0) && (_last > 0))
                    return 100 * ((_last - _close) / _close);

                if ((_close > 0) && (_nominal > 0))
                    return 100 * ((_nominal - _close) / _close);

                // Set to zero if feeder changed to JSE extract and Last/Nominal fields no longer provided
                return 0;
            }
        }

        [Field(FieldAsk), DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public double Ask
        {
            set
            {
                // Mirrors Bid. The old ask is kept even when the value repeats, and a real change
                // also raises FieldMid because Mid depends on both sides.
                _prevAsk = _ask;
                if (_ask != value)
                {
                    _ask = value;
                    Notify(FieldAsk);
                    Notify(FieldMid);
                }
            }
            get { return _ask; }
        }

        /// <summary>
        /// The thousands pattern groups digits and shows at most ten decimals, so 1234567.25 prints
        /// as 1,234,567.25.
        /// </summary>
        [Field(FieldBidQty), Format("###,###,###,###.##########")]
        public double BidQty
        {
            set
            {
                if (_bidQty != value)
                {
                    _bidQty = value;
                    Notify(FieldBidQty);
                }
            }
            get { return _bidQty; }
        }


        [Field(FieldAskQty), Format("###,###,###,###.##########")]
        public double AskQty
        {
            set
            {
                if (_askQty != value)
                {
                    _askQty = value;
                    Notify(FieldAskQty);
                }
            }
            get { return _askQty; }
        }

        [Field(FieldLast), DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public double Last
        {
            set
            {
                // Runs before the equality check, so after a repeated trade price PrevLast equals
                // Last.
                _prevLast = _last;
                // Every write is recorded, repeats included, and FieldHistory is raised even when
                // Last itself does not change. Example: inserting a 41st price makes the count 41,
                // which exceeds 40. Index 40, the oldest entry, is then dropped and the newest 40
                // remain.
                _history.Insert(0, value);
                if (_history.Count > MaxHistoryLength)
                    _history.RemoveAt(MaxHistoryLength);
                Notify(FieldHistory);
                // Last, Change and ChangePercent are raised only when the price actually differs.
                // Change and ChangePercent are computed from Last or Nominal and have no setter of
                // their own, so the Last and Nominal setters tell their columns to refresh.
                if (_last != value)
                {
                    _last = value;
                    Notify(FieldLast);
                    Notify(FieldChange);
                    Notify(FieldChangePercent);
                }
                // Hi and Low only ever widen here. With Hi at 105, a last of 106 lifts Hi to 106
                // and raises FieldHi, while 104 leaves it alone. This check runs on every write,
                // not only when the price changes.
                if (_last > _hi)
                {
                    _hi = _last;
                    Notify(FieldHi);
                }
                // Low moves only when the new last is below it. With a stored Low of 0, positive
                // prices never lower it.
                if (_last < _low)
                {
                    _low = _last;
                    Notify(FieldLow);
                }
            }
            get { return _last; }
        }

        [Field(FieldNominal), DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public double Nominal
        {
            set
            {
                // A Nominal write adds no History entry; only Last writes feed that list.
                _prevNominal = _nominal;
                if (_nominal != value)
                {
                    _nominal = value;
                    Notify(FieldNominal);
                    Notify(FieldChange);
                    Notify(FieldChangePercent);
                }
                if (_last > _hi)
                {
                    _hi = _last;
                    Notify(FieldHi);
                }
                if (_last < _low)
                {
                    _low = _last;
                    Notify(FieldLow);
                }
            }
            get { return _nominal; }
        }

        /// <summary>
        /// Stored as a double even though the constructor takes the initial quantity as a long.
        /// </summary>
        [Field(FieldLastQty), Format("###,###,###,###.##########")]
        public double LastQty
        {
            set
            {
                if (_lastQty != value)
                {
                    _lastQty = value;
                    Notify(FieldLastQty);
                }
            }
            get { return _lastQty; }
        }

        [Field(FieldClose), DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public double Close
        {
            // Close, Open, Hi and Low have plain setters that raise no notification. A changed
            // Close reaches Change and ChangePercent readers only when a later Last or Nominal
            // write raises those identifiers.
            set { _close = value; }
            get { return _close; }
        }

        [Field(FieldOpen), DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public double Open
        {
            set { _open = value; }
            get { return _open; }
        }

        [Field(FieldHi), DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public double Hi
        {
            // A direct assignment replaces the value that the Last setter later widens from, and
            // raises no event.
            set { _hi = value; }
            get { return _hi; }
        }

        [Field(FieldLow), DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public double Low
        {
            set { _low = value; }
            get { return _low; }
        }

        [Field(FieldVolume), Format("###,###,###,###.##########")]
        public double Volume
        {
            // Volume and Turnover are replaced, not added to, and only a differing value notifies.
            set
            {
                if (_volume != value)
                {
                    _volume = value;
                    Notify(FieldVolume);
                }
            }
            get { return _volume; }
        }

        [Field(FieldTurnover), Format("###,###,###,###.##########")]
        public double Turnover
        {
            set
            {
                if (_turnover != value)
                {
                    _turnover = value;
                    Notify(FieldTurnover);
                }
            }
            get { return _turnover; }
        }

        [Field(FieldHistory)]
        public IList<double> History
        {
            // Returns the live list rather than a copy. Callers therefore see later inserts and
            // trims, and any change they make to the list is seen by the Last setter.
            get { return _history; }
        }

        #endregion Market data

        #region Previous value accessors

        /// <summary>
        /// These read the value replaced by the latest Bid, Ask or Last assignment. Before any
        /// assignment they are 0.
        /// </summary>
        public double PrevBid
        {
            get { return _prevBid; }
        }

        public double PrevAsk
        {
            get { return _prevAsk; }
        }

        public double PrevLast
        {
            get { return _prevLast; }
        }

        #endregion Previous value accessors

        /// <summary>
        /// The five- and ten-level amounts are decimal rather than double, so their equality test
        /// is an exact decimal comparison.
        /// </summary>
        private decimal _PD_bid_amt5;
        public decimal   PD_bid_amt5
        {
            get { return _PD_bid_amt5; }
            set { if (_PD_bid_amt5 != value) { _PD_bid_amt5 = value; Notify(FieldPD_bid_amt5); } }
        }

        private decimal _PD_bid_amt10;
        public decimal PD_bid_amt10
        {
            get { return _PD_bid_amt10; }
            set { if (_PD_bid_amt10 != value) { _PD_bid_amt10 = value; Notify(FieldPD_bid_amt10); } }
        }

        private decimal _PD_ask_amt5;
        public decimal PD_ask_amt5
        {
            get { return _PD_ask_amt5; }
            set { if (_PD_ask_amt5 != value) { _PD_ask_amt5 = value; Notify(FieldPD_ask_amt5); } }
        }

        private decimal _PD_ask_amt10;
        public decimal PD_ask_amt10
        {
            get { return _PD_ask_amt10; }
            set { if (_PD_ask_amt10 != value) { _PD_ask_amt10 = value; Notify(FieldPD_ask_amt10); } }
        }

        private double _sma_10_d;
        /// <summary>
        /// The sma and bb properties carry no Field attribute. They raise literal strings equal to
        /// their property names, so a rename has to update the string as well.
        /// </summary>
        public double sma_10_d
        {
            get { return _sma_10_d; }
            set { if (_sma_10_d != value) { _sma_10_d = value; Notify("sma_10_d"); } }
        }

        private double _sma_20_d;
        public double sma_20_d
        {
            get { return _sma_20_d; }
            set { if (_sma_20_d != value) { _sma_20_d = value; Notify("sma_20_d"); } }
        }

        private double _sma_30_d;
        public double sma_30_d
        {
            get { return _sma_30_d; }
            set { if (_sma_30_d != value) { _sma_30_d = value; Notify("sma_30_d"); } }
        }

        private double _sma_50_d;
        public double sma_50_d
        {
            get { return _sma_50_d; }
            set { if (_sma_50_d != value) { _sma_50_d = value; Notify("sma_50_d"); } }
        }

        private double _sma_60_d;
        public double sma_60_d
        {
            get { return _sma_60_d; }
            set { if (_sma_60_d != value) { _sma_60_d = value; Notify("sma_60_d"); } }
        }

        private double _sma_90_d;
        public double sma_90_d
        {
            get { return _sma_90_d; }
            set { if (_sma_90_d != value) { _sma_90_d = value; Notify("sma_90_d"); } }
        }

        private double _sma_100_d;
        public double sma_100_d
        {
            get { return _sma_100_d; }
            set { if (_sma_100_d != value) { _sma_100_d = value; Notify("sma_100_d"); } }
        }

        private double _sma_120_d;
        public double sma_120_d
        {
            get { return _sma_120_d; }
            set { if (_sma_120_d != value) { _sma_120_d = value; Notify("sma_120_d"); } }
        }

        private double _sma_250_d;
        public double sma_250_d
        {
            get { return _sma_250_d; }
            set { if (_sma_250_d != value) { _sma_250_d = value; Notify("sma_250_d"); } }
        }

        private double _sma_280_d;
        public double sma_280_d
        {
            get { return _sma_280_d; }
            set { if (_sma_280_d != value) { _sma_280_d = value; Notify("sma_280_d"); } }
        }

        private double _bb_high;
        public double bb_high
        {
            get { return _bb_high; }
            set { if (_bb_high != value) { _bb_high = value; Notify("bb_high"); } }
        }

        private double _bb_low;
        public double bb_low
        {
            get { return _bb_low; }
            set { if (_bb_low != value) { _bb_low = value; Notify("bb_low"); } }
        }

        /// <summary>
        /// Prices for levels 1 to 5 on the ask side and the bid side.
        /// </summary>
        private double _PD_ask_1;
        private double _PD_ask_2;
        private double _PD_ask_3;
        private double _PD_ask_4;
        private double _PD_ask_5;
        private double _PD_bid_1;
        private double _PD_bid_2;
        private double _PD_bid_3;
        private double _PD_bid_4;
        private double _PD_bid_5;

        /// <summary>
        /// Each PD price setter copies the old value here before its equality test.
        /// </summary>
        private double _prevPD_ask_1;
        private double _prevPD_ask_2;
        private double _prevPD_ask_3;
        private double _prevPD_ask_4;
        private double _prevPD_ask_5;
        private double _prevPD_bid_1;
        private double _prevPD_bid_2;
        private double _prevPD_bid_3;
        private double _prevPD_bid_4;
        private double _prevPD_bid_5;

        /// <summary>
        /// Level volumes are held as strings, so their setters compare with string equality. A
        /// write from null to any non-null value notifies.
        /// </summary>
        private string _PD_askvol_1;
        private string _PD_askvol_2;
        private string _PD_askvol_3;
        private string _PD_askvol_4;
        private string _PD_askvol_5;
        private string _PD_bidvol_1;
        private string _PD_bidvol_2;
        private string _PD_bidvol_3;
        private string _PD_bidvol_4;
        private string _PD_bidvol_5;

        [Field(FieldPD_ask_1),
        DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public double PD_ask_1
        {
            get { return _PD_ask_1; }
            set
            {
                // As with Bid, the copy happens before the comparison, so a repeated price leaves
                // the previous and current values equal.
                _prevPD_ask_1 = _PD_ask_1;
                if (_PD_ask_1 != value)
                {
                    _PD_ask_1 = value;
                    Notify(FieldPD_ask_1);
                }
            }
        }

        [Field(FieldPD_askvol_1),
       DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public string PD_askvol_1
        {
            get { return _PD_askvol_1; }
            set
            {
                // String != compares by ordinal value, so "100" and "100.0" count as different and
                // both notify.
                if (_PD_askvol_1 != value)
                {
                    _PD_askvol_1 = value;
                    Notify(FieldPD_askvol_1);
                }
            }
        }

        [Field(FieldPD_ask_2),
        DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public double PD_ask_2
        {
            get { return _PD_ask_2; }
            set
            {
                // Same pattern as level 1, with its own previous-value field and identifier.
                _prevPD_ask_2 = _PD_ask_2;
                if (_PD_ask_2 != value)
                {
                    _PD_ask_2 = value;
                    Notify(FieldPD_ask_2);
                }
            }
        }

        [Field(FieldPD_askvol_2),
    DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public string PD_askvol_2
        {
            get { return _PD_askvol_2; }
            set
            {
                if (_PD_askvol_2 != value)
                {
                    _PD_askvol_2 = value;
                    Notify(FieldPD_askvol_2);
                }
            }
        }

        [Field(FieldPD_ask_3),
        DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public double PD_ask_3
        {
            get { return _PD_ask_3; }
            set
            {
                _prevPD_ask_3 = _PD_ask_3;
                if (_PD_ask_3 != value)
                {
                    _PD_ask_3 = value;
                    Notify(FieldPD_ask_3);
                }
            }
        }

        [Field(FieldPD_askvol_3),
     DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public string PD_askvol_3
        {
            get { return _PD_askvol_3; }
            set
            {
                if (_PD_askvol_3 != value)
                {
                    _PD_askvol_3 = value;
                    Notify(FieldPD_askvol_3);
                }
            }
        }

        [Field(FieldPD_ask_4),
        DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public double PD_ask_4
        {
            get { return _PD_ask_4; }
            set
            {
                _prevPD_ask_4 = _PD_ask_4;
                if (_PD_ask_4 != value)
                {
                    _PD_ask_4 = value;
                    Notify(FieldPD_ask_4);
                }
            }
        }

        [Field(FieldPD_askvol_4),
     DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public string PD_askvol_4
        {
            get { return _PD_askvol_4; }
            set
            {
                if (_PD_askvol_4 != value)
                {
                    _PD_askvol_4 = value;
                    Notify(FieldPD_askvol_4);
                }
            }
        }

        [Field(FieldPD_ask_5),
        DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public double PD_ask_5
        {
            get { return _PD_ask_5; }
            set
            {
                _prevPD_ask_5 = _PD_ask_5;
                if (_PD_ask_5 != value)
                {
                    _PD_ask_5 = value;
                    Notify(FieldPD_ask_5);
                }
            }
        }


        [Field(FieldPD_askvol_5),
     DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public string PD_askvol_5
        {
            get { return _PD_askvol_5; }
            set
            {
                if (_PD_askvol_5 != value)
                {
                    _PD_askvol_5 = value;
                    Notify(FieldPD_askvol_5);
                }
            }
        }


        /// <summary>
        /// Bid levels follow the ask-level pattern exactly: the previous value is copied first, and
        /// a notification is raised only on a difference.
        /// </summary>
        [Field(FieldPD_bid_1),
        DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public double PD_bid_1
        {
            get { return _PD_bid_1; }
            set
            {
                _prevPD_bid_1 = _PD_bid_1;
                if (_PD_bid_1 != value)
                {
                    _PD_bid_1 = value;
                    Notify(FieldPD_bid_1);
                }
            }
        }

        [Field(FieldPD_bidvol_1),
DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public string PD_bidvol_1
        {
            get { return _PD_bidvol_1; }
            set
            {
                if (_PD_bidvol_1 != value)
                {
                    _PD_bidvol_1 = value;
                    Notify(FieldPD_bidvol_1);
                }
            }
        }

        [Field(FieldPD_bid_2),
        DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public double PD_bid_2
        {
            get { return _PD_bid_2; }
            set
            {
                // The previous level-2 bid is kept even when the new value equals the current one.
                _prevPD_bid_2 = _PD_bid_2;
                if (_PD_bid_2 != value)
                {
                    _PD_bid_2 = value;
                    Notify(FieldPD_bid_2);
                }
            }
        }

        [Field(FieldPD_bidvol_2),
    DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public string PD_bidvol_2
        {
            get { return _PD_bidvol_2; }
            set
            {
                if (_PD_bidvol_2 != value)
                {
                    _PD_bidvol_2 = value;
                    Notify(FieldPD_bidvol_2);
                }
            }
        }
        [Field(FieldPD_bid_3),
        DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public double PD_bid_3
        {
            get { return _PD_bid_3; }
            set
            {
                _prevPD_bid_3 = _PD_bid_3;
                if (_PD_bid_3 != value)
                {
                    _PD_bid_3 = value;
                    Notify(FieldPD_bid_3);
                }
            }
        }

        [Field(FieldPD_bidvol_3),
    DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public string PD_bidvol_3
        {
            get { return _PD_bidvol_3; }
            set
            {
                // Assigning the same volume text again raises nothing.
                if (_PD_bidvol_3 != value)
                {
                    _PD_bidvol_3 = value;
                    Notify(FieldPD_bidvol_3);
                }
            }
        }

        [Field(FieldPD_bid_4),
        DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public double PD_bid_4
        {
            get { return _PD_bid_4; }
            set
            {
                _prevPD_bid_4 = _PD_bid_4;
                if (_PD_bid_4 != value)
                {
                    _PD_bid_4 = value;
                    Notify(FieldPD_bid_4);
                }
            }
        }

        [Field(FieldPD_bidvol_4),
   DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public string PD_bidvol_4
        {
            get { return _PD_bidvol_4; }
            set
            {
                if (_PD_bidvol_4 != value)
                {
                    _PD_bidvol_4 = value;
                    Notify(FieldPD_bidvol_4);
                }
            }
        }

        [Field(FieldPD_bid_5),
        DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public double PD_bid_5
        {
            get { return _PD_bid_5; }
            set
            {
                // Level 5 is the last tracked bid level; there are no fields beyond it.
                _prevPD_bid_5 = _PD_bid_5;
                if (_PD_bid_5 != value)
                {
                    _PD_bid_5 = value;
                    Notify(FieldPD_bid_5);
                }
            }
        }


        [Field(FieldPD_bidvol_5),
    DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public string PD_bidvol_5
        {
            get { return _PD_bidvol_5; }
            set
            {
                if (_PD_bidvol_5 != value)
                {
                    _PD_bidvol_5 = value;
                    Notify(FieldPD_bidvol_5);
                }
            }
        }

        /// <summary>
        /// The implied prices and volumes keep no previous value and notify only when the value
        /// changes.
        /// </summary>
        private double _implied_bid;
        [Field(FieldImpliedBid), DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public double ImpliedBid
        {
            get { return _implied_bid; }
            set { if (_implied_bid != value) { _implied_bid = value; Notify(FieldImpliedBid); } }
        }

        private double _implied_bid_vol;
        [Field(FieldImpliedBidVol), Format("###,###,###,###.##########")]
        public double ImpliedBidVol
        {
            get { return _implied_bid_vol; }
            set { if (_implied_bid_vol != value) { _implied_bid_vol = value; Notify(FieldImpliedBidVol); } }
        }

        private double _implied_ask;
        [Field(FieldImpliedAsk), DoubleFormat(Precision = 5, ShortForm = true, ShowZero = false)]
        public double ImpliedAsk
        {
            get { return _implied_ask; }
            set { if (_implied_ask != value) { _implied_ask = value; Notify(FieldImpliedAsk); } }
        }

        private double _implied_ask_vol;
        [Field(FieldImpliedAskVol), Format("###,###,###,###.##########")]
        public double ImpliedAskVol
        {
            get { return _implied_ask_vol; }
            set { if (_implied_ask_vol != value) { _implied_ask_vol = value; Notify(FieldImpliedAskVol); } }
        }

        private double _order_qty;
        /// <summary>
        /// Tagged with Field but with no format attribute, unlike the other quantity properties.
        /// </summary>
        [Field(FieldOrderQty)]
        public double OrderQty
        {
            get { return _order_qty; }
            set { if (_order_qty != value) { _order_qty = value; Notify(FieldOrderQty); } }
        }

        /// <summary>
        /// Listeners subscribe here, and every change raised by any setter passes through Notify.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Builds a new PropertyChangedEventArgs on each call and does nothing when no handler is
        /// attached. One setter can call it several times in a single write; for example, Last can
        /// raise History, Last, Change, ChangePercent, Hi and Low.
        /// </summary>
        private void Notify(string fieldId)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(fieldId));
        }
    }
}
