using System;
using BaseUtils;

namespace caltaVan.Core;

/// <summary>
/// Reads WPF shell preferences from <c>app.config</c> (<c>appSettings</c>).
/// Keys (optional):
/// <list type="bullet">
/// <item><description><c>WpfShell.ShowOnStartup</c> (default <c>false</c>).</description></item>
/// <item><description><c>WpfShell.PersistLayoutOnChange</c> (default <c>false</c>).</description></item>
/// <item><description><c>WpfShell.CaptionLongPressMs</c> — delay in ms (default <c>2000</c>).</description></item>
/// <item><description><c>WpfShell.ZoomOverlayHideMs</c> — delay in ms (default <c>2000</c>).</description></item>
/// <item><description><c>WpfShell.AutoHideExpandDelayMs</c> — delay in ms (default <c>400</c>).</description></item>
/// <item><description><c>WpfShell.ZoomResizeFloat</c> (default <c>true</c>).</description></item>
/// </list>
/// Non-positive millisecond values fall back to the default.
/// </summary>
public sealed class ShellPreferencesProvider : IShellPreferencesProvider
{
    /// <summary>
    /// Shared default for the caption long-press and zoom overlay delays.
    /// </summary>
    private const int DefaultMs = 2000;

    /// <summary>
    /// Every value is read once, when the provider is constructed.
    /// </summary>
    public bool ShowOnStartup { get; } = ConfigUtils.GetConfigBoolean("WpfShell.ShowOnStartup", false);

    public bool PersistLayoutOnChange { get; } = ConfigUtils.GetConfigBoolean("WpfShell.PersistLayoutOnChange", false);

    public TimeSpan CaptionLongPress { get; } = ReadPositiveMs("WpfShell.CaptionLongPressMs", DefaultMs);

    public TimeSpan ZoomOverlayHide { get; } = ReadPositiveMs("WpfShell.ZoomOverlayHideMs", DefaultMs);

    public TimeSpan AutoHideExpandDelay { get; } = ReadPositiveMs("WpfShell.AutoHideExpandDelayMs", 400);

    public bool ZoomResizeFloat { get; } = ConfigUtils.GetConfigBoolean("WpfShell.ZoomResizeFloat", true);

    private static TimeSpan ReadPositiveMs(string key, int defaultMs)
    {
        var ms = ConfigUtils.GetConfigInteger(key, defaultMs);
        // Zero or negative values fall back to the default: a configured 0 or -5 gives 2000 ms for
        // CaptionLongPressMs and 400 ms for AutoHideExpandDelayMs.
        return ms > 0 ? TimeSpan.FromMilliseconds(ms) : TimeSpan.FromMilliseconds(defaultMs);
    }
}
