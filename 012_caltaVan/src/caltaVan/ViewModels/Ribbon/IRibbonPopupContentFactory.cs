namespace caltaVan.ViewModels.Ribbon;

/// <summary>Makes the content of the ribbon popup of one toolbar entry (its key).</summary>
public interface IRibbonPopupContentFactory
{
    string ComponentKey { get; }

    /// <summary>The popup's content; null leaves the entry without a popup.</summary>
    object? CreateContent(RibbonPopupButtonViewModel popup);
}
