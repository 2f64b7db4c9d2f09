/*
 * Pairs a short-locate watchlist entry with per-symbol state that holds a last-price hot-tracking
 * object, and disposes that state along with the entry.
 */
using caltaVan.UI.Util;
using System;
using RalvoLio.DataClient.ShortLocates;

namespace caltaVan.UI.ShortLocate;

public class SymbolState : IDisposable
{
	public HotTracking LastPriceHotTracking { get; } = new();

	private bool _disposed;

	/// <summary>
	/// Moves HotUntil to the earliest possible DateTime while keeping the same tracker instance.
	/// </summary>
	public void Reset() => LastPriceHotTracking.HotUntil = DateTime.MinValue;

	public void Dispose()
	{
		Dispose(true);
	}

	protected void Dispose(bool disposing)
	{
		// Later calls return here, so the tracker is disposed at most once.
		if (_disposed)
			return;

		if (disposing)
		{
			LastPriceHotTracking.Dispose();
		}

		_disposed = true;
	}
}


/// <summary>
/// A LocateWatchlist that also carries a SymbolState.
/// </summary>
public class LocateWatchlistEx : LocateWatchlist, IDisposable
{
	/// <summary>
	/// Settable, so it may be null; disposal below tolerates that.
	/// </summary>
	public SymbolState SymbolState { get; set; } = new();

	public LocateWatchlistEx(string symbol, double lastPrice, double nightlyRate, DateTime lastTime, double open, double prevClose, double change, double changeFromClose) : base(symbol, lastPrice, nightlyRate, lastTime, open, prevClose, change, changeFromClose)
	{
	}

	/// <summary>
	/// Base disposal runs before this class's own state is released.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);

		if (_disposed)
			return;

		if (disposing)
		{
			SymbolState?.Dispose();
		}

		_disposed = true;
	}
}
