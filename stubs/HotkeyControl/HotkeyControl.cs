// Stand-in for exscape.HotkeyControl: a text box that takes a key combination.
using System.Windows.Forms;

namespace exscape
{
    public class HotkeyControl : TextBox
    {
        private Keys hotkey = Keys.None;
        private Keys modifiers = Keys.None;

        public Keys Hotkey
        {
            get { return hotkey; }
            set { hotkey = value; showHotkey(); }
        }

        public Keys HotkeyModifiers
        {
            get { return modifiers; }
            set { modifiers = value; showHotkey(); }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            e.Handled = true;
            e.SuppressKeyPress = true;
            Keys k = e.KeyCode;
            if (k == Keys.Back || k == Keys.Delete)
            {
                hotkey = Keys.None;
                modifiers = Keys.None;
            }
            else if (k == Keys.ControlKey || k == Keys.ShiftKey || k == Keys.Menu || k == Keys.LWin || k == Keys.RWin)
            {
                return;
            }
            else
            {
                hotkey = k;
                modifiers = e.Modifiers;
            }
            showHotkey();
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void showHotkey()
        {
            if (hotkey == Keys.None)
            {
                Text = "None";
                return;
            }
            string s = "";
            if ((modifiers & Keys.Control) != 0) s += "Ctrl + ";
            if ((modifiers & Keys.Shift) != 0) s += "Shift + ";
            if ((modifiers & Keys.Alt) != 0) s += "Alt + ";
            Text = s + hotkey;
        }
    }
}
