/*
 * Captures the current foreground window into a bitmap. It asks user32 for the window's screen
 * rectangle and copies that region of the screen. It also records where the mouse cursor lies
 * relative to the window's top-left corner.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Input;
using System.Runtime.InteropServices;

namespace SyveTor.Tools
{
    public class ScreenCapturer
    {
        [DllImport("user32.dll")]
        static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll")]
        static extern IntPtr GetWindowRect(IntPtr hWnd, ref Rect rect);

        public Bitmap Capture()
        {   
            Rectangle bounds;
            IntPtr hwnd = GetForegroundWindow();
            Rect rect = new Rect();
            GetWindowRect(hwnd, ref rect);
            bounds = new Rectangle(rect.Left, rect.Top, rect.Right - rect.Left, rect.Bottom - rect.Top);
            // Screen coordinates shifted by the window origin: a window at (100, 50) with the
            // cursor at (130, 80) gives (30, 30).
            CursorPosition = new Point(System.Windows.Forms.Cursor.Position.X - rect.Left, System.Windows.Forms.Cursor.Position.Y - rect.Top);
            var result = new Bitmap(bounds.Width, bounds.Height);
            using (var g = Graphics.FromImage(result))
            {
                // Copies screen pixels, so whatever is drawn over the window at that moment ends
                // up in the bitmap too.
                g.CopyFromScreen(new Point(bounds.Left, bounds.Top), Point.Empty, bounds.Size);
            }
            return result;
        }

        /// <summary>
        /// Position of the cursor inside the window
        /// </summary>
        public Point CursorPosition { get; protected set; }

        /// <summary>
        /// Passed by ref to GetWindowRect, so the four ints must stay in the Win32 RECT order Left,
        /// Top, Right, Bottom.
        /// </summary>
        private struct Rect
        {
            public int Left;        // x position of upper-left corner
            public int Top;         // y position of upper-left corner
            public int Right;       // x position of lower-right corner
            public int Bottom;      // y position of lower-right corner
        }
    }
}
