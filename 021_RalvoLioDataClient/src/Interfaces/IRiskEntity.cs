/*
 * Names a risk entity by its server, firm, branch, symbol and account, all as strings.
 */
using RalvoLio.DataClient.Types;

namespace RalvoLio.DataClient.Interfaces
{
    public interface IRiskEntity
    {
        string Server { get; }
        string Firm { get; }
        string Branch { get; }
        string Symbol { get; }
        string Account { get; }
    }
}
