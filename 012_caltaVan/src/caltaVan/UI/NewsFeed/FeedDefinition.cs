/*
 * Describes a news feed. Callers must set all four properties in the object initializer, and the
 * properties cannot be reassigned afterward.
 */
using System.Collections.Generic;

namespace caltaVan.UI.NewsFeed
{
    public sealed class FeedDefinition
    {
        public required string Id { get; init; }
        public required string Name { get; init; }
        public required string Description { get; init; }
        public required IEnumerable<string> Channels { get; init; }
    }
}
