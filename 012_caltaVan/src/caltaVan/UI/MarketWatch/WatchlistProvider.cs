using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace caltaVan.UI.MarketWatch;

/// <summary>
/// Value-like structure to represent a change in the <see cref="WatchlistProvider"/>
/// </summary>
/// <param name="Kind">Whether it was an add/remove/modify the change</param>
/// <param name="Instrument">The full instrument data to synchronize</param>
public readonly record struct Notification(NotificationKind Kind, MarketInstrument Instrument)
{
    public static Notification Add(MarketInstrument instrument)
        => new(NotificationKind.Add, instrument);

    public static Notification Remove(MarketInstrument instrument)
        => new(NotificationKind.Remove, instrument);

    public static Notification Modify(MarketInstrument instrument)
        => new(NotificationKind.Modify, instrument);
}


/// <summary>
/// Collection of instruments that publishes Add, Remove and Modify notifications for public
/// changes; the *Silently methods publish nothing.
/// </summary>
public class WatchlistProvider : Collection<MarketInstrument>
{
    public IObservable<Notification> Notifications => notifications.AsObservable();
    private readonly Subject<Notification> notifications = new();

    /// <summary>
    /// Set only for the duration of a silent operation and reset in finally, so an exception cannot
    /// leave notifications muted.
    /// </summary>
    private bool _suppressNotifications;

    /// <summary>
    /// Removes all instruments without pushing notifications to subscribers.
    /// </summary>
    public void ClearSilently()
    {
        _suppressNotifications = true;

        try
        {
            // Removes one item at a time through RemoveItem, always from the end.
            while (Count > 0)
                RemoveAt(Count - 1);
        }
        finally
        {
            _suppressNotifications = false;
        }
    }

    /// <summary>
    /// Adds an instrument without pushing a notification to subscribers.
    /// </summary>
    public void AddSilently(MarketInstrument item)
    {
        _suppressNotifications = true;

        try
        {
            Add(item);
        }
        finally
        {
            _suppressNotifications = false;
        }
    }

    /// <summary>
    /// Replaces a matching instrument without pushing notifications to subscribers.
    /// </summary>
    public void ReplaceSilently(MarketInstrument previous, MarketInstrument updated)
    {
        _suppressNotifications = true;

        try
        {
            // When previous is not present, the updated instrument is appended instead.
            var index = IndexOf(previous);

            if (index >= 0)
                this[index] = updated;
            else
                Add(updated);
        }
        finally
        {
            _suppressNotifications = false;
        }
    }

    protected override void InsertItem(int index, MarketInstrument item)
    {
        // The notification is sent after the base call, so subscribers see the collection already
        // changed.
        base.InsertItem(index, item);

        if (!_suppressNotifications)
            Notify(Notification.Add(item));
    }

    protected override void RemoveItem(int index)
    {
        // The item is read before removal so the Remove notification can carry it.
        var item = this[index];

        base.RemoveItem(index);

        if (!_suppressNotifications)
            Notify(Notification.Remove(item));
    }

    protected override void SetItem(int index, MarketInstrument item)
    {
        base.SetItem(index, item);

        if (!_suppressNotifications)
            Notify(Notification.Modify(item));
    }

    private void Notify(Notification modify)
        => notifications.OnNext(modify);
}
