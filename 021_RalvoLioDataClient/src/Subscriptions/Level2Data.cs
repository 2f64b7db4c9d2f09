using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using BaseUtils.Interfaces;
using BaseUtils.Markets;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.Subscriptions;

/// <summary>
/// The depth (level 2) of one symbol. Every maker quote from the feed is appended to a log that
/// readers follow by index (DepthByIndex up to LastInsertedDepth), and replaces that maker's
/// entry in the current book (QuoteData). Clear empties both and tells the readers, which then
/// start again from index 0.
/// </summary>
public class Level2Data : BaseData, ILevel2Data
{
    private readonly object _lock = new();
    private readonly List<ILevel2QuoteData> _depth = [];
    private readonly Dictionary<(string MMID, SourceFeed Feed), ILevel2QuoteData> _book = [];
    private readonly Subject<Unit> _cleared = new();
    private int _unreadCount;

    public Level2Data(string symbol, Action<BaseData, uint> registerSymbolCode, IExchangeProvider exchangeProvider, IDateTimeProvider dateTimeProvider)
        : base(symbol, registerSymbolCode, exchangeProvider, dateTimeProvider)
    {
    }

    /// <summary>How many maker quotes the log holds; the next one gets this index.</summary>
    public long LastInsertedDepth
    {
        get { lock (_lock) return _depth.Count; }
    }

    /// <summary>The maker quote at the index of the log; null outside it.</summary>
    public ILevel2QuoteData DepthByIndex(long index)
    {
        lock (_lock)
        {
            return index >= 0 && index < _depth.Count ? _depth[(int)index] : null;
        }
    }

    /// <summary>The current book: the latest quote of each maker on each feed.</summary>
    public ILevel2QuoteData[] QuoteData
    {
        get
        {
            SetAccessed();
            lock (_lock) return _book.Values.ToArray();
        }
    }

    public void ProcessDepthQuote(IMaker maker)
    {
        var quote = new Level2QuoteData(maker);
        lock (_lock)
        {
            _depth.Add(quote);
            _unreadCount++;
            _book[(quote.MMID ?? string.Empty, quote.SourceFeed)] = quote;
        }
        LastUpdated = DateTime.UtcNow;
    }

    /// <summary>Maker quotes since the last read of Count.</summary>
    public int Count
    {
        get
        {
            lock (_lock)
            {
                var count = _unreadCount;
                _unreadCount = 0;
                return count;
            }
        }
    }

    public void Clear()
    {
        lock (_lock)
        {
            _depth.Clear();
            _book.Clear();
        }
        _cleared.OnNext(Unit.Default);
    }

    /// <summary>Fires each time the depth is cleared.</summary>
    public IObservable<Unit> ClearedObservable() => _cleared.AsObservable();
}
