using System.Drawing;

namespace caltaVan.Properties
{
    /// <summary>
    /// The hot key deck's drag cursor bitmaps (HotKeyDeckDragCursors). No part ships the images,
    /// so each is a blank placeholder.
    /// </summary>
    internal static partial class Resources
    {
        internal static Bitmap addbuttoncursor => Blank();
        internal static Bitmap removebuttoncursor => Blank();
        internal static Bitmap movebuttoncursor => Blank();
        internal static Bitmap replacebuttoncursor => Blank();
        internal static Bitmap swapbuttoncursor => Blank();
    }
}
