/*
 * Converts a window's placement to and from text through GetWindowPlacement and
 * SetWindowPlacement, so a caller can store it as a string. SetPlacement parses exactly the
 * nine-value order that GetPlacement writes. The flags field is neither written out nor restored,
 * and SetPlacement leaves it zero.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace MisaVia.Core
{
    /// <summary>
    /// Saves and restores a window's placement as a string of nine numbers: show state, minimized
    /// and maximized positions, then the normal bounds (left, top, right, bottom).
    /// </summary>
    public static class WindowPlacement
    {
        private const int SW_SHOWNORMAL = 1;
        private const int SW_SHOWMINIMIZED = 2;

        public static string GetPlacement(IntPtr windowHandle)
        {
            WINDOWPLACEMENT placement;
            GetWindowPlacement(windowHandle, out placement);
            int[] values =
            {
                placement.showCmd,
                placement.minPosition.X, placement.minPosition.Y,
                placement.maxPosition.X, placement.maxPosition.Y,
                placement.normalPosition.Left, placement.normalPosition.Top,
                placement.normalPosition.Right, placement.normalPosition.Bottom
            };
            // Invariant culture keeps the numbers free of locale formatting, so the text parses
            // the same under any culture; for example, normal bounds from 100,50 to 900,650 end
            // the text as ...,100,50,900,650.
            return string.Join(",", values.Select(v => v.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Applies a placement GetPlacement returned; nothing happens for an empty one. A
        /// minimized window comes back in its normal state.
        /// </summary>
        public static void SetPlacement(IntPtr windowHandle, string placementText)
        {
            // Null or empty text leaves the window as it is.
            if (string.IsNullOrEmpty(placementText))
            {
                return;
            }

            // A part that isn't an integer makes int.Parse throw, and fewer than nine parts make
            // the v[8] read throw; parts beyond the ninth are ignored.
            int[] v = placementText.Split(',').Select(s => int.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            // length must hold the struct's size for Windows to accept it; a saved show state of 2
            // (minimized) becomes 1 (normal), while others, such as 3 (maximized), pass through
            // unchanged.
            var placement = new WINDOWPLACEMENT
            {
                length = Marshal.SizeOf(typeof(WINDOWPLACEMENT)),
                showCmd = v[0] == SW_SHOWMINIMIZED ? SW_SHOWNORMAL : v[0],
                minPosition = new POINT { X = v[1], Y = v[2] },
                maxPosition = new POINT { X = v[3], Y = v[4] },
                normalPosition = new RECT { Left = v[5], Top = v[6], Right = v[7], Bottom = v[8] }
            };
            SetWindowPlacement(windowHandle, ref placement);
        }

        #region Native methods

        [StructLayout(LayoutKind.Sequential)]
        private struct POINT
        {
            public int X;
            public int Y;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// Field order and sequential layout mirror the Win32 WINDOWPLACEMENT structure that the
        /// two imports read and fill.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct WINDOWPLACEMENT
        {
            public int length;
            public int flags;
            public int showCmd;
            public POINT minPosition;
            public POINT maxPosition;
            public RECT normalPosition;
        }

        [DllImport("user32.dll")]
        private static extern bool GetWindowPlacement(IntPtr windowHandle, out WINDOWPLACEMENT placement);

        [DllImport("user32.dll")]
        private static extern bool SetWindowPlacement(IntPtr windowHandle, ref WINDOWPLACEMENT placement);

        #endregion
    }
}
