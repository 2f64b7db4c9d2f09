using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace caltaVan.Forms
{
    public static class ScreenExtensions
    {
        /// <summary>
        /// The monitor's display scale (its physical width over the width Windows reports) and its
        /// rotation; 1 and no rotation when the display mode cannot be read.
        /// </summary>
        public static (double scale, ScreenOrientation orientation) GetScaleAndOrientation(this Screen screen)
        {
            var mode = new NativeMethods.DEVMODE { dmSize = (short)Marshal.SizeOf<NativeMethods.DEVMODE>() };
            if (!NativeMethods.EnumDisplaySettings(screen.DeviceName, NativeMethods.ENUM_CURRENT_SETTINGS, ref mode) ||
                screen.Bounds.Width <= 0)
            {
                return (1.0, ScreenOrientation.Angle0);
            }

            var orientation = (ScreenOrientation)mode.dmDisplayOrientation;
            // A monitor turned by 90 or 270 degrees reports its width and height swapped.
            var physicalWidth = orientation is ScreenOrientation.Angle90 or ScreenOrientation.Angle270
                ? mode.dmPelsHeight
                : mode.dmPelsWidth;

            return ((double)physicalWidth / screen.Bounds.Width, orientation);
        }
    }
}
