using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PELRIMEX.Interface
{
    public static class FormWork
    {
        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int HTCAPTION = 2;

        [DllImport("user32.dll")]
        private static extern bool ReleaseCapture();

        [DllImport("user32.dll", EntryPoint = "SendMessageW")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// Drags the form by the pressed surface: the press is handed to the window as if it were
        /// on the caption.
        /// </summary>
        public static void Move(Form f, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ReleaseCapture();
                SendMessage(f.Handle, WM_NCLBUTTONDOWN, (IntPtr)HTCAPTION, IntPtr.Zero);
            }
        }

        /// <summary>The window the user works in, which may belong to another program.</summary>
        public static IntPtr ForeWindow => GetForegroundWindow();
    }

    public static class ScreenWork
    {
        /// <summary>The DPI of the screen the form is on, over the 96 DPI baseline.</summary>
        public static float GetScreenScalingFactor(Form f)
        {
            using (Graphics g = f.CreateGraphics())
                return g.DpiX / 96f;
        }
    }
}
