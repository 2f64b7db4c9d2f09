/*
 * Immutable record of one trade print with value equality over symbol, exchange, price, size, type
 * and time. DataType and TickType are carried but play no part in Equals, GetHashCode or ToString.
 */
using BaseUtils;
using BaseUtils.Markets;
using RalvoLio.DataClient.Subscriptions;
using CommunityToolkit.Mvvm.ComponentModel;

namespace caltaVan.UI.TimeAndSales
{
    public class TimeAndSale : ObservableObject
    {
        public TimeAndSale(string symbol, string exchange, decimal price, decimal size, DateTime time, TradeTickType type, TimeAndSaleDataType dataType, TradeTickType tickType)
        {
            Symbol = symbol;
            Exchange = exchange;
            Price = price;
            Size = size;
            Time = time;
            Type = type;
            DataType = dataType;
            TickType = tickType;
        }

        public string Symbol { get; }
        public string Exchange { get; }
        public decimal Price { get; }
        public decimal Size { get; }
        public DateTime Time { get; }
        public TradeTickType Type { get; }
        public TimeAndSaleDataType DataType { get; }
        public TradeTickType TickType { get; }

        public override string ToString()
        {
            // Time is rendered through ToMillisecondsFromEpoch rather than a date format, and
            // DataType and TickType are left out.
            return $"{Symbol}, {Exchange}, {Price}, {Size}, {Type}, {Time.ToMillisecondsFromEpoch()}";
        }

        public override bool Equals(object obj)
        {
            var other = obj as TimeAndSale;

            // Null, or any object that is not a TimeAndSale, compares unequal; an instance of a
            // subclass still passes the cast.
            if (other == null)
                return false;

            return this.Symbol == other.Symbol &&
                this.Exchange == other.Exchange &&
                this.Price == other.Price &&
                this.Size == other.Size &&
                this.Type == other.Type &&
                this.Time == other.Time;
        }

        public override int GetHashCode()
        {
            // This hashes exactly the six fields that Equals compares, so equal prints share a
            // hash code in sets and dictionaries.
            return HashCode.Combine(Symbol, Exchange, Price, Size, Type, Time);
        }
    }
}
