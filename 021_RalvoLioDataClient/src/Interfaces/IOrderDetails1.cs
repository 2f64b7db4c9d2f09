/*
 * Further fields of an order: cancel and database ids, last price and quantity, peg difference,
 * reference price and free text. Created and Updated are raw ulong values, and the same read and
 * write pair over a byte buffer is declared.
 */
namespace RalvoLio.Models.DataClient.Interfaces
{
    public interface IOrderDetails1
    {
        string ToString();
        int VirtualReadData(byte[] buffer, int offset);
        int VirtualWriteData(byte[] buffer, int offset);
        string CancelOrdId { get; }
        ulong Created { get; }
        int DBOrderId { get; }
        double LastPrice { get; }
        long LAstQty { get; }
        long Open { get; }
        char OptionAttribute { get; }
        double OrdPegDiff { get; }
        string OrigTrader { get; }
        double PriceRef { get; }
        ulong RiskOrderId { get; }
        string Text { get; }
        ulong Updated { get; }
        string UserOrdId { get; }
    }
}
