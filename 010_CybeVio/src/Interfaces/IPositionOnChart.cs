namespace CybeVio.Interfaces
{
    /// <summary>
    /// A position the chart shows and prices on its axis: the average price paid, the signed
    /// quantity held, and whether it was carried overnight.
    /// </summary>
    public interface IPositionOnChart
    {
        double AveragePrice { get; }

        decimal Quantity { get; }

        bool Overnight { get; }
    }
}
