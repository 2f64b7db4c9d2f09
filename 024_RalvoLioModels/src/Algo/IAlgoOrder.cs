/*
 * An order that also carries its user order id, algorithm kind and algorithm parameters.
 */
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.Models.Algo
{
    public interface IAlgoOrder : IOrder
    {      
        string UserOrderId { get; }
        AlgoType AlgoType { get; }
        IAlgoParams AlgoParamsObj { get; }
    }
}
