// Stand-in for the maker's Common.UI library, which can't be had: only the members Birds' Score calls.
using System;
using System.Runtime.InteropServices;

namespace Common.WinInterop
{
    /// <summary>
    /// The metrics of a display.
    /// </summary>
    public class DisplayMetrics
    {
        private const int LOGPIXELSX = 88;

        private readonly int _DpiX;

        private DisplayMetrics(int dpiX)
        {
            _DpiX = dpiX;
        }

        /// <summary>
        /// Gets the horizontal dots per inch.
        /// </summary>
        public int DpiX
        {
            get { return _DpiX; }
        }

        /// <summary>
        /// Reads the metrics of the primary display.
        /// </summary>
        public static DisplayMetrics GetPrimary()
        {
            IntPtr screen = GetDC(IntPtr.Zero);
            try
            {
                return new DisplayMetrics(GetDeviceCaps(screen, LOGPIXELSX));
            }
            finally
            {
                ReleaseDC(IntPtr.Zero, screen);
            }
        }

        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hDC, int index);
    }
}
