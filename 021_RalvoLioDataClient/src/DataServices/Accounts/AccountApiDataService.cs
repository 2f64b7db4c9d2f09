namespace RalvoLio.DataClient.DataServices.Accounts;

/// <summary>
/// Carries what the accounts API and its live feed send (orders, executions, positions, account
/// updates) to the services that keep them.
/// </summary>
public interface IAccountApiDataService : IDataService
{
}

public class AccountApiDataService : AbstractDataService, IAccountApiDataService
{
}
