/*
 * Sends SignalR client log output into BaseUtils.Logging. The provider gives every logger the same
 * source value, whatever the category. Each logger maps the log level to the matching Logging
 * call.
 */
using System.Reactive.Disposables;

using BaseUtils;

using Microsoft.Extensions.Logging;

namespace RalvoLio.DataClient.SignalR
{
    using Logging = BaseUtils.Logging;

    public class SignalRLogger(string valueForLogging) : ILogger
    {
        public string ValueForLogging { get; } = valueForLogging;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
        {
            // The message is the event id and the state. When an exception is present, a colon and
            // the exception text follow.
            string? message = $"{eventId}:{state}{(exception != null ? ":" : "")}{exception}";
            switch (logLevel)
            {
                case LogLevel.Information:
                    Logging.LogInfo("Info", ValueForLogging, message, true);
                    break;
                case LogLevel.Warning:
                    Logging.LogWarn("Warning", ValueForLogging, message);
                    break;
                case LogLevel.Error:
                    Logging.LogError("Error", ValueForLogging, message);
                    break;
                case LogLevel.Critical:
                    // Critical entries are logged without the source value.
                    Logging.LogCritical("Critical", message);
                    break;
                // Trace, Debug and None all fall through to debug logging.
                default:
                    Logging.LogDebug("Debug", ValueForLogging, message, true);
                    break;
            }
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            // Every level reports enabled, so SignalR passes all entries to Log.
            return true;
        }

        public IDisposable BeginScope<TState>(TState state)
        {
            // Scopes are not tracked; the returned disposable does nothing when disposed.
            return Disposable.Create(() => { });
        }
    }

    public class SignalRLoggerProvider(string valueForLogging) : ILoggerProvider
    {
        public string ValueForLogging { get; } = valueForLogging;

        public void Dispose() { }
        public ILogger CreateLogger(string categoryName)
        {
            // The category name is not used, so every logger writes under the provider's
            // ValueForLogging.
            return new SignalRLogger(ValueForLogging);
        }
    }
}
