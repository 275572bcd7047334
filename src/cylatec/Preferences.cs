/*
 * Keeps the program's options in memory and in the sysconfig table. load reads the first row into
 * the fields, creating a row from the column defaults when the table is empty. save writes the
 * fields back.
 */
using System;
using System.Data.SQLite;
using org.rendarex.db;

namespace cylatec
{
    /// <summary>
    /// 系统配置，保存在 sysconfig 表的唯一一行中
    /// </summary>
    public class Preferences
    {
        public int opacity;
        public bool isHideNotification;
        public int hideAppHotkey;
        public int hideAppHotkeyModifiers;
        public string extTool;

        public static Preferences load()
        {
            Preferences prefs = new Preferences();
            SQLiteDataReader reader = SQLiteProvider.getInstance().ExecuteReader("select * from sysconfig");
            bool found = reader.Read();
            if (found)
            {
                prefs.opacity = Convert.ToInt32(reader["opacity"]);
                prefs.isHideNotification = Convert.ToInt32(reader["hide_notification"]) != 0;
                prefs.hideAppHotkey = Convert.ToInt32(reader["hide_app_hotkey"]);
                prefs.hideAppHotkeyModifiers = Convert.ToInt32(reader["hide_app_hotkey_modifiers"]);
                // A NULL ext_tool, as save writes when extTool is null, reads back as an empty
                // string.
                prefs.extTool = reader["ext_tool"].ToString();
            }
            reader.Close();
            reader.Dispose();

            // The reader is closed before the insert, and the second call then finds the new row:
            // opacity 100, notifications shown and Ctrl+Q as the key.
            if (!found)
            {
                SQLiteProvider.getInstance().executeSQL("insert into sysconfig default values");
                return load();
            }
            return prefs;
        }

        public void save()
        {
            // With no where clause every row is updated; load adds a row only when none exists.
            SQLiteProvider.getInstance().executeSQL("update sysconfig set opacity=@opacity, hide_notification=@hide, hide_app_hotkey=@hotkey, hide_app_hotkey_modifiers=@modifiers, ext_tool=@tool",
                new SQLiteParameter("@opacity", opacity),
                new SQLiteParameter("@hide", isHideNotification ? 1 : 0),
                new SQLiteParameter("@hotkey", hideAppHotkey),
                new SQLiteParameter("@modifiers", hideAppHotkeyModifiers),
                new SQLiteParameter("@tool", extTool));
        }
    }
}
