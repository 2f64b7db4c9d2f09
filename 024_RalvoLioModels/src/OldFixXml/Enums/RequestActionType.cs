namespace RalvoLio.Models.OldFixXml.Enums
{
    /// <summary>
    /// What a manager request asks of the back end for an order or position record. Select is 0,
    /// so a record that never sets it (and the XML that omits it) reads as Select.
    /// </summary>
    public enum RequestActionType
    {
        Select = 0,
    }
}
