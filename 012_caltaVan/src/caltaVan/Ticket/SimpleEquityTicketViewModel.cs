/*
 * Concrete equity ticket for security type CS. It allows every route, time in force and order type
 * the provider offers, adds a quantity, and exposes the order placement service to subclasses such
 * as the advanced ticket.
 */
using System.Reactive.Concurrency;
using BaseUtils.Markets;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;

namespace caltaVan.Ticket
{
	public class SimpleEquityTicketViewModel : AbstractTicketViewModel
	{
		private readonly IOrderPlacementService _orderPlacementService;
		private int _quantity;

		public SimpleEquityTicketViewModel(
			IRouteFeatureProvider routeFeatureProvider,
			IScheduler scheduler,
			IOrderPlacementService orderPlacementService
		) : base(routeFeatureProvider, scheduler)
		{
			_orderPlacementService = orderPlacementService;
		}

		public int Quantity { get => _quantity; set => SetProperty(ref _quantity, value); }

		protected IOrderPlacementService OrderPlacementService => _orderPlacementService;
		/// <summary>
		/// Because this returns true, each list rebuild keeps the provider's full set, so the first
		/// offered value is the one selected.
		/// </summary>
		protected override bool IsOrderTypeAllowed(FixOrderType orderType)
		{
			return true;
		}

		protected override bool IsTIFAllowed(FixTimeInForce tif)
		{
			return true;
		}

		protected override bool IsRouteAllowed(RouteFacade route)
		{
			return true;
		}

		protected override SecurityType SecurityType => SecurityType.CS;
	}
}
