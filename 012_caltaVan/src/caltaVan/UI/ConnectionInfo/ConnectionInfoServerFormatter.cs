namespace caltaVan.UI.ConnectionInfo;

/// <summary>
/// Turns the host name of the data server into the text the popup shows for it.
/// </summary>
public static class ConnectionInfoServerFormatter
{
    /// <summary>
    /// The host name without surrounding blanks; no host gives an empty text, which the popup
    /// shows as a dash.
    /// </summary>
    public static string FormatDisplayName(string serverHostName)
        => serverHostName?.Trim() ?? string.Empty;
}
