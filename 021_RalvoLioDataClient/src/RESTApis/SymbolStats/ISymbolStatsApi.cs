/*
 * Fetches a SymbolStats array asynchronously; both the symbols and the interval in seconds are
 * passed as strings.
 */
using System.Threading.Tasks;
using BaseUtils.RestHelpers;
using RalvoLio.Models.SymbolStats;

namespace RalvoLio.DataClient.RESTApis.SymbolStats;

public interface ISymbolStatsApi
{
    Task<IResponse<Models.SymbolStats.SymbolStats[]>> GetSymbolStats(string symbols, string intervalSeconds);
}
