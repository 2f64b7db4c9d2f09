using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.Models.DataClient.Types
{
    /// <summary>
    /// The client's copy of an order's details message, handed to the streams so a later message
    /// read into the same protocol object does not change it. A copy is no wire message: it is not
    /// read from or written to a buffer.
    /// </summary>
    public class ClientOrderDetails1 : IOrderDetails1
    {
        public ClientOrderDetails1(IOrderDetails1 source)
        {
            ArgumentNullException.ThrowIfNull(source);
            CancelOrdId = source.CancelOrdId;
            Created = source.Created;
            DBOrderId = source.DBOrderId;
            LastPrice = source.LastPrice;
            LAstQty = source.LAstQty;
            Open = source.Open;
            OptionAttribute = source.OptionAttribute;
            OrdPegDiff = source.OrdPegDiff;
            OrigTrader = source.OrigTrader;
            PriceRef = source.PriceRef;
            RiskOrderId = source.RiskOrderId;
            Text = source.Text;
            Updated = source.Updated;
            UserOrdId = source.UserOrdId;
        }

        public string CancelOrdId { get; }
        public ulong Created { get; }
        public int DBOrderId { get; }
        public double LastPrice { get; }
        public long LAstQty { get; }
        public long Open { get; }
        public char OptionAttribute { get; }
        public double OrdPegDiff { get; }
        public string OrigTrader { get; }
        public double PriceRef { get; }
        public ulong RiskOrderId { get; }
        public string Text { get; }
        public ulong Updated { get; }
        public string UserOrdId { get; }

        int IOrderDetails1.VirtualReadData(byte[] buffer, int offset) => throw new NotSupportedException("A client copy of order details is not read from the wire");

        int IOrderDetails1.VirtualWriteData(byte[] buffer, int offset) => throw new NotSupportedException("A client copy of order details is not written to the wire");

        public override string ToString() => $"{UserOrdId} open {Open} last {LAstQty}@{LastPrice} {Text}";
    }
}
