namespace caltaVan.Converters
{
    /// <summary>The price inputs of an order ticket whose visibility follows the order type.</summary>
    public enum OrderFieldType
    {
        Price,
        StopPrice,
        LowPrice,
        HighPrice,
        TrailAmount,
        PegInstruction,
    }
}
