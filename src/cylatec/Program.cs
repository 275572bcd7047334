/*
 * Sets up the database and preferences, then runs the login window as its own message loop. It
 * opens the main window only if the login set m_Jid, and closes the database after the last window
 * ends.
 */
using System;
using System.Windows.Forms;
using org.rendarex.db;

namespace cylatec
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            AppManager.init();

            frmLogin login = new frmLogin();
            Application.Run(login);
            // 登录成功时 m_Jid 已设置
            if (login.m_Jid != null)
            {
                Application.Run(AppManager.createMainUI());
            }

            SQLiteProvider.getInstance().closeDatabase();
        }
    }
}
