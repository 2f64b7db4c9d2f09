/*
 * Holds two private static collections of per-symbol drawing-object sets: a list and a dictionary
 * keyed by symbol string.
 */
using System.Collections.Generic;

namespace caltaVan.UI.CybeVio
{
	public static class DrawingObjects
	{
        static List<DrawingObjectsForSymbol> All = new List<DrawingObjectsForSymbol>();
        static Dictionary<string, DrawingObjectsForSymbol> BySymbols = new Dictionary<string, DrawingObjectsForSymbol>();
	}
}
