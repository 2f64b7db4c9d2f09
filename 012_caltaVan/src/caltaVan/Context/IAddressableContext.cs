namespace caltaVan.Context
{
    /// <summary>
    /// Defines the interface for addressable context elements, providing grouping capabilities
    /// for organized context element collections.
    /// </summary>
    public interface IAddressableContext : IContext
    {
        /// <summary>
        /// Gets the group identifier for organizing context elements.
        /// This can be used to group related context elements together for easier management.
        /// 
        /// For example: "Screen:monitor{0-2} symbol-sync{0-2} modifier:{ctrl|alt|shift}"
        /// </summary>
        public string Group { get; }
    }
}
