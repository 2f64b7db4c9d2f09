using System.Collections.Concurrent;
using System.Threading;

namespace BaseUtils.Algorithms
{
    /// <summary>
    /// A named queue that many threads may fill while one drains it. It holds at most its capacity:
    /// past that the oldest item is dropped, and the first drop of each overflow is logged with
    /// the queue's name.
    /// </summary>
    public class EssorConcurrentQueue<T>
    {
        private readonly ConcurrentQueue<T> _queue = new ConcurrentQueue<T>();
        private int _overflowing;

        public EssorConcurrentQueue(string name, int capacity)
        {
            Name = name;
            Capacity = capacity;
        }

        public string Name { get; }
        public int Capacity { get; }
        public int Count => _queue.Count;

        public void Enqueue(T item)
        {
            _queue.Enqueue(item);
            bool dropped = false;
            while (_queue.Count > Capacity && _queue.TryDequeue(out _))
            {
                dropped = true;
            }
            if (dropped)
            {
                if (Interlocked.Exchange(ref _overflowing, 1) == 0)
                {
                    Logging.Log("Warning", Name, $"queue full ({Capacity}), oldest items dropped");
                }
            }
            else
            {
                Interlocked.Exchange(ref _overflowing, 0);
            }
        }

        public bool TryDequeue(ref T item)
        {
            if (_queue.TryDequeue(out var next))
            {
                item = next;
                return true;
            }
            return false;
        }
    }
}
