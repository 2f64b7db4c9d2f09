using System;

namespace caltaVan.Forms;

/// <summary>Buttons a window shows in its title bar.</summary>
[Flags]
public enum ToolbarButtons
{
    None = 0,
    Minimize = 1,
    Maximize = 2,
    MinimizeMaximize = Minimize | Maximize,
    LinkToGroup = 4,
    Settings = 8,
    Watchlist = 16,
}
