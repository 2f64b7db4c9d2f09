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

            // The current mode's width is that of the turned monitor, as its bounds are.
            return ((double)mode.dmPelsWidth / screen.Bounds.Width, (ScreenOrientation)mode.dmDisplayOrientation);
        }
    }
}
