using System.Drawing;
using System.Globalization;
using System.Resources;

namespace caltaVan.Properties
{
    /// <summary>
    /// caltaVan's images (the chart toolbars' buttons and the drawing tools named after their
    /// type). No part ships the images, so each is a blank 16 x 16 placeholder.
    /// </summary>
    internal static partial class Resources
    {
        private const int ImageSize = 16;

        /// <summary>Answers every image name with a blank placeholder.</summary>
        internal static ResourceManager ResourceManager { get; } = new BlankImageResourceManager();

        internal static Bitmap Settings => Blank();
        internal static Bitmap Eraser => Blank();
        internal static Bitmap Eraser_invert => Blank();
        internal static Bitmap ZoomDec => Blank();
        internal static Bitmap ZoomDec_invert => Blank();
        internal static Bitmap ZoomInc => Blank();
        internal static Bitmap ZoomInc_invert => Blank();
        internal static Bitmap ZoomReset => Blank();
        internal static Bitmap ZoomReset_invert => Blank();
        internal static Bitmap ZoomLock => Blank();
        internal static Bitmap ZoomLock_invert => Blank();

        private static Bitmap Blank() => new(ImageSize, ImageSize);

        private sealed class BlankImageResourceManager : ResourceManager
        {
            public override object GetObject(string name) => Blank();

            public override object GetObject(string name, CultureInfo culture) => Blank();
        }
    }
}
