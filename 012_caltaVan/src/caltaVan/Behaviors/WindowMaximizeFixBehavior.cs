/*
 * Attached behavior that, when set to true on a window, hooks its Win32 message procedure at
 * SourceInitialized and answers WM_GETMINMAXINFO itself. The handler reads the MINMAXINFO buffer
 * Windows passes in and sets the maximized position and size to the nearest monitor's work area.
 * It then turns the window's MinWidth, MinHeight, MaxWidth and MaxHeight into device-pixel
 * tracking limits and writes the struct back.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace caltaVan.Behaviors;

public static class WindowMaximizeFixBehavior
{
    public static readonly DependencyProperty FixMaximizedBoundsProperty = DependencyProperty.RegisterAttached(
        "FixMaximizedBounds",
        typeof(bool),
        typeof(WindowMaximizeFixBehavior),
        new PropertyMetadata(false, OnFixMaximizedBoundsChanged));

    /// <summary>
    /// Windows sends this to ask for the maximized size and position and the min and max tracking
    /// sizes.
    /// </summary>
    private const int WM_GETMINMAXINFO = 0x0024;
    private const int MONITOR_DEFAULTTONEAREST = 2;

    public static void SetFixMaximizedBounds(Window element, bool value) => element.SetValue(FixMaximizedBoundsProperty, value);

    public static bool GetFixMaximizedBounds(Window element) => (bool)element.GetValue(FixMaximizedBoundsProperty);

    private static void OnFixMaximizedBoundsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not Window window) return;

        if ((bool)e.NewValue)
        {
            // The hook is added only when SourceInitialized fires, so the property must be set
            // before the window's handle is created.
            window.SourceInitialized += (_, _) =>
                (PresentationSource.FromVisual(window) as HwndSource)?.AddHook(WndProc);
        }
    }

    private static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
        if (msg == WM_GETMINMAXINFO)
        {
            WmGetMinMaxInfo(hwnd, lParam);
            handled = true;
        }
        // Zero is the result for a processed WM_GETMINMAXINFO; other messages leave handled false,
        // so WPF keeps processing them.
        return IntPtr.Zero;
    }

    private static void WmGetMinMaxInfo(IntPtr hwnd, IntPtr lParam)
    {
        // Starts from the defaults Windows filled in, so fields not changed below keep those
        // values.
        var mmi = Marshal.PtrToStructure<MINMAXINFO>(lParam);

        // 모니터 정보 가져오기
        var monitor = MonitorFromWindow(hwnd, MONITOR_DEFAULTTONEAREST);
        if (monitor != IntPtr.Zero)
        {
            var monitorInfo = new MONITORINFO();
            GetMonitorInfo(monitor, monitorInfo);

            var workArea = monitorInfo.rcWork;  // 모니터 작업 영역 (좌상단 좌표, 크기)
            var monitorArea = monitorInfo.rcMonitor; // 모니터 전체 영역

            // 좌상단 위치 보정: 작업 영역 - 모니터 전체 영역
            mmi.ptMaxPosition.x = Math.Abs(workArea.left - monitorArea.left);
            mmi.ptMaxPosition.y = Math.Abs(workArea.top - monitorArea.top);

            // 최대 크기: 작업 영역 크기
            mmi.ptMaxSize.x = Math.Abs(workArea.right - workArea.left);
            mmi.ptMaxSize.y = Math.Abs(workArea.bottom - workArea.top);
        }

        // Runs even when no monitor was found, so the track limits still apply.
        ApplyWindowTrackSizes(hwnd, ref mmi);

        // mmi is a copy, so its changes reach Windows only when written back into the buffer.
        Marshal.StructureToPtr(mmi, lParam, true);
    }

    private static void ApplyWindowTrackSizes(IntPtr hwnd, ref MINMAXINFO mmi)
    {
        // Needs a WPF Window for the limits and a composition target for the DPI transform;
        // otherwise the system values stay.
        if (HwndSource.FromHwnd(hwnd)?.RootVisual is not Window window || HwndSource.FromHwnd(hwnd)?.CompositionTarget is null)
        {
            return;
        }

        // M11 and M22 scale DIPs to physical pixels, for example 1.5 at 144 DPI.
        var matrix = HwndSource.FromHwnd(hwnd)!.CompositionTarget!.TransformToDevice;
        var minTrackWidth = ToDevicePixels(window.MinWidth, matrix.M11);
        var minTrackHeight = ToDevicePixels(window.MinHeight, matrix.M22);
        var maxTrackWidth = ToDevicePixels(window.MaxWidth, matrix.M11);
        var maxTrackHeight = ToDevicePixels(window.MaxHeight, matrix.M22);

        if (minTrackWidth.HasValue)
            mmi.ptMinTrackSize.x = minTrackWidth.Value;

        if (minTrackHeight.HasValue)
            mmi.ptMinTrackSize.y = minTrackHeight.Value;

        if (maxTrackWidth.HasValue)
        {
            mmi.ptMaxTrackSize.x = maxTrackWidth.Value;
            // MaxWidth also caps the maximized width, which can only shrink here.
            mmi.ptMaxSize.x = Math.Min(mmi.ptMaxSize.x, maxTrackWidth.Value);
        }

        if (maxTrackHeight.HasValue)
        {
            // When the width limit Windows set is not positive, the maximized width is used for
            // it.
            if (mmi.ptMaxTrackSize.x <= 0)
                mmi.ptMaxTrackSize.x = mmi.ptMaxSize.x;

            mmi.ptMaxTrackSize.y = maxTrackHeight.Value;
            mmi.ptMaxSize.y = Math.Min(mmi.ptMaxSize.y, maxTrackHeight.Value);
        }

        // Keeps the minimum at or below the maximum: MinWidth 800 with MaxWidth 600 at scale 1
        // gives 600 for both.
        if (mmi.ptMaxTrackSize.x > 0 && mmi.ptMinTrackSize.x > mmi.ptMaxTrackSize.x)
            mmi.ptMinTrackSize.x = mmi.ptMaxTrackSize.x;

        if (mmi.ptMaxTrackSize.y > 0 && mmi.ptMinTrackSize.y > mmi.ptMaxTrackSize.y)
            mmi.ptMinTrackSize.y = mmi.ptMaxTrackSize.y;
    }

    private static int? ToDevicePixels(double dip, double scale)
    {
        // NaN, infinity and values at or below zero mean no limit, which covers the WPF defaults
        // of 0 for MinWidth and Infinity for MaxWidth.
        if (double.IsNaN(dip) || double.IsInfinity(dip) || dip <= 0)
        {
            return null;
        }

        // Rounds to whole pixels with a floor of 1: 300 DIP at scale 1.25 gives 375, and 0.2 DIP
        // at scale 1 gives 1.
        return Math.Max(1, (int)Math.Round(dip * scale));
    }

    [DllImport("user32.dll")]
    private static extern IntPtr MonitorFromWindow(IntPtr hwnd, int flags);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private static extern bool GetMonitorInfo(IntPtr hMonitor, MONITORINFO lpmi);

    // 구조체 정의
    [StructLayout(LayoutKind.Sequential)]
    private struct POINT
    {
        public int x;
        public int y;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct MINMAXINFO
    {
        /// <summary>
        /// Field order matches the Win32 MINMAXINFO so that PtrToStructure maps the buffer
        /// directly.
        /// </summary>
        public POINT ptReserved;
        public POINT ptMaxSize;
        public POINT ptMaxPosition;
        public POINT ptMinTrackSize;
        public POINT ptMaxTrackSize;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    private class MONITORINFO
    {
        /// <summary>
        /// GetMonitorInfo reads cbSize to know which structure it fills, so it is set before the
        /// call.
        /// </summary>
        public int cbSize = Marshal.SizeOf(typeof(MONITORINFO));
        public RECT rcMonitor;
        public RECT rcWork;
        public int dwFlags = 0;
    }
}
