/*
 * Value-type record of one leg of a multi-leg order; the expiry is kept as a string, and copies
 * are independent.
 */
namespace caltaVan.UI.ComplexOptionsNew.Entities
{
    public struct LegDetailsNew
    {
        public string Side;
        public int QTY;
        public double Strike;
        public string ExpDate;
        public string PutCall;
        public string Root;
        public string TrdSymbol;
        public string SecType;
        public string LegSecType;
        public int Leg;
        public int Legs;
        public int StrategyCode;
        public long LegPosRefID;
    }
}
