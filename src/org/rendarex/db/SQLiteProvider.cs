/*
 * Wraps one SQLite connection to data.db in the application directory, shared through the instance
 * that getInstance creates on first use. openDatabase must run first: it opens the connection and
 * binds the reusable command that executeSQL and VACUUM run on. BeginTransaction and Commit keep
 * at most one transaction open. ExecuteReader runs queries on a separate short-lived command.
 */
using System.Data.SQLite;


namespace org.rendarex.db
{
    internal class SQLiteProvider
    {
        public SQLiteProvider()
        {
        }

        public static SQLiteProvider getInstance() {
            // The instance is created on the first call, and later calls return the same object,
            // so every caller shares one connection and any open transaction.
            if (m_sqliteProvider == null)
            {
                m_sqliteProvider = new SQLiteProvider();
            }
            return m_sqliteProvider;
        }

        /// <summary>
        /// 打开数据库，打开后，一切相关的数据操作，都执行在这个数据库上
        /// </summary>
        /// <returns></returns>
        public bool openDatabase()
        {
            connection.ConnectionString = string.Format("Data Source={0}\\data.db", cylatec.AppManager.getAppDir());
            connection.Open();          
            
            m_commander.Connection = connection;
            return true;
        }

        /// <summary>
        /// 关闭数据库
        /// </summary>
        /// <returns></returns>
        public bool closeDatabase()
        {
            // The command is disposed before the connection closes; a new one takes its place, and
            // openDatabase binds it when the database is opened again.
            m_commander.Dispose();          
            m_commander = new SQLiteCommand();
            connection.Close();
            return true;
        }
        /// <summary>
        /// 开始事务
        /// </summary>
        public void BeginTransaction()
        {
            // A call while a transaction is already open does nothing, so repeated calls join the
            // existing transaction and one Commit ends it.
            if (m_transaction == null)
            {
                m_transaction = connection.BeginTransaction();
            }
        }

        /// <summary>
        /// 提交事务
        /// </summary>
        public void Commit()
        {
            if (m_transaction != null)
            {
                m_transaction.Commit();
                // Clearing the field after dispose lets the next BeginTransaction start a fresh
                // transaction. Commit with none open does nothing.
                m_transaction.Dispose();
                m_transaction = null;
            }
        }

        /// <summary>
        /// 执行一个SQL语句的方法，主要用于执行插入，或者删除等操作，可以是没有参数的SQL语句
        /// </summary>
        /// <param name="strSQL"></param>
        /// <returns></returns>
        public bool executeSQL(string strSQL)
        {
            m_commander.CommandText = strSQL;
            m_commander.ExecuteNonQuery();
            return true;
        }

        /// <summary>
        /// 执行一个带参数的SQL语句，值都通过参数传入
        /// </summary>
        public bool executeSQL(string strSQL, params SQLiteParameter[] parameters)
        {
            m_commander.CommandText = strSQL;
            // Clearing first keeps parameters from an earlier call from being sent with this
            // statement.
            m_commander.Parameters.Clear();
            m_commander.Parameters.AddRange(parameters);
            m_commander.ExecuteNonQuery();
            return true;
        }

        /// <summary>
        /// 执行一个SQL语句，用于查询，可以是没有参数的SQL语句
        /// </summary>
        /// <param name="strSQL"></param>
        /// <returns></returns>
        public SQLiteDataReader ExecuteReader(string strSQL)
        {
            SQLiteCommand cmdReader = new SQLiteCommand(strSQL, connection);
            SQLiteDataReader SQLiteReader = cmdReader.ExecuteReader();
            // Disposing the command here leaves the returned reader for the caller, who owns it
            // and must close it.
            cmdReader.Dispose();
            return SQLiteReader;
        }

        /// <summary>
        /// 进行数据库的压缩工作，将数据库的所有删除内容都真正从磁盘删除掉
        /// </summary>
        public void VACUUM()
        {
            // SQLite refuses VACUUM inside an open transaction, so call this after Commit.
            executeSQL("VACUUM");
        }

        private SQLiteConnection connection = new SQLiteConnection();
        private SQLiteCommand m_commander = new SQLiteCommand();
        private static SQLiteProvider m_sqliteProvider = null;
        private SQLiteTransaction m_transaction = null;

    }
}
