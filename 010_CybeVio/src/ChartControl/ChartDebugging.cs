/*
 * Holds one process-wide DirtyDrawing flag that stays false until a caller sets it.
 */
namespace CybeVio.ChartControl
{
	public static class ChartDebugging
	{
        static ChartDebugging()
        {
            DirtyDrawing = false;
        }
        public static bool DirtyDrawing { get; set; }
	}
}
