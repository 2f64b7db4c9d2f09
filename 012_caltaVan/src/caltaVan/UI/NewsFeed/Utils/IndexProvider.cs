/*
 * Hands out the lowest free non-negative index process-wide: after 0, 1 and 2 are registered and 1
 * is released, Register returns 1.
 */
using System.Collections.Generic;

namespace caltaVan.UI.NewsFeed.Utils;

public static class IndexProvider
{
    static readonly HashSet<int> UsedIndexes = new();
    public static int Register()
    {
        var index = 0;
        while (UsedIndexes.Contains(index))
            index++;
        UsedIndexes.Add(index);
        return index;
    }
    public static void Release(int index) => UsedIndexes.Remove(index);
}
