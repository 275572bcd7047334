/*
 * Options dialog for the main window. Moving the opacity slider previews on AppManager.MainUI at
 * once, and btnOK writes opacity, hotkey, modifiers and the notification flag to AppManager.prefs
 * and saves them. Closing any other way restores the saved opacity. Opening the second tab fills a
 * process list: each item keeps the window handle in Tag and the process name in a hidden third
 * column, which double-click and btnSaveExtTool read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using org.rendarex.db;
using System.Diagnostics;
using exscape;
namespace cylatec {
public class frmOptions : Form {
 IContainer components;
 TrackBar tbMainUIOpacity;
 Label label1;
 Button btnOK;
 Label lblMainUIOpacity;
 HotkeyControl oHideAppHotkeyCtrl;
 Label label2;
 CheckBox oDisableNotification;
 TextBox TextBox1;
 TabControl tabOptions;
 TabPage tabPage1;
 TabPage tabPage2;
 ListView lvProcessList;
 ColumnHeader columnHeaderTitle;
 Label label3;
 Button btnSaveExtTool;
 TabPage tabPage3;
 CheckBox cbClearStockData;
 CheckBox cbClearUserData;
 CheckBox cbClearExtTool;
 Button btnClear;
 ColumnHeader columnHeaderPID;
 ColumnHeader columnHeaderProcName;
 Button btnRefresh;
 /// <summary>
 /// Shared by getInstance; replaced once the form is disposed.
 /// </summary>
 static frmOptions _instance;
protected override void Dispose(bool disposing)
{
if(disposing&&(components!=null))
{
components.Dispose();
}
base.Dispose(disposing);
 }
/// <summary>
/// The slider range of 1 to 100 is a percentage, divided by 100 in the handlers; the process-name
/// column has width 0, so it stays hidden.
/// </summary>
private void InitializeComponent()
{
    System.ComponentModel.ComponentResourceManager resources=new System.ComponentModel.ComponentResourceManager(typeof(frmOptions));
    tbMainUIOpacity=new TrackBar();label1=new Label();
    btnOK=new Button();lblMainUIOpacity=new Label();label2=new Label();
    oDisableNotification=new CheckBox();
    TextBox1=new TextBox();tabOptions=new TabControl();tabPage1=new TabPage();
    oHideAppHotkeyCtrl=new HotkeyControl();tabPage2=new TabPage();
    btnRefresh=new Button();btnSaveExtTool=new Button();
    label3=new Label();lvProcessList=new ListView();
    columnHeaderPID=new ColumnHeader();
    columnHeaderTitle=new ColumnHeader();columnHeaderProcName=new ColumnHeader();
    tabPage3=new TabPage();btnClear=new Button();
    cbClearExtTool=new CheckBox();
    cbClearUserData=new CheckBox();cbClearStockData=new CheckBox();
    ((System.ComponentModel.ISupportInitialize)(this.tbMainUIOpacity)).BeginInit();
    this.tabOptions.SuspendLayout();this.tabPage1.SuspendLayout();
    this.tabPage2.SuspendLayout();
    this.tabPage3.SuspendLayout();this.SuspendLayout();
    this.tbMainUIOpacity.AutoSize=false;
    this.tbMainUIOpacity.LargeChange=10;this.tbMainUIOpacity.Location=new System.Drawing.Point(11,38);
    this.tbMainUIOpacity.Maximum=100;
    this.tbMainUIOpacity.Minimum=1;this.tbMainUIOpacity.Name="tbMainUIOpacity";
    this.tbMainUIOpacity.Size=new System.Drawing.Size(303,23);
    this.tbMainUIOpacity.SmallChange=5;this.tbMainUIOpacity.TabIndex=0;
    this.tbMainUIOpacity.TickFrequency=5;
    this.tbMainUIOpacity.Value=100;
    this.tbMainUIOpacity.ValueChanged+=new System.EventHandler(tbMainUIOpacity_ValueChanged);
    this.label1.AutoSize=true;this.label1.Location=new System.Drawing.Point(15,16);
    this.label1.Name="label1";
    this.label1.Size=new System.Drawing.Size(103,13);this.label1.TabIndex=1;
    this.label1.Text="主窗体透明度调节";
    this.btnOK.Location=new System.Drawing.Point(239,278);
    this.btnOK.Name="btnOK";
    this.btnOK.Size=new System.Drawing.Size(75,23);this.btnOK.TabIndex=2;
    this.btnOK.Text="确定";
    this.btnOK.UseVisualStyleBackColor=true;
    this.btnOK.Click+=new System.EventHandler(this.btnOK_Click);
    this.lblMainUIOpacity.AutoSize=true;this.lblMainUIOpacity.Location=new System.Drawing.Point(122,16);
    this.lblMainUIOpacity.Name="lblMainUIOpacity";
    this.lblMainUIOpacity.Size=new System.Drawing.Size(54,13);
    this.lblMainUIOpacity.TabIndex=3;
    this.lblMainUIOpacity.Text="(100/100)";
    this.label2.AutoSize=true;this.label2.Location=new System.Drawing.Point(15,88);
    this.label2.Name="label2";
    this.label2.Size=new System.Drawing.Size(55,13);this.label2.TabIndex=5;
    this.label2.Text="老板键：";
    this.oDisableNotification.AutoSize=true;
    this.oDisableNotification.Location=new System.Drawing.Point(156,122);
    this.oDisableNotification.Name="oDisableNotification";
    this.oDisableNotification.Size=new System.Drawing.Size(158,17);
    this.oDisableNotification.TabIndex=6;
    this.oDisableNotification.Text="禁止右下角弹窗和提示音";
    this.oDisableNotification.UseVisualStyleBackColor=true;
    this.TextBox1.BackColor=System.Drawing.Color.WhiteSmoke;
    this.TextBox1.Enabled=false;
    this.TextBox1.ForeColor=System.Drawing.Color.DimGray;
    this.TextBox1.Location=new System.Drawing.Point(11,157);
    this.TextBox1.Multiline=true;
    this.TextBox1.Name="TextBox1";
    this.TextBox1.Size=new System.Drawing.Size(306,105);
    this.TextBox1.TabIndex=8;
    this.TextBox1.Text="\r\n以上功能主要是方便上班一族：\r\n\r\n1. 设置透明度，可以使远处的人无法看清软件屏幕\r\n\r\n2. 老板键可以使窗体瞬间隐藏，再按一次即可调出主窗体";
    this.tabOptions.Controls.Add(this.tabPage1);
    this.tabOptions.Controls.Add(this.tabPage2);
    this.tabOptions.Controls.Add(this.tabPage3);
    this.tabOptions.Location=new System.Drawing.Point(12,12);
    this.tabOptions.Name="tabOptions";
    this.tabOptions.SelectedIndex=0;
    this.tabOptions.Size=new System.Drawing.Size(340,337);
    this.tabOptions.TabIndex=9;
    this.tabOptions.Selected+=new System.Windows.Forms.TabControlEventHandler(this.tabOptions_Selected);
    this.tabPage1.Controls.Add(this.btnOK);
    this.tabPage1.Controls.Add(this.TextBox1);
    this.tabPage1.Controls.Add(this.label1);
    this.tabPage1.Controls.Add(this.oDisableNotification);
    this.tabPage1.Controls.Add(this.tbMainUIOpacity);
    this.tabPage1.Controls.Add(this.label2);
    this.tabPage1.Controls.Add(this.lblMainUIOpacity);
    this.tabPage1.Controls.Add(this.oHideAppHotkeyCtrl);
    this.tabPage1.Location=new System.Drawing.Point(4,22);
    this.tabPage1.Name="tabPage1";
    this.tabPage1.Padding=new System.Windows.Forms.Padding(3);
    this.tabPage1.Size=new System.Drawing.Size(332,311);
    this.tabPage1.TabIndex=0;
    this.tabPage1.Text="基本设置";
    this.tabPage1.UseVisualStyleBackColor=true;
    this.oHideAppHotkeyCtrl.Hotkey=System.Windows.Forms.Keys.None;
    this.oHideAppHotkeyCtrl.HotkeyModifiers=System.Windows.Forms.Keys.Q | System.Windows.Forms.Keys.Control;
    this.oHideAppHotkeyCtrl.Location=new System.Drawing.Point(76,85);
    this.oHideAppHotkeyCtrl.Name="oHideAppHotkeyCtrl";
    this.oHideAppHotkeyCtrl.Size=new System.Drawing.Size(238,20);
    this.oHideAppHotkeyCtrl.TabIndex=4;
    this.oHideAppHotkeyCtrl.Text="None";
    this.tabPage2.Controls.Add(this.btnRefresh);
    this.tabPage2.Controls.Add(this.btnSaveExtTool);
    this.tabPage2.Controls.Add(this.label3);
    this.tabPage2.Controls.Add(this.lvProcessList);
    this.tabPage2.Location=new System.Drawing.Point(4,22);
    this.tabPage2.Name="tabPage2";
    this.tabPage2.Padding=new System.Windows.Forms.Padding(3);
    this.tabPage2.Size=new System.Drawing.Size(332,311);
    this.tabPage2.TabIndex=1;this.tabPage2.Text="看盘外挂";
    this.tabPage2.UseVisualStyleBackColor=true;
    this.btnRefresh.Location=new System.Drawing.Point(158,278);
    this.btnRefresh.Name="btnRefresh";
    this.btnRefresh.Size=new System.Drawing.Size(75,23);
    this.btnRefresh.TabIndex=7;
    this.btnRefresh.Text="刷新";
    this.btnRefresh.UseVisualStyleBackColor=true;
    this.btnRefresh.Click+=new System.EventHandler(btnRefresh_Click);
    this.btnSaveExtTool.Location=new System.Drawing.Point(239,278);
    this.btnSaveExtTool.Name="btnSaveExtTool";
    this.btnSaveExtTool.Size=new System.Drawing.Size(75,23);
    this.btnSaveExtTool.TabIndex=6;
    this.btnSaveExtTool.Text="确定";
    this.btnSaveExtTool.UseVisualStyleBackColor=true;
    this.btnSaveExtTool.Click+=new System.EventHandler(btnSaveExtTool_Click);
    this.label3.AutoSize=true;
    this.label3.Location=new System.Drawing.Point(21,283);
    this.label3.Name="label3";
    this.label3.Size=new System.Drawing.Size(79,13);this.label3.TabIndex=5;
    this.label3.Text="双击激活窗口";
    this.lvProcessList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[3]{this.columnHeaderPID,this.columnHeaderTitle,this.columnHeaderProcName});
    this.lvProcessList.FullRowSelect=true;
    this.lvProcessList.HideSelection=false;
    this.lvProcessList.Location=new System.Drawing.Point(11,12);
    this.lvProcessList.Name="lvProcessList";
    this.lvProcessList.Size=new System.Drawing.Size(308,256);
    this.lvProcessList.TabIndex=2;
    this.lvProcessList.UseCompatibleStateImageBehavior=false;
    this.lvProcessList.View=System.Windows.Forms.View.Details;
    this.lvProcessList.DoubleClick+=new System.EventHandler(lvProcessList_DoubleClick);
    this.columnHeaderPID.Text="PID";
    this.columnHeaderPID.Width=45;
    this.columnHeaderTitle.Text="窗口标题";
    this.columnHeaderTitle.Width=245;
    this.columnHeaderProcName.Width=0;
    this.tabPage3.Controls.Add(this.btnClear);
    this.tabPage3.Controls.Add(this.cbClearExtTool);
    this.tabPage3.Controls.Add(this.cbClearUserData);
    this.tabPage3.Controls.Add(this.cbClearStockData);
    this.tabPage3.Location=new System.Drawing.Point(4,22);
    this.tabPage3.Name="tabPage3";
    this.tabPage3.Size=new System.Drawing.Size(332,311);
    this.tabPage3.TabIndex=2;this.tabPage3.Text="清除缓存";
    this.tabPage3.UseVisualStyleBackColor=true;
    this.btnClear.Location=new System.Drawing.Point(239,278);
    this.btnClear.Name="btnClear";
    this.btnClear.Size=new System.Drawing.Size(75,23);this.btnClear.TabIndex=13;
    this.btnClear.Text="确定";
    this.btnClear.UseVisualStyleBackColor=true;
    this.btnClear.Click+=new System.EventHandler(btnClear_Click);
    this.cbClearExtTool.AutoSize=true;
    this.cbClearExtTool.Location=new System.Drawing.Point(84,164);
    this.cbClearExtTool.Name="cbClearExtTool";
    this.cbClearExtTool.Size=new System.Drawing.Size(134,17);
    this.cbClearExtTool.TabIndex=12;
    this.cbClearExtTool.Text="清除缓存的看盘外挂";
    this.cbClearExtTool.UseVisualStyleBackColor=true;
    this.cbClearUserData.AutoSize=true;
    this.cbClearUserData.Location=new System.Drawing.Point(84,124);
    this.cbClearUserData.Name="cbClearUserData";
    this.cbClearUserData.Size=new System.Drawing.Size(134,17);
    this.cbClearUserData.TabIndex=11;
    this.cbClearUserData.Text="清除缓存的用户数据";
    this.cbClearUserData.UseVisualStyleBackColor=true;
    this.cbClearStockData.AutoSize=true;
    this.cbClearStockData.Location=new System.Drawing.Point(84,84);
    this.cbClearStockData.Name="cbClearStockData";
    this.cbClearStockData.Size=new System.Drawing.Size(134,17);
    this.cbClearStockData.TabIndex=10;
    this.cbClearStockData.Text="清除缓存的预警数据";
    this.cbClearStockData.UseVisualStyleBackColor=true;
    this.AutoScaleDimensions=new System.Drawing.SizeF(6,13);this.AutoScaleMode=System.Windows.Forms.AutoScaleMode.Font;
    this.ClientSize=new System.Drawing.Size(364,369);
    this.Controls.Add(this.tabOptions);
    this.FormBorderStyle=System.Windows.Forms.FormBorderStyle.FixedSingle;
    this.Icon=((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
    this.MaximizeBox=false;
    this.MinimizeBox=false;this.Name="frmOptions";
    this.ShowIcon=false;
    this.ShowInTaskbar=false;
    this.StartPosition=System.Windows.Forms.FormStartPosition.CenterScreen;
    this.Text="系统选项";
    this.Load+=new System.EventHandler(frmOptions_Load);
    this.FormClosed+=new System.Windows.Forms.FormClosedEventHandler(this.frmOptions_FormClosed);
    ((System.ComponentModel.ISupportInitialize)(this.tbMainUIOpacity)).EndInit();
    this.tabOptions.ResumeLayout(false);
    this.tabPage1.ResumeLayout(false);
    this.tabPage1.PerformLayout();
    this.tabPage2.ResumeLayout(false);
    this.tabPage2.PerformLayout();
    this.tabPage3.ResumeLayout(false);
    this.tabPage3.PerformLayout();
    this.ResumeLayout(false);
}
#region 单实例窗体构造
/// <summary>
/// A closed modeless form is disposed, so the next call builds a fresh one whose Load rereads
/// prefs.
/// </summary>
public static frmOptions getInstance() {
        if (_instance == null || _instance.IsDisposed)
            _instance = new frmOptions();
        return _instance;
    }
public frmOptions()
{
InitializeComponent();
}
#endregion
/// <summary>
/// Calls Show only on the first display; when already visible, the form is brought to the front
/// instead.
/// </summary>
public void doShow(IWin32Window window) {
        if (Visible == false) {
            Show(window);
        } else {
            Activate();
        }
    }

    /// <summary>
    /// Setting Value raises ValueChanged, so the label and main window opacity match the saved
    /// value; prefs.opacity must lie within 1 to 100 or TrackBar throws.
    /// </summary>
    private void frmOptions_Load(object sender, EventArgs e) {
        tbMainUIOpacity.Value = AppManager.prefs.opacity;
        oDisableNotification.Checked = AppManager.prefs.isHideNotification;

        oHideAppHotkeyCtrl.Hotkey = (Keys) AppManager.prefs.hideAppHotkey;
        oHideAppHotkeyCtrl.HotkeyModifiers = (Keys) AppManager.prefs.hideAppHotkeyModifiers;
    }

    private void tbMainUIOpacity_ValueChanged(object sender, EventArgs e) {
        lblMainUIOpacity.Text = string.Format("({0}/100)", tbMainUIOpacity.Value);
        // For example, a value of 75 gives opacity 0.75.
        AppManager.MainUI.Opacity = tbMainUIOpacity.Value / 100.0;
    }

    private void btnOK_Click(object sender, EventArgs e) {
        AppManager.prefs.opacity = tbMainUIOpacity.Value;
        AppManager.prefs.hideAppHotkey = (int)oHideAppHotkeyCtrl.Hotkey;
        AppManager.prefs.hideAppHotkeyModifiers = (int)oHideAppHotkeyCtrl.HotkeyModifiers;
        AppManager.prefs.isHideNotification = oDisableNotification.Checked;
        AppManager.prefs.save();
        // Set before Close so that FormClosed can tell a save from a cancel.
        DialogResult = DialogResult.OK;
        Close();
    }

    private void frmOptions_FormClosed(object sender, FormClosedEventArgs e) {
        // Undoes the live preview when the dialog was not confirmed.
        if(DialogResult != DialogResult.OK)
            AppManager.MainUI.Opacity = AppManager.prefs.opacity/100.0;
    }

    private void tabOptions_Selected(object sender, TabControlEventArgs e) {
        // Index 1 is the process list tab, refreshed on every visit.
        if (e.TabPageIndex == 1) {
            btnRefresh_Click(null, null);
        }
    }

    private void btnRefresh_Click(object sender, EventArgs e) {
        lvProcessList.Items.Clear();
        foreach (Process proc in Process.GetProcesses()) {
            // Lists only processes whose main window is visible; the handle is narrowed to int for
            // the call.
            if (AppManager.IsWindowVisible((int)proc.MainWindowHandle)!=0) {
                ListViewItem item = lvProcessList.Items.Add(proc.Id.ToString());
                item.Tag = proc.MainWindowHandle;
                // Matching process names or window titles are shown in red.
                if (proc.ProcessName.Equals("TdxW", StringComparison.OrdinalIgnoreCase) ||
                    proc.ProcessName.Equals("hexin", StringComparison.OrdinalIgnoreCase) ||
                    proc.ProcessName.Equals("dzh2", StringComparison.OrdinalIgnoreCase) ||
                    proc.MainWindowTitle.Contains("证券") ||
                    proc.MainWindowTitle.Contains("行情") ||
                    proc.MainWindowTitle.Contains("股票")) {
                    item.ForeColor = Color.Red;
                }
                // Falls back to the process name when the title is empty; the third column always
                // holds the name.
                if (proc.MainWindowTitle != "")
                    item.SubItems.Add(proc.MainWindowTitle);
                else
                    item.SubItems.Add(proc.ProcessName);
                item.SubItems.Add(proc.ProcessName);
            }
        }
    }

    private void btnSaveExtTool_Click(object sender, EventArgs e) {
        if (lvProcessList.SelectedItems.Count == 0) return;
        // Stores the process name, not the PID or handle.
        AppManager.prefs.extTool = lvProcessList.SelectedItems[0].SubItems[2].Text;
        AppManager.prefs.save();
        MessageBox.Show("数据保存成功");
    }

    private void lvProcessList_DoubleClick(object sender, EventArgs e) {
        if (lvProcessList.SelectedItems.Count == 0) return;
        // Tag holds the IntPtr handle stored by btnRefresh_Click.
        AppManager.SwitchToThisWindow((IntPtr)lvProcessList.SelectedItems[0].Tag, true);
    }

    private void btnClear_Click(object sender, EventArgs e) {
        if (cbClearStockData.Checked) {
            SQLiteProvider.getInstance().executeSQL("delete from MessageRecord");
        }
        if (cbClearUserData.Checked) {
            SQLiteProvider.getInstance().executeSQL("delete from LoginUser");
        }
        // Clears both the in-memory value and the stored column.
        if (cbClearExtTool.Checked) {
            AppManager.prefs.extTool = "";
            SQLiteProvider.getInstance().executeSQL("update sysconfig set ext_tool=''");
        }
        // Shown even when no box is checked.
        MessageBox.Show("数据清除成功");
    }

}
}
