using System.Threading.Tasks;

namespace RalvoLio.DataClient.Options;

/// <summary>
/// Loads the option chain of a root for the option chain window.
/// </summary>
public interface IOptionMetaDataProvider
{
    /// <summary>
    /// Null when no chain could be retrieved for the symbol.
    /// </summary>
    Task<IOptionsMetaData?> LoadForSymbol(string symbol);
}
