/*
 * Base view model for an order ticket. It holds bindable combo lists of the selectable routes,
 * times in force and order types, the current choice from each list, and target and stop prices.
 * The constructor subscribes to the provider's route-update stream and rebuilds the route list on
 * the given scheduler each time the stream fires. The subscription sits in a composite that
 * Dispose disposes. Each list is rebuilt the same way: clear it, filter the provider's values
 * through an abstract Is...Allowed hook that subclasses implement, then select the first value
 * left.
 */
using BaseUtils.Extensions;
using BaseUtils.Markets;
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.Binding;
using caltaVan.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;

namespace caltaVan.Ticket
{
	public abstract class AbstractTicketViewModel : ObservableObject, IDisposable
	{
		private readonly IRouteFeatureProvider _routeFeatureProvider;
		private FixOrderType _orderType;
		private readonly CompositeDisposable _disposables;
		private FixTimeInForce _tif;
		private decimal? _targetPrice;
		private decimal? _stopPrice;
		private RouteFacade _route;

		/// <summary>
		/// This is added to the composite before its inner subscription is assigned, so disposing
		/// the composite still ends the route-update subscription.
		/// </summary>
		private readonly SingleAssignmentDisposable _routeChangeSubscription = new();

		protected AbstractTicketViewModel(
			IRouteFeatureProvider routeFeatureProvider,
			IScheduler scheduler
		)
		{
			Scheduler = scheduler ?? throw new ArgumentNullException(nameof(scheduler));
			_routeFeatureProvider = routeFeatureProvider ?? throw new ArgumentNullException(nameof(routeFeatureProvider));
			_disposables = new CompositeDisposable
			{
				_routeChangeSubscription
			};

			_routeChangeSubscription.Disposable = _routeFeatureProvider
				.ToRoutesUpdatedObservable()
				.ObserveOn(Scheduler)
				.Subscribe(_ =>
				{
					OnInitializeRoutes();
				});
		}

		public FixOrderType OrderType { get => _orderType; set => SetProperty(ref _orderType, value); }
		public FixTimeInForce TIF { get => _tif; set => SetProperty(ref _tif, value); }
		public decimal? TargetPrice { get => _targetPrice; set => SetProperty(ref _targetPrice, value); }
		public decimal? StopPrice { get => _stopPrice; set => SetProperty(ref _stopPrice, value); }
		public RouteFacade Route { get => _route; set => SetProperty(ref _route, value); }

		public void Dispose()
		{
			_disposables.Dispose();
		}

		protected abstract bool IsOrderTypeAllowed(FixOrderType orderType);
		protected abstract bool IsTIFAllowed(FixTimeInForce tif);
		protected abstract bool IsRouteAllowed(RouteFacade route);

		public SimpleBindingList<ComboBoxItem<RouteFacade>> AllowedRoutes { get; } = [];
		public SimpleBindingList<ComboBoxItem<FixTimeInForce>> AllowedTIFs { get; } = [];
		public SimpleBindingList<ComboBoxItem<FixOrderType>> AllowedOrderTypes { get; } = [];
		protected IScheduler Scheduler { get; set; }
		protected abstract SecurityType SecurityType { get; }

		protected virtual void OnInitializeRoutes()
		{
			AllowedRoutes.Reset();

			AllowedRoutes.AddRange(_routeFeatureProvider
				.AllRoutes(SecurityType)
				.Select(r => new RouteFacade(r))
				.Where(IsRouteAllowed)
				.Select(r => new ComboBoxItem<RouteFacade>(r.Name, r))
			);

			// When no route passes the filter, Route becomes null rather than RouteFacade.Empty.
			Route = AllowedRoutes.FirstOrDefault()?.Value;
		}

		protected virtual void OnInitializeTIFs(RouteFacade route)
		{
			AllowedTIFs.Reset();

			// A null route gives an empty list, so TIF falls back to Day. For example, if the
			// route offers Day and IOC and Day is rejected, IOC is selected.
			var allowedTifsList = route?.Contained.TimesInForce.Where(IsTIFAllowed) ?? Array.Empty<FixTimeInForce>();
			AllowedTIFs.AddRange(allowedTifsList.Select(tif => new ComboBoxItem<FixTimeInForce>(tif.ToString(), tif)));

			TIF = AllowedTIFs.FirstOrDefault()?.Value ?? FixTimeInForce.Day;
		}

		protected virtual void OnInitializeOrderTypes()
		{
			AllowedOrderTypes.Reset();

			AllowedOrderTypes.AddRange(_routeFeatureProvider.AllowedOrderTypesDisplay(SecurityType)
				.Where(IsOrderTypeAllowed)
				.Select(type => new ComboBoxItem<FixOrderType>(type.ToString(), type))
			);

			// Market is the fallback when the filter leaves nothing.
			OrderType = AllowedOrderTypes.FirstOrDefault()?.Value ?? FixOrderType.Market;
		}
	}
}
