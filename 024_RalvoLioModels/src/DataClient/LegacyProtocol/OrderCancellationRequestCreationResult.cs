/*
 * Holds the outcome of creating an order-cancellation request as two public fields, an errors
 * value and the request. Because it is a struct, assignment copies it, so changing a field on the
 * copy leaves the original unchanged.
 */
using RalvoLio.FixAPI;
using RalvoLio.FixAPI.Enums;
using RalvoLio.FixAPI.Interfaces;
using RalvoLio.FixAPI.Messages;
using RalvoLio.FixAPI.Messages.Base;
using RalvoLio.FixAPI.Messages.Base.Fields;
using RalvoLio.FixAPI.Messages.Base.Flags;
using RalvoLio.FixAPI.Messages.Base.TradeCaptureReport;
using RalvoLio.FixAPI.Messages.Report;
using RalvoLio.FixAPI.TwoLetterEnums;
using RalvoLio.Models.DataClient.FixProtocol.Extensions;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.Models.DataClient.LegacyProtocol
{
    public struct OrderCancellationRequestCreationResult
    {
        public OrderCancellationErrors errors;
        public OrderCancellationRequest request;
    }
}
