using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace BaseUtils
{
    /// <summary>
    /// Logs the entry to a piece of work and, when the returned object is disposed, its exit with
    /// the time it took: <c>using var _ = EntryExitHelper.LogEntryExitAutoWithMessage("api/x");</c>
    /// </summary>
    public static class EntryExitHelper
    {
        /// <summary>
        /// Logs "Entry" with <paramref name="message"/> under the caller's name now, and "Exit" with
        /// <paramref name="exitMessage"/> (or the same message) and the milliseconds taken on dispose.
        /// </summary>
        public static IDisposable LogEntryExitAutoWithMessage(string message, string exitMessage = null, [CallerMemberName] string caller = null)
        {
            Logging.LogDebug("Entry", caller ?? string.Empty, message);
            return new EntryExit(message, exitMessage, caller ?? string.Empty);
        }

        private sealed class EntryExit : IDisposable
        {
            private readonly string _message;
            private readonly string _exitMessage;
            private readonly string _caller;
            private readonly Stopwatch _stopwatch = Stopwatch.StartNew();
            private bool _disposed;

            public EntryExit(string message, string exitMessage, string caller)
            {
                _message = message;
                _exitMessage = exitMessage;
                _caller = caller;
            }

            public void Dispose()
            {
                if (_disposed)
                {
                    return;
                }
                _disposed = true;
                Logging.LogDebug("Exit", _caller, $"{_exitMessage ?? _message} ({_stopwatch.ElapsedMilliseconds} ms)");
            }
        }
    }
}
