namespace RalvoLio.DataClient.Portfolio;

/// <summary>
/// One entry of the account list the selectors show.
/// </summary>
public readonly record struct AccountListEntry(string accountNumber, bool linkedAccount)
{
    public string Account => accountNumber;

    public override string ToString() => accountNumber;
}
