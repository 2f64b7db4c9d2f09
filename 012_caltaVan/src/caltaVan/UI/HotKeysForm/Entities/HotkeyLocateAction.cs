namespace caltaVan.UI.HotKeysForm.Entities;

/// <summary>
/// What a Symbol Locate hotkey does, stored as its int value (0 = add the active symbol to the
/// locate list only, the setup form's checked default).
/// </summary>
public enum HotkeyLocateAction
{
    ShowList = 0
}
