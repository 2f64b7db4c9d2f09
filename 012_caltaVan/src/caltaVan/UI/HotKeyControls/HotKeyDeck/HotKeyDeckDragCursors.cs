/*
 * Supplies the five drag feedback cursors for the deck, each built once from a resource bitmap
 * with its hot spot at (6, 4) and cached in a static field. Create turns the bitmap into an icon
 * handle, reads its icon info, marks it as a cursor with the hot spot, builds a new handle through
 * CreateIconIndirect and wraps that handle in a WPF Cursor. If any step throws, TryCreate returns
 * a stock WPF cursor instead, and that fallback is cached the same way.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.Windows.Input;

namespace caltaVan.UI.HotKeyControls.HotKeyDeck
{
    internal static class HotKeyDeckDragCursors
    {
        private static Cursor? _add;
        private static Cursor? _remove;
        private static Cursor? _reposition;
        private static Cursor? _replace;
        private static Cursor? _swap;

        /// <summary>
        /// The ??= caches whatever TryCreate returns, so a failed build keeps its fallback for
        /// later calls.
        /// </summary>
        public static Cursor Add => _add ??= TryCreate(Properties.Resources.addbuttoncursor, xHotSpot: 6, yHotSpot: 4, Cursors.Hand);
        public static Cursor Remove => _remove ??= TryCreate(Properties.Resources.removebuttoncursor, xHotSpot: 6, yHotSpot: 4, Cursors.No);
        public static Cursor Reposition => _reposition ??= TryCreate(Properties.Resources.movebuttoncursor, xHotSpot: 6, yHotSpot: 4, Cursors.SizeAll);
        public static Cursor Replace => _replace ??= TryCreate(Properties.Resources.replacebuttoncursor, xHotSpot: 6, yHotSpot: 4, Cursors.Hand);
        public static Cursor Swap => _swap ??= TryCreate(Properties.Resources.swapbuttoncursor, xHotSpot: 6, yHotSpot: 4, Cursors.SizeAll);

        [DllImport("user32.dll", EntryPoint = "CreateIconIndirect")]
        private static extern SafeIconHandle CreateIconIndirect(ref IconInfo icon);

        [DllImport("user32.dll", EntryPoint = "DestroyIcon")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// Lets the handle from CreateIconIndirect be released with DestroyIcon when it is freed.
        /// </summary>
        private sealed class SafeIconHandle : SafeHandleZeroOrMinusOneIsInvalid
        {
            public SafeIconHandle() : base(true) { }

            protected override bool ReleaseHandle() => DestroyIcon(handle);
        }

        [DllImport("user32.dll", EntryPoint = "GetIconInfo", SetLastError = true)]
        private static extern bool GetIconInfo(IntPtr hIcon, ref IconInfo pIconInfo);

        private static Cursor TryCreate(Bitmap bitmap, int xHotSpot, int yHotSpot, Cursor fallback)
        {
            try
            {
                return Create(bitmap, xHotSpot, yHotSpot);
            }
            catch
            {
                return fallback;
            }
        }

        private static Cursor Create(Bitmap bitmap, int xHotSpot, int yHotSpot)
        {
            var iconInfo = new IconInfo();
            var hIcon = bitmap.GetHicon();

            GetIconInfo(hIcon, ref iconInfo);
            // The hot spot is overwritten after GetIconInfo so the fixed offset applies and not
            // the one read from the bitmap's icon.
            iconInfo.xHotspot = xHotSpot;
            iconInfo.yHotspot = yHotSpot;
            // false marks the new handle as a cursor, which is what makes CreateIconIndirect use
            // the hot spot values.
            iconInfo.fIcon = false;

            var handle = CreateIconIndirect(ref iconInfo);
            return System.Windows.Interop.CursorInteropHelper.Create(handle);
        }

        /// <summary>
        /// Field order follows the Win32 ICONINFO layout, which the marshaler relies on.
        /// </summary>
        private struct IconInfo
        {
            public bool fIcon;
            public int xHotspot;
            public int yHotspot;
            public IntPtr hbmMask;
            public IntPtr hbmColor;
        }
    }
}
