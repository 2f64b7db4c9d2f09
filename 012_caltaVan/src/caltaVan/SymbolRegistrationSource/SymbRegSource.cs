namespace caltaVan.SymbolRegistrationSource;

using System.Collections.Concurrent;

/// <summary>
/// Where the symbol registration came from
/// </summary>
public enum SymbRegSource
{
    /// <summary>
    /// Values are explicit and not contiguous (1 and 4 are not used), so keep each number when
    /// adding members.
    /// </summary>
    NoSymbol = 0,
    MainWindowMenu = 2, // typing into the main window
    Layout = 3,         // symbol linked with L2 layout saved settings
    GroupChange = 5,    // group symbol changed
    JustConnected = 6,  // loading the app and seeing the last symbol
    DirectTyping = 7,   // registered into L2 from L2 window
    SymbolWindow = 8,   // registered from the symbol window
    TradeScript = 9     // registered from trade script
}
