namespace caltaVan.UI.Connection;

/// <summary>
/// What the login tells the data server about the program. A null version lets the login take
/// the entry assembly's.
/// </summary>
public sealed class ConnectionOptions
{
    public string ApplicationName { get; set; } = "DalmeTixV3";

    public string? ApplicationVersion { get; set; }
}
