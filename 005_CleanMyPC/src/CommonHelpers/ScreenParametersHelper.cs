/*
 * Reads the screen's DPI from GDI through a device context for the whole desktop, and falls back
 * to 96 by 96 when anything fails. GetCurrentDpi makes a Graphics for a null window handle and
 * borrows its HDC. It queries GetDeviceCaps twice, once with the HorizontalPPI code and once with
 * the VerticalPPI code, and wraps the two results in an immutable DPI pair. The HDC is released in
 * a finally block before the using block disposes the Graphics, so the handle is given back even
 * when a query throws.
 */
using System;
using System.Runtime.InteropServices;

namespace CleanMyPC.CommonHelpers
{
    public class ScreenParametersHelper
    {
        #region Nested

        /// <summary>
        /// Immutable horizontal and vertical DPI pair; values can be set only through the
        /// two-argument constructor.
        /// </summary>
        public class DPI
        {
            /// <summary>
            /// Both fields start at 96, the value kept by the parameterless constructor that
            /// GetCurrentDpi uses as its fallback.
            /// </summary>
            private int horizontal = 96;
            private int vertical = 96;

            public DPI()
            {
            }

            public DPI(int horizontal, int vertical) : this()
            {
                this.horizontal = horizontal;
                this.vertical = vertical;
            }

            public int Horizontal
            {
                get { return horizontal; }
            }

            public int Vertical
            {
                get { return vertical; }
            }
        }

        /// <summary>
        /// Each member's value is passed unchanged as GetDeviceCaps' index argument, so the numbers
        /// must match GDI's codes and must not be renumbered.
        /// </summary>
        public enum DeviceCap
        {
            DriverVersion = 0,
            Technology = 2,
            HorizontalSize = 4,
            VerticalSize = 6,
            HorizontalResolution = 8,
            VerticalResolution = 10,
            BitsPerPixel = 12,
            PlanesNumber = 14,
            BrushesNumber = 16,
            PensNumber = 18,
            MarkersNumber = 20,
            FontsNumber = 22,
            ColorsNumber = 24,
            PDeviceSize = 26,
            CurveCaps = 28,
            LineCaps = 30,
            PolygonalCaps = 32,
            TextCaps = 34,
            ClipCaps = 36,
            RasterCaps = 38,
            AspectX = 40,
            AspectY = 42,
            AspectXY = 44,
            ShadeAndBlendCaps = 45,
            HorizontalPPI = 88,
            VerticalPPI = 90,
            PaletteSize = 104,
            PaletteReservedSize = 106,
            ColorResolution = 108,
            PhysicalWidth = 110,
            PhysicalHeight = 111,
            PhysicalOffsetX = 112,
            PhysicalOffsetY = 113,
            ScalingFactorX = 114,
            ScalingFactorY = 115,
            VerticalRefreshRate = 116,
            DesktopVerticalResolution = 117,
            DesktopHorizontalResolution = 118,
            BltAlignment = 119
        }

        #endregion

        /// <summary>
        /// Returns the requested capability of the given device context as an int; the enum is
        /// marshalled as its numeric value.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true, CharSet = CharSet.Auto, 
            ExactSpelling = true)]
        internal static extern int GetDeviceCaps([In] IntPtr hDC,
            [In] DeviceCap parameter);

        public static DPI GetCurrentDpi()
        {
            DPI result;
            try
            {
                // IntPtr.Zero as the window handle gives a Graphics over the whole desktop rather
                // than one window.
                using (var g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                {
                    // The HDC stays borrowed until ReleaseHdc, and the Graphics cannot be used for
                    // drawing meanwhile; the inner try keeps that pairing.
                    var desktop = g.GetHdc();
                    try
                    {
                        var horizontalDPI = GetDeviceCaps(desktop, DeviceCap.HorizontalPPI);
                        var verticalDPI = GetDeviceCaps(desktop, DeviceCap.VerticalPPI);

                        // For example, if both calls return 120, the result is DPI(120, 120).
                        result = new DPI(horizontalDPI, verticalDPI);
                    }
                    finally
                    {
                        g.ReleaseHdc(desktop);
                    }
                }
            }
            catch
            {
                // Any exception, whether from GDI+ or from the native calls, yields the 96 by 96
                // default instead of propagating.
                result = new DPI();
            }

            return result;
        }
    }
}
