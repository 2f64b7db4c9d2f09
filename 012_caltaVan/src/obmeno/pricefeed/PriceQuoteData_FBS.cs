namespace obmeno.pricefeed
{
    /// <summary>
    /// The FlatBuffers table that PriceQuoteData.toFlatBufferOffset writes: one string or vector
    /// slot per PQField, in field order. The writer names it as the table's type.
    /// </summary>
    public struct PriceQuoteData_FBS
    {
    }
}
