using System;

namespace CybeVio.ChartControl
{
    /// <summary>
    /// A scope for a using block: disposing it runs the given action once, e.g. to restore a
    /// saved canvas state or to clear a temporary draw range.
    /// </summary>
    public sealed class UsingScope : IDisposable
    {
        private Action _onDispose;

        public UsingScope(Action onDispose)
        {
            _onDispose = onDispose;
        }

        public void Dispose()
        {
            Action action = _onDispose;
            _onDispose = null;
            action?.Invoke();
        }
    }
}
