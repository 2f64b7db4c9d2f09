/*
 * Anything a subscription delivers carries the symbol it belongs to.
 */
namespace RalvoLio.Models.DataClient.Interfaces
{
    public interface ISubscriptionData
    {
        string Symbol { get;}
    }
}
