namespace caltaVan.Core.Component;

/// <summary>What opening one more window does once a component has its maximum number open.</summary>
public enum ComponentOverflowBehavior
{
    /// <summary>Opens nothing and tells the user the limit is reached.</summary>
    Block = 0,

    /// <summary>Reuses (re-activates) the window opened last.</summary>
    ReuseLast,
}
