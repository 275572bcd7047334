/*
 * Drives the options dialog through its own controls on a running main window and checks what
 * reaches the stored preferences: the opacity preview and its rollback, the hotkey and
 * notification settings, the chosen external tool, and selective clearing of saved data. Each test
 * opens the dialog through Open, which selects a tab by index. Each test checks the live
 * AppManager.prefs or a fresh Preferences.load(), so that what was written is checked and not only
 * the object in memory.
 */
using System;
using System.Windows.Forms;
using org.rendarex.db;
using Xunit;

namespace cylatec.Tests
{
    public class OptionsTests : Harness
    {
        /// <summary>
        /// Tab indexes used below are 0 for the basic settings, 1 for the process list and 2 for
        /// clearing data; the dialog is shown over the given main window before the tab is
        /// switched.
        /// </summary>
        static frmOptions Open(frmContainer ui, int tab = 0)
        {
            frmOptions options = frmOptions.getInstance();
            options.doShow(ui);
            Find<TabControl>(options, "tabOptions").SelectedIndex = tab;
            return options;
        }

        [Fact]
        public void BasicSettingsPreviewOpacityAndAreKeptOnlyWithOK()
        {
            frmContainer ui = Main();
            frmOptions options = Open(ui);
            TrackBar opacity = Find<TrackBar>(options, "tbMainUIOpacity");
            Assert.Equal(100, opacity.Value);
            // Moving the track bar changes the main window at once, before OK: 60 is shown as an
            // opacity of 0.6, compared to two decimal places.
            opacity.Value = 60;
            Assert.Equal(0.6, ui.Opacity, 2);
            Find<CheckBox>(options, "oDisableNotification").Checked = true;
            exscape.HotkeyControl key = Find<exscape.HotkeyControl>(options, "oHideAppHotkeyCtrl");
            key.Hotkey = Keys.B;
            key.HotkeyModifiers = Keys.Alt | Keys.Shift;
            Find<Button>(options, "btnOK").PerformClick();
            Assert.True(options.IsDisposed);
            Assert.Equal(0.6, ui.Opacity, 2);

            // A fresh load reads back what OK wrote, not the copy held in memory.
            Preferences saved = Preferences.load();
            Assert.Equal(60, saved.opacity);
            Assert.True(saved.isHideNotification);
            Assert.Equal((int)Keys.B, saved.hideAppHotkey);
            Assert.Equal((int)(Keys.Alt | Keys.Shift), saved.hideAppHotkeyModifiers);
            // The saved Alt+Shift+B combination must then register as a hotkey.
            Assert.True(Hotkey.getInstance().RegisterHotKeys());

            // Any close but OK puts the saved opacity back.
            options = Open(ui);
            Find<TrackBar>(options, "tbMainUIOpacity").Value = 20;
            Assert.Equal(0.2, ui.Opacity, 2);
            // Closing without OK must restore 0.6 and leave the stored 60 untouched.
            options.Close();
            Assert.Equal(0.6, ui.Opacity, 2);
            Assert.Equal(60, Preferences.load().opacity);

            // Preferences persist between tests, so this one writes back opacity 100, Ctrl+Q and
            // an empty tool; the first assertion of 100 in a later run depends on this reset.
            AppManager.prefs = new Preferences { opacity = 100, hideAppHotkey = (int)Keys.Q, hideAppHotkeyModifiers = (int)Keys.Control, extTool = "" };
            AppManager.prefs.save();
        }

        [Fact]
        public void ExtToolTabSavesTheChosenProcessName()
        {
            frmContainer ui = Main();
            frmOptions options = Open(ui, 1);
            ListView list = Find<ListView>(options, "lvProcessList");
            // The list is replaced by one handmade row, so the test does not depend on the
            // processes running; the third column is the name expected to be saved.
            list.Items.Clear();
            ListViewItem item = list.Items.Add("42");
            item.Tag = IntPtr.Zero;
            item.SubItems.Add("行情");
            item.SubItems.Add("TdxW");
            item.Selected = true;
            // Dialogs returns the texts of the message boxes raised while the action runs.
            var texts = Dialogs(t => Find<Button>(options, "btnSaveExtTool").PerformClick());
            Assert.Equal(new[] { "数据保存成功" }, texts);
            Assert.Equal("TdxW", AppManager.prefs.extTool);
            Assert.Equal("TdxW", Preferences.load().extTool);
        }

        [Fact]
        public void ClearCacheClearsOnlyWhatIsTicked()
        {
            frmContainer ui = Main();
            AppManager.prefs.extTool = "TdxW";
            AppManager.prefs.save();
            // A stock message is stored and a login user row must already exist, so the clear can
            // be seen to empty one table and spare the other.
            ui.MainFrame.addStockMessage("600000 涨停", DateTime.Now);
            Assert.True(Count("LoginUser") > 0);

            frmOptions options = Open(ui, 2);
            Find<CheckBox>(options, "cbClearStockData").Checked = true;
            Assert.Equal(new[] { "数据清除成功" }, Dialogs(t => Find<Button>(options, "btnClear").PerformClick()));
            Assert.Equal(0, Count("MessageRecord"));
            Assert.True(Count("LoginUser") > 0);
            Assert.Equal("TdxW", Preferences.load().extTool);

            // Stock data is unticked so this pass clears only the external tool, in memory and on
            // disk.
            Find<CheckBox>(options, "cbClearStockData").Checked = false;
            Find<CheckBox>(options, "cbClearExtTool").Checked = true;
            Dialogs(t => Find<Button>(options, "btnClear").PerformClick());
            Assert.True(Count("LoginUser") > 0);
            Assert.Equal("", AppManager.prefs.extTool);
            Assert.Equal("", Preferences.load().extTool);

            // The external tool box stays ticked; adding user data now removes the login rows.
            Find<CheckBox>(options, "cbClearUserData").Checked = true;
            Dialogs(t => Find<Button>(options, "btnClear").PerformClick());
            Assert.Equal(0, Count("LoginUser"));
        }
    }
}
