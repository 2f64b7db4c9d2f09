/*
 * Maps exchange ids to exchange names under a lock. Update inserts or overwrites an entry, Find
 * returns an empty string for an unknown id, and Clear empties the map.
 */
using System.Collections.Generic;

namespace RalvoLio.DataClient.Subscriptions;

public class ExchangeProvider : IExchangeProvider
{
    private readonly object _lock = new();
    private readonly Dictionary<uint, string> _marketInfo = [];

    public void Clear()
    {
        lock (_lock)
        {
            _marketInfo.Clear();
        }
    }

    public void Update(uint exchId, string name)
    {
        lock (_lock)
        {
            _marketInfo[exchId] = name;
        }
    }

    public string Find(uint exchId)
    {
        lock (_lock)
        {
            return _marketInfo.GetValueOrDefault(exchId, string.Empty);
        }
    }
}
