namespace RalvoLio.DataClient.Locator;

public readonly record struct LocateQuantityByInstrument(
    LocateInstrument Instrument,
    LocateQuantity Available,
    LocateQuantity Total)
{
    /// <summary>
    ///     A locate instrument is considered empty if the total quantity of locates for that instrument is 0.
    /// </summary>
    /// <returns></returns>
    public bool IsEmpty()
    {
        // Uses <= so a negative total also counts as empty, not only zero.
        return Total.Quantity <= 0;
    }

    /// <summary>
    ///     Returns true if there are available locates for the instrument. This may return false even if
    /// the total is greater than 0.
    /// </summary>
    /// <returns></returns>
    public bool HasAvailable()
    {
        // A positive total with everything unavailable still returns false here.
        return this.Available.Quantity > 0;
    }
}
