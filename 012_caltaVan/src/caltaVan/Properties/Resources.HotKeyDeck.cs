using System.Drawing;

namespace caltaVan.Properties
{
    /// <summary>
    /// The hot key deck's drag cursor bitmaps (HotKeyDeckDragCursors). No part ships the images,
    /// so each is a blank 32 x 32 placeholder.
    /// </summary>
    internal static partial class Resources
    {
        private const int CursorSize = 32;

        internal static Bitmap addbuttoncursor => BlankCursor();
        internal static Bitmap removebuttoncursor => BlankCursor();
        internal static Bitmap movebuttoncursor => BlankCursor();
        internal static Bitmap replacebuttoncursor => BlankCursor();
        internal static Bitmap swapbuttoncursor => BlankCursor();

        private static Bitmap BlankCursor() => new(CursorSize, CursorSize);
    }
}
