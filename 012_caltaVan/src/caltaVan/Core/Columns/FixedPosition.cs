namespace caltaVan.Core.Columns;

/// <summary>Where a column stays pinned while the grid scrolls sideways; columns scroll unless set.</summary>
public enum FixedPosition
{
    None,
    Left
}
