namespace caltaVan.Core.Columns;

/// <summary>When a column header shows its format button: on hover unless set otherwise.</summary>
public enum HeaderButtonVisibility
{
    OnHover,
    Visible,
    Hidden
}
