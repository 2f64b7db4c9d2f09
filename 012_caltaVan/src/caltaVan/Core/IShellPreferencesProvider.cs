using System;

namespace caltaVan.Core;

/// <summary>Preferences of the WPF shell: layout saving, and the delays and zoom behaviour of its panels.</summary>
public interface IShellPreferencesProvider
{
    /// <summary>Whether the WPF shell is shown when the program starts.</summary>
    bool ShowOnStartup { get; }

    /// <summary>Whether the workspace layout is saved each time it changes.</summary>
    bool PersistLayoutOnChange { get; }

    /// <summary>How long a press on a caption is held before it opens the name editor.</summary>
    TimeSpan CaptionLongPress { get; }

    /// <summary>How long the zoom overlay of a floating panel stays before it hides.</summary>
    TimeSpan ZoomOverlayHide { get; }

    /// <summary>How long the pointer rests on an auto-hidden panel's tab before the panel expands.</summary>
    TimeSpan AutoHideExpandDelay { get; }

    /// <summary>Whether zooming a floating panel resizes its float window.</summary>
    bool ZoomResizeFloat { get; }
}
