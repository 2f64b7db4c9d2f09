namespace RalvoLio.DataClient.Types
{
    /// <summary>
    /// Marks whether an item is the first or the last one of a multi-part sequence, or a single
    /// new or deleted item.
    /// </summary>
    public enum ItemSequence
    {
        NoSequence = 0,
        First = 1,
        Last = 2,
        New = 3,
        Delete = 4
    }
}
