namespace caltaVan.UI.HotKeysForm;

using caltaVan.UI.HotKeysForm.Entities;

internal enum DataEntryMode
{
    /// <summary>
    /// Internal copy of HotkeyDataEntryMode, kept in the same order.
    /// </summary>
    NewEdit,
    Edit,
    Browse,
    New
}

public enum Mode
{ 
    New, // Create a completely new HotKey
    Edit, // Edit existing HotKey
    Copy
}
