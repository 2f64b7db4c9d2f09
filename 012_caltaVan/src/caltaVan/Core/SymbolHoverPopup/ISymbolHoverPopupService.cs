namespace caltaVan.Core.SymbolHoverPopup;

/// <summary>The window a hovered symbol sits in; the hover settings switch the popup on or off per window.</summary>
public enum SymbolHoverSourceWindow
{
    Unknown,
    Watchlist,
    News,
    MarketWatch,
    Portfolio,
    ProScanner,
    SymbolSearch,
    TopList,
    AlarmManager,
}

/// <summary>Shows a small quote popup for the symbol under the mouse.</summary>
public interface ISymbolHoverPopupService
{
    void ShowForSymbol(string symbol, double screenX, double screenY);

    void Hide();

    void OnHoverSymbol(string symbol, double screenX, double screenY, SymbolHoverSourceWindow sourceWindow = SymbolHoverSourceWindow.Unknown);

    void OnLeaveSymbol();
}
