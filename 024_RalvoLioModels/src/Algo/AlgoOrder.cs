/*
 * Pairs an Order with typed algo parameters and exposes them untyped through IAlgoOrder.
 */
using RalvoLio.Models.Accounts;
using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.Models.Algo
{
    public class AlgoOrder<T> : Order, IAlgoOrder where T : IAlgoParams
    {
        public T AlgoParams { get; set; }

        /// <summary>
        /// Read from AlgoParams each time, so AlgoParams must be set before this is read.
        /// </summary>
        public AlgoType AlgoType => AlgoParams.AlgoType;

        public IAlgoParams AlgoParamsObj => AlgoParams;
    }
}
