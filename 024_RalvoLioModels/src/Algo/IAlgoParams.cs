/*
 * Parameters for an algo order, exposing the AlgoType they belong to.
 */
namespace RalvoLio.Models.Algo
{
    public interface IAlgoParams
    {
        AlgoType AlgoType { get; }
    }
}
