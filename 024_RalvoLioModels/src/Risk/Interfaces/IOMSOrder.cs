/*
 * Defines the risk layer's order contracts. IOMSOrder extends IBaseOrder with account, routing,
 * deficit, time-in-force and commission data, and IRiskOrder adds branch and firm identity. Each
 * interface declares a CopyTo for moving state onto another order.
 */
using System;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.DataClient.Types;


namespace RalvoLio.Models.Risk.Interfaces
{
    public interface IOMSOrder : IBaseOrder
    {
        /// <summary>
        /// IgnoreDataMember keeps this object out of data-contract serialization, so it does not
        /// survive a serialize and deserialize round trip.
        /// </summary>
        [System.Runtime.Serialization.IgnoreDataMember]
        object RiskServerAccountInterfaceObj { get; set; }

        /// <summary>
        /// The message type the order came as (new or update); a copy takes it over.
        /// </summary>
        MessageType MsgType { get; }

        long OrderId { get; set; }
        string UserName { get; set; }
        string Branch { get; set; }
        string OriginatingTrader { get; set; }
        string OrderNumber { get; set; }
        DateTime LastCancelSent { get; set; }

        bool IsOrderLive { get; }
        string OriginalRoute { get; set; }
        string CsMasterAccount { get; set; }
        string OptMasterAccount { get; set; }
        decimal MarginDeficit { get; set; }
        decimal MaintenanceDeficit { get; set; }
        FixTimeInForce OriginalTif { get; set; }
        BaseUtils.FixAPI.Enums.FixTradingSession TradingSessionId { get; set; }
        decimal CommissionFee { get; set; }

        void ResetSymbolCodeToDbOrderID();

        void CopyTo(IOMSOrder order);
    }

    public interface IRiskOrder : IOMSOrder
    {
        long BranchId { get; set; }
        long FirmId { get; set; }
        string Firm { get; set; }

        /// <summary>
        /// On an IRiskOrder, a call whose argument is typed IRiskOrder binds to this overload,
        /// while one typed only IOMSOrder binds to the base overload.
        /// </summary>
        void CopyTo(IRiskOrder order);
    }
}
