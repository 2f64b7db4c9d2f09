/*
 * Builds a one-line workspace caption. The optional prefix is the trimmed symbol plus the
 * normalized link group, which is added only when ContextGroups.IsLinked accepts it. The trimmed,
 * non-blank titles follow, joined with commas.
 */
using System.Collections.Generic;
using caltaVan.Context;

namespace caltaVan.UI.MainWindow
{
    /// <summary>Taskbar-style caption for a workspace: <c>SYMBOL [G]</c> prefix plus distinct open visual titles.</summary>
    public static class OpenWorkspaceCaption
    {
        public static string Format(string symbol, string linkGroup, IEnumerable<string> titles)
        {
            var prefixParts = new List<string>();
            if (!string.IsNullOrWhiteSpace(symbol))
            {
                prefixParts.Add(symbol.Trim());
            }

            if (ContextGroups.IsLinked(linkGroup))
            {
                prefixParts.Add(ContextGroups.Normalize(linkGroup));
            }

            var titleList = new List<string>();
            // The titles sequence is enumerated once and must not be null.
            foreach (var title in titles)
            {
                if (!string.IsNullOrWhiteSpace(title))
                {
                    titleList.Add(title.Trim());
                }
            }

            var visualBlock = string.Join(", ", titleList);
            // With no prefix and no titles the caption falls back to "Window". For example, symbol
            // " XYZ ", an unlinked group and titles "Chart", " ", "Book" give "XYZ · Chart, Book".
            if (prefixParts.Count == 0)
            {
                return visualBlock.Length == 0 ? "Window" : visualBlock;
            }

            var prefix = string.Join(" ", prefixParts);
            return visualBlock.Length == 0 ? prefix : prefix + " · " + visualBlock;
        }
    }
}
