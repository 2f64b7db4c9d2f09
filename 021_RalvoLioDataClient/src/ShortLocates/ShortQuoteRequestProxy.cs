namespace RalvoLio.DataClient.ShortLocates;

/// <summary>
/// Temporary structure to proxy fields into the constructed request.
/// </summary>
public struct ShortQuoteRequestProxy
{
    /// <summary>
    /// Fields are public and mutable so they can be set directly before the request is built.
    /// </summary>
    public bool isBackOffice;
    public string symbol;
}
