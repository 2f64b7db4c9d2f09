namespace RalvoLio.DataClient.Types
{
    /// <summary>
    /// Marks whether an item is the first or the last one of a multi-part sequence.
    /// </summary>
    public enum ItemSequence
    {
        None = 0,
        Start = 1,
        Last = 2
    }
}
