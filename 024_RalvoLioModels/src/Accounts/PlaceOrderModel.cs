/*
 * Holds an order-placement request and helps build it. A request is either filled field by field
 * or copied from an existing Order. Copying stamps the current UTC time and takes algo settings
 * only from orders that implement IAlgoOrder. Execution instructions are kept as strings on the
 * model. The extension methods append enum names to that list and read them back as enum values.
 */
namespace RalvoLio.Models.Accounts
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using BaseUtils;
    using RalvoLio.FixAPI.Enums;
    using RalvoLio.Models.Algo;

    /// <summary>
    /// Place order model.
    /// </summary>
    public class PlaceOrderModel
    {
        /// <summary>
        /// Account and the obsolete AccountId share one backing value, so setting either one
        /// changes what both return.
        /// </summary>
        public string Account { get => AccountId; set => AccountId = value; }

        [Obsolete]
        public string AccountId { get; set; }

        public string UserOrderId { get; set; }
        public string Symbol { get; set; }
        public decimal OrderQuantity { get; set; }
        public decimal LimitPrice { get; set; }
        public decimal StopPrice { get; set; }
        public BaseUtils.Markets.SecurityType SecurityType { get; set; }

        public long MlegID { get; set; }
        public List<LegPlaceOrderModel> Legs { get; set; }

        public FixOrderType OrderType { get; set; }
        public FixOpenClose OpenClose { get; set; }
        public string Route { get; set; }
        public FixSide Side { get; set; }
        public FixTimeInForce TimeInForce { get; set; }
        public int MaxDisplayQty { get; set; }
        public string SourceSystem { get; set; }
        public string ReferenceUserOrderId { get; set; }
        public string Condition { get; set; }
        public decimal PegDifference { get; set; }
        public FixPegOffsetType PegOffsetType { get; set; }

        public AlgoType AlgoType { get; set; }
        public object AlgoParams { get; set; }

        public List<string> InternalExecutionInstructions { get; set; }

        /// <summary>
        /// Time of user request
        /// </summary>
        public DateTime ClientCreatedUtc { get; set; }

        public PlaceOrderModel()
        {
        }

        /// <summary>
        /// Copies the order's scalar fields, with StopPrice taken from the order's PriceStop; Legs
        /// and InternalExecutionInstructions are not copied and stay null.
        /// </summary>
        public PlaceOrderModel(Order order)
        {
            Account = order.Account;
            Condition = order.Condition;
            LimitPrice = order.LimitPrice;
            MaxDisplayQty = (int)order.MaxDisplayQty;
            MlegID = order.MlegID;
            OpenClose = order.OpenClose;
            OrderQuantity = order.OrderQuantity;
            OrderType = order.OrderType;
            PegDifference = order.PegDifference;
            PegOffsetType = order.PegOffsetType;
            ReferenceUserOrderId = order.ReferenceUserOrderId;
            Route = order.Route;
            SecurityType = order.SecurityType;
            Side = order.Side;
            StopPrice = order.PriceStop;
            Symbol = order.Symbol;
            TimeInForce = order.TimeInForce;
            UserOrderId = order.UserOrderId;
            // ClientCreatedUtc is stamped with the time of this copy rather than taken from the
            // order, so two copies of the same order differ here.
            ClientCreatedUtc = DateTime.UtcNow;
            SourceSystem = order.SourceSystem;

            // Only orders that also implement IAlgoOrder supply AlgoType and AlgoParams; for any
            // other order both stay at their defaults, the enum's zero value and null.
            if (order is IAlgoOrder algoOrder)
            {
                AlgoType = algoOrder.AlgoType;
                AlgoParams = algoOrder.AlgoParamsObj;
            }
        }
        
       public override string ToString()
        {
        	var sbLegs = new StringBuilder();
        	// Legs are appended back to back with no separator; a null Legs list gives an empty
        	// Legs value in the output.
        	if (Legs != null)
        	{
        	    foreach (var leg in Legs)
        	    {
        	        sbLegs.Append(leg.ToString());
        	    }
        	}

            // The O specifier writes ClientCreatedUtc in round-trip ISO 8601 form and keeps its
            // Kind, so a value taken from DateTime.UtcNow ends with Z.
            return $"{nameof(Account)}:{Account}, {nameof(UserOrderId)}:{UserOrderId}, {nameof(Symbol)}:{Symbol}, {nameof(OrderQuantity)}:{OrderQuantity}, {nameof(LimitPrice)}:{LimitPrice}, {nameof(StopPrice)}:{StopPrice}, {nameof(SecurityType)}:{SecurityType}, {nameof(OrderType)}:{OrderType}, {nameof(OpenClose)}:{OpenClose}, {nameof(Route)}:{Route}, {nameof(Side)}:{Side}, {nameof(TimeInForce)}:{TimeInForce}, {nameof(InternalExecutionInstructions)}:{this.InternalExecutionInstructions}, {nameof(MlegID)}:{MlegID}, {nameof(Legs)}:{sbLegs.ToString()}, {nameof(MaxDisplayQty)}:{MaxDisplayQty}, {nameof(SourceSystem)}:{SourceSystem}, {nameof(ReferenceUserOrderId)}:{ReferenceUserOrderId}, {nameof(Condition)}:{Condition}, {nameof(PegDifference)}:{PegDifference}, {nameof(PegOffsetType)}:{PegOffsetType}, {nameof(ClientCreatedUtc)}:{ClientCreatedUtc:O}";
        }
    }

    public static class PlaceOrderModelExtensions
    {
        /// <summary>
        /// A null request yields an empty collection instead of throwing, which lets
        /// DoesPerformManualRiskChecks be called on a null request.
        /// </summary>
        public static IReadOnlyCollection<InternalExecutionInstructions> ToInternalExecutionInstructions(this PlaceOrderModel request)
        {
            if (request == null)
            {
                return Array.Empty<InternalExecutionInstructions>();
            }
            return request.InternalExecutionInstructions.AsEnumValues<InternalExecutionInstructions>();
        }

        /// <summary>
        /// Appends the instruction's enum name, creating the list on first use, and returns the
        /// same request so calls can be chained; adding an instruction twice stores it twice.
        /// </summary>
        public static PlaceOrderModel ApplyInstruction(this PlaceOrderModel request, InternalExecutionInstructions instruction)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            request.InternalExecutionInstructions ??= new List<string>();
            request.InternalExecutionInstructions.Add(instruction.ToString());

            return request;
        }

        /// <summary>
        /// True when the request's instructions include PerformManualRiskChecks; a null request
        /// reads as an empty collection and returns false.
        /// </summary>
        public static bool DoesPerformManualRiskChecks(this PlaceOrderModel request)
        {
            return request.ToInternalExecutionInstructions().Contains(InternalExecutionInstructions.PerformManualRiskChecks);
        }
    }
}
