/*
 * Maps drawing-tool chart cursors to custom WPF cursors, loaded once from embedded .cur resources
 * when the class is first used. Lookup returns Arrow for non-drawing values and Pen when a
 * resource failed to load.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using CybeVio.ChartControl.ChartRenderer;

namespace CybeVio.WpfControl
{
    /// <summary>Drawing cursors embedded as .cur resources (Draw0.cur–Draw4.cur).</summary>
    internal static class WpfChartCursors
    {
        /// <summary>
        /// Slot i holds Draw{i}.cur, matching the indices in ForDrawing; a null slot means the load
        /// failed.
        /// </summary>
        private static readonly Cursor[] Drawing = LoadDrawingCursors();

        public static Cursor ForDrawing(ChartCursor cursor)
        {
            int index = cursor switch
            {
                ChartCursor.Line => 0,
                ChartCursor.Rectangle => 1,
                ChartCursor.Ellipse => 2,
                ChartCursor.Text => 3,
                ChartCursor.Note => 4,
                _ => -1
            };
            if (index < 0)
                return Cursors.Arrow;
            return Drawing[index] ?? Cursors.Pen;
        }

        private static Cursor[] LoadDrawingCursors()
        {
            var cursors = new Cursor[5];
            var assembly = Assembly.GetExecutingAssembly();
            for (int i = 0; i < cursors.Length; i++)
                cursors[i] = TryLoad(assembly, $"Draw{i}.cur");
            return cursors;
        }

        private static Cursor TryLoad(Assembly assembly, string fileName)
        {
            try
            {
                // The namespaced name is tried first, then the first resource whose name ends with
                // the file name, so a different namespace prefix still matches.
                var stream = assembly.GetManifestResourceStream("CybeVio.WpfControl.Resources." + fileName);
                if (stream == null)
                {
                    foreach (var name in assembly.GetManifestResourceNames())
                    {
                        if (name.EndsWith(fileName, StringComparison.OrdinalIgnoreCase))
                        {
                            stream = assembly.GetManifestResourceStream(name);
                            break;
                        }
                    }
                }
                if (stream == null)
                    return null;
                // The second argument scales the cursor with DPI.
                return new Cursor(stream, true);
            }
            catch (Exception)
            {
                // Any failure yields null rather than an exception, so the static initializer does
                // not throw.
                return null;
            }
        }
    }
}
