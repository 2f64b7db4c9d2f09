namespace RalvoLio.DataClient.Subscriptions;

/// <summary>
/// Registered with the data client's services (ConfigureDataClientServices); no code asks it for
/// anything yet, so it holds nothing.
/// </summary>
public class RequestIdManager
{
}
