/*
 * Holds logo image bytes per symbol in a dictionary guarded by one lock, so background fetch tasks
 * and drawing code can read and write it at the same time.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace CybeVio.Services
{
    public class LogoCacheService
    {
        private readonly object _lock = new object();
        private readonly Dictionary<string, byte[]> _cache = new Dictionary<string, byte[]>();

        public void Set(string symbol, byte[] data)
        {
            // Null or empty data removes the entry instead of storing it, so TryGet never hands
            // out an empty array.
            if (data == null || data.Length == 0)
            {
                Remove(symbol);
                return;
            }

            lock (_lock)
            {
                // Indexer assignment replaces any existing entry for the same symbol.
                _cache[symbol] = data;
            }
        }

        public bool Remove(string symbol)
        {
            lock (_lock)
                return _cache.Remove(symbol);
        }

        public bool TryGet(string symbol, [NotNullWhen(true)] out byte[]? data)
        {
            lock (_lock)
            {
                // The stored array itself is returned, not a copy, so callers share it with the
                // cache.
                if (_cache.TryGetValue(symbol, out byte[]? cached))
                {
                    data = cached;
                    return true;
                }

                data = null;
                return false;
            }
        }

        public void Clear()
        {
            lock (_lock)
                _cache.Clear();
        }
    }
}
