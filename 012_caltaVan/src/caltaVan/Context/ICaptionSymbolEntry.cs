namespace caltaVan.Context;

/// <summary>
/// Implemented by windows that accept a symbol entered through the caption.
/// OnCaptionSymbolEntered is called with the committed symbol.
/// </summary>
public interface ICaptionSymbolEntry
{
    /// <summary>
    /// Receives the committed symbol text as entered.
    /// </summary>
    void OnCaptionSymbolEntered(string symbol);
}
