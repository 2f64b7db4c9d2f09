using System.Collections.Generic;
using RalvoLio.Models.Accounts;

namespace RalvoLio.Models.DataClient.Interfaces
{
    /// <summary>
    /// An order as the account service streams it. FromInitialDump marks the orders of the first
    /// load, whose quantities are totals, while a live message carries only the newest fill
    /// (LastQty). A multi-leg order lists its legs; a single order has none (null).
    /// </summary>
    public interface IOrder : IBaseOrder, IClientEntity
    {
        bool FromInitialDump { get; }
        List<LegDetails> Legs { get; }
    }
}
