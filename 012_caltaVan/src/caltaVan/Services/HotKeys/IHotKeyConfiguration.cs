namespace caltaVan.Services.HotKeys;

/// <summary>The switches hot key handling reads.</summary>
public interface IHotKeyConfiguration
{
    /// <summary>Hot keys act when the key is released rather than pressed.</summary>
    bool HotKeyOnKeyUp { get; }

    /// <summary>Windows float free; the active window is then a top-level form, not an MDI child.</summary>
    bool IsFloatingWindows { get; }
}
