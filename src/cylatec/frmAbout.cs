/*
 * Builds, in code, a small fixed dialog that shows the product name and the executing assembly's
 * version.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace cylatec
{
    public class frmAbout : Form
    {
        public Label lblProduct;
        public Label lblVersion;
        private Button btnClose;

        public frmAbout()
        {
            lblProduct = new Label();
            lblVersion = new Label();
            btnClose = new Button();

            lblProduct.Location = new Point(20, 20);
            lblProduct.Size = new Size(260, 20);
            lblProduct.Text = AppManager.PRODUCTNAME;
            lblVersion.Location = new Point(20, 50);
            lblVersion.Size = new Size(260, 20);
            lblVersion.Text = "版本 " + Assembly.GetExecutingAssembly().GetName().Version;
            btnClose.Location = new Point(205, 85);
            btnClose.Text = "关闭";
            // The one button is both AcceptButton and CancelButton, so Enter, Esc and a click all
            // close the dialog with DialogResult.OK.
            btnClose.DialogResult = DialogResult.OK;

            Controls.Add(lblProduct);
            Controls.Add(lblVersion);
            Controls.Add(btnClose);
            AcceptButton = btnClose;
            CancelButton = btnClose;
            ClientSize = new Size(300, 120);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            // CenterParent takes effect when the dialog is shown with ShowDialog and an owner.
            StartPosition = FormStartPosition.CenterParent;
            Text = "关于 " + AppManager.PRODUCTNAME;
        }
    }
}
