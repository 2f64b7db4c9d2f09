/*
 * Label and text pair shown as one row in the flow tooltip.
 */
namespace caltaVan.UI.MicrostructureFeed.Flow;

public readonly record struct FlowContributor(string Label, string Text);
