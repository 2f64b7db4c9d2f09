using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.ShortLocates;

/// <summary>
/// The data client's copy of a short-quote response: the locate price for a symbol and when it was
/// quoted (seconds since the epoch, as the server sends it).
/// </summary>
public record ClientShortQuoteResponse(string Symbol, double LocatePrice, double UpdatedDate) : IShortQuoteResponse
{
    public ClientShortQuoteResponse(IShortQuoteResponse response)
        : this(response.Symbol, response.LocatePrice, response.UpdatedDate)
    {
    }
}
