/*
 * Declares an empty per-symbol drawing-object class with only a parameterless constructor.
 */
namespace caltaVan.UI.CybeVio
{
	public class DrawingObjectsForSymbol
	{
        public DrawingObjectsForSymbol()
        {
        }

 	}
}
