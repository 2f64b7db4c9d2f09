/*
 * Extends the simple equity ticket with bindable fields for a price range, a maximum display
 * quantity, a peg instruction, and a trailing offset type and amount. The peg and trail choices
 * come from fixed lists built with the object rather than from the route provider, so route
 * updates leave them unchanged. The base classes still supply the routes, times in force, order
 * types and quantity.
 */
using System.Collections.Generic;
using System.Reactive.Concurrency;
using caltaVan.Binding;
using caltaVan.Entities;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;

namespace caltaVan.Ticket
{
	public class AdvancedEquityTicketViewModel : SimpleEquityTicketViewModel
	{
		private decimal? _highRangePrice;
		private decimal? _lowRangePrice;
		private int? _maxDisplayQuantity;

		private FixExecInst _pegType;
		private FixPegOffsetType _trailType;
		private decimal? _trailAmount;

		public AdvancedEquityTicketViewModel(
			IRouteFeatureProvider routeFeatureProvider,
			IScheduler scheduler,
			IOrderPlacementService orderPlacementService
		) : base(routeFeatureProvider, scheduler, orderPlacementService)
		{
		}

		public decimal? HighRangePrice { get => _highRangePrice; set => SetProperty(ref _highRangePrice, value); }
		public decimal? LowRangePrice { get => _lowRangePrice; set => SetProperty(ref _lowRangePrice, value); }
		public int? MaxDisplayQuantity { get => _maxDisplayQuantity; set => SetProperty(ref _maxDisplayQuantity, value); }


		/// <summary>
		/// These are the fixed peg choices, with Unknown listed first ahead of the posting and
		/// pegging instructions.
		/// </summary>
		public IReadOnlyList<FixExecInst> AllowedPegTypes { get; } = [
			FixExecInst.Unknown,
			FixExecInst.AlwaysPost,
			FixExecInst.PreferPost,
			FixExecInst.PeggedToNearBBO,
			FixExecInst.PeggedToOppositeBBO,
			FixExecInst.PeggedToMidPoint,
		];

		public FixExecInst PegType { get => _pegType; set => SetProperty(ref _pegType, value); }

		/// <summary>
		/// Each entry is labelled with its enum name, for example MarketOffset.
		/// </summary>
		public SimpleBindingList<ComboBoxItem<FixPegOffsetType>> AllowedTrailTypes { get; } = [
			new ComboBoxItem<FixPegOffsetType>(FixPegOffsetType.MarketOffset.ToString(), FixPegOffsetType.MarketOffset),
			new ComboBoxItem<FixPegOffsetType>(FixPegOffsetType.PrimaryOffset.ToString(), FixPegOffsetType.PrimaryOffset),
			new ComboBoxItem<FixPegOffsetType>(FixPegOffsetType.LastOffset.ToString(), FixPegOffsetType.LastOffset),
		];

		public FixPegOffsetType TrailType { get => _trailType; set => SetProperty(ref _trailType, value); }
		public decimal? TrailAmount { get => _trailAmount; set => SetProperty(ref _trailAmount, value); }
	}
}
