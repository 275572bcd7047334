/*
 * Toggles the main window between hidden and shown with a system-wide key taken from the
 * preferences. RegisterHotKeys, run when the main window is first shown, maps the stored Keys
 * modifiers to Win32 flags, registers the key on the main window's handle and adds this object as
 * a message filter. PreFilterMessage then catches WM_HOTKEY and flips visibility. The single
 * instance keeps the handle so UnregisterHotKeys can undo both steps.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace cylatec
{
    /// <summary>
    /// 老板键：按下后隐藏主窗体，再按一次显示
    /// </summary>
    public class Hotkey : IMessageFilter
    {
        private const int WM_HOTKEY = 0x0312;
        private const int HOTKEY_ID = 0x0C01;
        private const uint MOD_ALT = 1, MOD_CONTROL = 2, MOD_SHIFT = 4;

        private static Hotkey m_instance = null;
        private IntPtr m_hWnd = IntPtr.Zero;

        [DllImport("user32.dll")]
        private static extern int RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32.dll")]
        private static extern int UnregisterHotKey(IntPtr hWnd, int id);

        public static Hotkey getInstance()
        {
            if (m_instance == null)
            {
                m_instance = new Hotkey();
            }
            return m_instance;
        }

        /// <summary>
        /// 按系统配置在主窗体上注册老板键
        /// </summary>
        public bool RegisterHotKeys()
        {
            // Undoing any earlier registration first lets this run again after the settings
            // change; a stored key of Keys.None means no boss key and gives false.
            UnregisterHotKeys();
            if (AppManager.prefs.hideAppHotkey == (int)Keys.None) return false;

            Keys modifiers = (Keys)AppManager.prefs.hideAppHotkeyModifiers;
            uint fsModifiers = 0;
            // Keys keeps modifiers as high bits, while Win32 uses small flags: Ctrl+Q saved as
            // 131072 and 81 gives fsModifiers 2 and vk 81.
            if ((modifiers & Keys.Alt) != 0) fsModifiers |= MOD_ALT;
            if ((modifiers & Keys.Control) != 0) fsModifiers |= MOD_CONTROL;
            if ((modifiers & Keys.Shift) != 0) fsModifiers |= MOD_SHIFT;

            m_hWnd = AppManager.MainUI.Handle;
            Application.AddMessageFilter(this);
            // If RegisterHotKey fails, for example because another program holds the combination,
            // false comes back, but the handle and filter stay set, so UnregisterHotKeys still
            // cleans up.
            return RegisterHotKey(m_hWnd, HOTKEY_ID, fsModifiers, (uint)AppManager.prefs.hideAppHotkey) != 0;
        }

        public void UnregisterHotKeys()
        {
            if (m_hWnd == IntPtr.Zero) return;
            UnregisterHotKey(m_hWnd, HOTKEY_ID);
            Application.RemoveMessageFilter(this);
            m_hWnd = IntPtr.Zero;
        }

        public bool PreFilterMessage(ref Message m)
        {
            // Returning true swallows the message; every other message goes on to normal dispatch.
            if (m.Msg != WM_HOTKEY || m.WParam.ToInt32() != HOTKEY_ID) return false;

            frmContainer ui = AppManager.MainUI;
            if (ui.Visible)
            {
                ui.Hide();
            }
            else
            {
                ui.Show();
                ui.Activate();
            }
            return true;
        }
    }
}
