/*
 * Flashes a form's caption and taskbar button through the Win32 FlashWindowEx call; XMPPControler
 * starts it when a message arrives while the main window is not active.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace cylatec
{
    /// <summary>
    /// 窗体不在前台时闪烁任务栏按钮提示新消息
    /// </summary>
    public static class FlashWindow
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct FLASHWINFO
        {
            public uint cbSize;
            public IntPtr hwnd;
            public uint dwFlags;
            public uint uCount;
            public uint dwTimeout;
        }

        private const uint FLASHW_STOP = 0;
        private const uint FLASHW_ALL = 3;
        private const uint FLASHW_TIMERNOFG = 12;

        [DllImport("user32.dll")]
        private static extern int FlashWindowEx(ref FLASHWINFO pwfi);

        public static bool Start(Form form)
        {
            // FLASHW_ALL (3) flashes both caption and taskbar button, and FLASHW_TIMERNOFG (12)
            // keeps it flashing until the window comes to the foreground.
            return flash(form, FLASHW_ALL | FLASHW_TIMERNOFG);
        }

        public static bool Stop(Form form)
        {
            return flash(form, FLASHW_STOP);
        }

        private static bool flash(Form form, uint flags)
        {
            FLASHWINFO info = new FLASHWINFO();
            info.cbSize = (uint)Marshal.SizeOf(info);
            info.hwnd = form.Handle;
            info.dwFlags = flags;
            info.uCount = uint.MaxValue;
            info.dwTimeout = 0;
            // FlashWindowEx returns the window's earlier state, nonzero when it was drawn as
            // active, so this bool does not report success.
            return FlashWindowEx(ref info) != 0;
        }
    }
}
