/*
 * Static wrappers around System.Data.SQLite for running SQL against password-protected database
 * files. GetSQLiteConnection builds connections with RibbonMiroLin.dbPass as the password. Most
 * query helpers come in pairs: one takes a caller-owned connection, opens it if closed and leaves
 * it open, and the other takes a file path, opens its own connection and disposes it before
 * returning. PrepareCommand does the shared setup for the single-command helpers. The batch
 * ExecuteNonQuery overloads run all their statements in one transaction that commits only if every
 * statement succeeds. EncryptDB and UnEncryptDB add or remove the password on a file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SQLite;
using System.Data.OleDb;

namespace MiroLin.LORVALIA
{
    public class Help_SQLite
    {
        /// <summary>
        /// Static, so whatever connection is placed here is shared across the whole process; it
        /// starts null.
        /// </summary>
        public static SQLiteConnection con_acc=null;

        /// <summary>
        /// 创建SQLite文件
        /// </summary>
        /// <param name="mFilePath">文件全路径并包含文件名字</param>
        /// <returns>TRUE=成功</returns>
        public static bool CreateSQLiteFile(string mFilePath)
        {
            // Returns true whenever CreateFile does not throw; a failure reaches the caller as an
            // exception, never as false.
            SQLiteConnection.CreateFile(mFilePath); 
            return true;
        }
        #region 数据库加密相关
        /// <summary>
        /// Precondition: the file has no password yet, because this connection string carries none.
        /// After ChangePassword the file opens only with RibbonMiroLin.dbPass, which is the
        /// password GetSQLiteConnection supplies.
        /// </summary>
        public static void EncryptDB(string _path)
        {
            SQLiteConnection con = new SQLiteConnection("Data Source=" + _path + ";Version=3");//   未加密的库不带密码打开
            con.Open();
            con.ChangePassword(RibbonMiroLin.dbPass);//   设置数据库密码
            con.Close();
        }
        /// <summary>
        /// Reverses EncryptDB: the connection is opened with the current password, and
        /// ChangePassword with an empty string then removes the encryption.
        /// </summary>
        public static void UnEncryptDB(string _path)
        {
            SQLiteConnection con = GetSQLiteConnection(_path);
            con.SetPassword(RibbonMiroLin.dbPass);//   设置已有加密数据库密码。
            con.Open();
            con.ChangePassword("");//   设置数据库密码
            con.Close();
        }
        #endregion

        #region 获取SQLite链接

        /// <summary>
        /// 获取SQLite库链接
        /// </summary>
        /// <param name="mFilePath">文件全路径包含文件名字</param>
        /// <returns>返回SQLite连接</returns>
        public static SQLiteConnection GetSQLiteConnection(string mFilePath)
        {
            //数据库文件头部需要添加"Data Source="
            string mDataSource = "Data Source=" + mFilePath + ";Version=3;Password="+RibbonMiroLin.dbPass;
            //创建SQLite连接
            return new SQLiteConnection(mDataSource);
        }
        /// <summary>
        /// Returns exactly what the one-argument GetSQLiteConnection builds: an unopened connection
        /// carrying RibbonMiroLin.dbPass, which the caller must open and dispose.
        /// </summary>
        public static SQLiteConnection GetSQLiteConnection_pwd(string mFilePath)
        {
            return GetSQLiteConnection(mFilePath);
        }
        /// <summary>
        /// Uses the given password instead of RibbonMiroLin.dbPass; for example ("a.db", "x") gives
        /// "Data Source=a.db;Version=3;Password=x". The connection is returned unopened.
        /// </summary>
        public static SQLiteConnection GetSQLiteConnection(string mFilePath,string _pwd)
        {
            string mDataSource = string.Format("Data Source={0};Version=3;Password={1}",mFilePath,_pwd);
            return new SQLiteConnection(mDataSource);
        }
        #endregion
        /// <summary>
        /// Only a Closed connection is opened; any other state, Open or Broken included, is left
        /// alone, so repeated calls on an open connection change nothing.
        /// </summary>
        public static void OpenCon(SQLiteConnection _con)
        {
            if (_con.State == ConnectionState.Closed)
            {
                _con.Open();
            }
        }
        /// <summary>
        /// Shared setup for the single-command helpers: it makes sure the connection is open, binds
        /// the command to it, sets plain-text SQL with a 30-second timeout, and attaches the params
        /// array, a null array adding nothing.
        /// </summary>
        private static void PrepareCommand(SQLiteCommand cmd,SQLiteConnection conn, string cmdText,params object[] p)
        {
            if (!(conn.State == ConnectionState.Open))
            {
                OpenCon(conn);
            }

            // Clearing first stops parameters from an earlier use of the same command from being
            // sent again.
            cmd.Parameters.Clear();
            cmd.Connection = conn; 
            cmd.CommandText = cmdText;
            cmd.CommandType = CommandType.Text;
            cmd.CommandTimeout = 30;
            if (p != null)
            {
                cmd.Parameters.AddRange(p);
            }

        }
        /// <summary>
        /// Counts sqlite_master rows whose type and name match, both compared in lower case, so
        /// ("SUB_T", "TABLE") finds a table created as sub_t. Temporary objects are listed in
        /// sqlite_temp_master, so this does not find them.
        /// </summary>
        public static bool IfExist_SQLite(string name,string type,SQLiteConnection _con)
        {
            bool rGet = false;
            string sql = "SELECT count(*) FROM sqlite_master WHERE lower(type)=lower(@type) AND lower(name)=lower(@name)";
            object o = ExecuteScalar(sql, _con, new SQLiteParameter("@type", type), new SQLiteParameter("@name", name));
            // count(*) always yields a number, so any value above zero means at least one object
            // matched.
            if (Convert.ToInt32(o)> 0)
            {
                rGet = true;
            }
            return rGet;
        }
        #region 执行SQL,返回SQLiteDataReader,DataSet,DataTable
        /// <summary>
        /// 执行SQL语句，返回DataSet数据集
        /// </summary>
        /// <param name="cmdText">sql语句</param>
        /// <param name="p">参数：params SQLiteParameter[]每一个参数使用一个SQLiteParameter</param>
        /// <returns>返回DataSet数据集</returns>
        public static DataSet ExecuteDataset(string cmdText,SQLiteConnection _con, params object[] p)
        {
            // Fills one DataTable per result set the SQL returns. PrepareCommand opens the
            // caller's connection if needed, and it stays open after the adapter finishes.
            DataSet ds = new DataSet();
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                PrepareCommand(cmd, _con, cmdText, p);
                SQLiteDataAdapter miResultados = new SQLiteDataAdapter(cmd);
                miResultados.Fill(ds);
            }
            return ds;
        }

        /// <summary>
        /// 执行SQL语句，返回DataSet数据集
        /// </summary>
        /// <param name="cmdText">sql语句</param>
        /// <param name="mFilePath">文件全路径并包含文件名字</param>
        /// <param name="p">参数：params SQLiteParameter[]每一个参数使用一个SQLiteParameter</param>
        /// <returns>返回DataSet数据集</returns>
       public static DataSet ExecuteDataset(string cmdText,string mFilePath, params object[] p)
        {
            // Uses a private connection that the using block disposes after Fill has copied every
            // row into memory, so the returned DataSet does not need the connection.
            DataSet ds = new DataSet();
            SQLiteCommand cmd = new SQLiteCommand();
            using (SQLiteConnection conn = GetSQLiteConnection(mFilePath))
            {
                PrepareCommand(cmd, conn, cmdText, p);
                SQLiteDataAdapter miResultados = new SQLiteDataAdapter(cmd);
                miResultados.Fill(ds);
            }

            return ds;
        }

        /// <summary>
        /// 执行SQL语句，返回DataTable数据表
        /// </summary>
        /// <param name="cmdText">sql语句</param>
        /// <param name="p">参数：params SQLiteParameter[]每一个参数使用一个SQLiteParameter</param>
        /// <returns>返回DataTable数据表</returns>
        public static DataTable ExecuteDataTable(string cmdText, SQLiteConnection conn,params object[] p)
        {
            // Fill into a single DataTable loads only the first result set; the caller's
            // connection stays open afterwards.
            DataTable dataTable = new DataTable();
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                PrepareCommand(cmd, conn, cmdText, p);
                SQLiteDataAdapter sda = new SQLiteDataAdapter(cmd);
                sda.Fill(dataTable);
            }
            return dataTable;
        }

        /// <summary>
        /// 执行带SQL语句，返回DataTable数据表
        /// </summary>
        /// <param name="cmdText">sql语句</param>
        /// <param name="mFilePath">文件全路径包含文件名字</param>
        /// <param name="p">参数：params SQLiteParameter[]每一个参数使用一个SQLiteParameter</param>
        /// <returns>返回DataTable数据表</returns>
        public static DataTable ExecuteDataTable(string cmdText, string mFilePath, params object[] p)
        {
            // Same as the connection overload, but on a private connection that is disposed once
            // the table has been filled.
            DataTable dataTable = new DataTable();
            SQLiteCommand cmd = new SQLiteCommand();
            using (SQLiteConnection conn = GetSQLiteConnection(mFilePath))
            {
                PrepareCommand(cmd, conn, cmdText, p);
                SQLiteDataAdapter sda = new SQLiteDataAdapter(cmd);
                sda.Fill(dataTable);
            }

            return dataTable;
        }
        
        #endregion

        #region 执行SQL，无返回值
        
        /// <summary>
        /// 执行非查询语句(insert,delete,update等),返回影响受影的行数
        /// </summary>
        /// <param name="asql">要执行的数组类型的SQL语句</param>
        /// <param name="_con">数据库连接</param>
        /// <returns>返回受影响的行数</returns>
        public static int ExecuteNonQuery(string[] asql,SQLiteConnection _conn)
        {
            DateTime dtF= DateTime.Now;
            // Runs each string in order on the caller's connection inside one transaction and
            // returns the sum of the affected-row counts; for example, statements that touch 2, 0
            // and 5 rows give 7. The connection is left open.
            int nRow = 0;
            int nTemp=0;
            if (!(_conn.State == ConnectionState.Open))
                OpenCon(_conn);

            // If any statement throws, Commit is skipped and disposing the transaction rolls back
            // the earlier statements too; the exception then reaches the caller.
            using (System.Data.Common.DbTransaction tran = _conn.BeginTransaction())
            {
                using (SQLiteCommand cmd = new SQLiteCommand(_conn))
                {
                    for (int i = 0; i < asql.Length; i++)
                    {
                        // One command object is reused for every statement; only its text changes,
                        // since these strings carry no parameters.
                        cmd.CommandText = asql[i];
                        nTemp = cmd.ExecuteNonQuery();
                        nRow = nRow + nTemp;
                    }
                }
                // Reached only after every statement has succeeded; an empty array commits an
                // empty transaction and returns 0.
                tran.Commit();
            }

            return nRow;
        }

        /// <summary>
        /// 执行非查询语句(insert,delete,update等),返回影响受影的行数
        /// </summary>
        /// <param name="asql">要执行的数组类型的SQL语句</param>
        /// <param name="_dbpath">数据库路径</param>
        /// <returns>返回受影响的行数</returns>
        public static int ExecuteNonQuery(string[] asql, string _dbpath)
        {
            DateTime dtF = DateTime.Now;
            // Same all-or-nothing batch as the connection overload, but on a private connection
            // that is disposed at the end, whether the batch commits or fails.
            int nRow = 0;
            int nTemp = 0;

            using (SQLiteConnection mSQLiteCon = GetSQLiteConnection(_dbpath))
            {
                OpenCon(mSQLiteCon);
                using (System.Data.Common.DbTransaction tran = mSQLiteCon.BeginTransaction())
                {
                    using (SQLiteCommand cmd = new SQLiteCommand(mSQLiteCon))
                    {
                        for (int i = 0; i < asql.Length; i++)
                        {
                            cmd.CommandText = asql[i];
                            nTemp = cmd.ExecuteNonQuery();
                            nRow = nRow + nTemp;
                        }
                    }
                    tran.Commit();
                }
            }
            return nRow;
        }

        /// <summary>
        /// 执行非查询语句(insert,delete,update等),返回受影响的行数
        /// </summary>
        /// <param name="mList">要执行的字符串类型的List</param>
        /// <param name="_dbpath">数据库路径</param>
        /// <returns>返回受影响的行数</returns>
        public static int ExecuteNonQuery(List<string> mList, string _dbpath)
        {
            // Copies the list to an array and reuses the path overload, so the whole list still
            // runs in one transaction.
            return ExecuteNonQuery(mList.ToArray(), _dbpath);
        }

        /// <summary>
        /// 执行非查询语句(insert,delete,update等),返回受影响的行数
        /// </summary>
        /// <param name="mList">要执行的字符串类型的List</param>
        /// <param name="_conn">数据库连接</param>
        /// <returns>返回受影响的行数</returns>
        public static int ExecuteNonQuery(List<string> mList, SQLiteConnection _conn)
        {
            // Copies the list to an array and reuses the connection overload; the caller's
            // connection stays open.
            return ExecuteNonQuery(mList.ToArray(), _conn);
        }
        /// <summary>
        /// 执行非查询语句(insert,delete,update等),返回受影响的行数
        /// </summary>
        /// <param name="mList">要执行的List</param>
        /// <param name="_conn">数据库连接</param>
        /// <returns>返回受影响的行数</returns>
        public static int ExecuteNonQuery(List<Mdl_SqlAndParam> mList, SQLiteConnection _conn)
        {
            // Each item supplies its own SQL and parameters; all items run in one transaction on
            // the caller's connection, and their affected-row counts are summed.
            int nRow = 0;
            int nTemp = 0;
            if (!(_conn.State == ConnectionState.Open))
                OpenCon(_conn);

            using (System.Data.Common.DbTransaction tran = _conn.BeginTransaction())
            {
                using (SQLiteCommand cmd = new SQLiteCommand(_conn))
                {
                    for (int i = 0; i < mList.Count; i++)
                    {
                        cmd.CommandText = mList[i].sql;
                        // Clearing before every item stops values bound for the previous statement
                        // from reaching the next; an item whose ary_param is null runs with no
                        // parameters.
                        cmd.Parameters.Clear();
                        if(mList[i].ary_param!=null)
                            cmd.Parameters.AddRange(mList[i].ary_param);
                        nTemp = cmd.ExecuteNonQuery();
                        nRow = nRow + nTemp;
                    }
                }
                // Reached only if every item succeeded; otherwise disposal rolls all of them back.
                tran.Commit();
            }
            return nRow;
        }
        /// <summary>
        /// 执行非查询语句(insert,delete,update等),返回受影响的行数
        /// </summary>
        /// <param name="mList">要执行的List</param>
        /// <param name="_dbpath">数据库路径</param>
        /// <returns>返回受影响的行数</returns>
        public static int ExecuteNonQuery(List<Mdl_SqlAndParam> mList, string _dbpath)
        {
            // Same per-item parameter handling and single transaction as the connection overload,
            // on a private connection disposed at the end.
            int nRow = 0;
            int nTemp = 0;
            using (SQLiteConnection mSQLiteCon=GetSQLiteConnection(_dbpath))
            {
                OpenCon(mSQLiteCon);
                using (System.Data.Common.DbTransaction tran = mSQLiteCon.BeginTransaction())
                {
                    using (SQLiteCommand cmd = new SQLiteCommand(mSQLiteCon))
                    {
                        for (int i = 0; i < mList.Count; i++)
                        {
                            cmd.CommandText = mList[i].sql;
                            cmd.Parameters.Clear();
                            if (mList[i].ary_param!=null)
                                cmd.Parameters.AddRange(mList[i].ary_param);
                             nTemp = cmd.ExecuteNonQuery();
                            nRow = nRow + nTemp;
                        }
                    }
                    tran.Commit();
                }
            }
            return nRow;
        }
        
        
        /// <summary>
        /// 执行非查询语句(insert,delete,update等),返回受影响的行数
        /// </summary>
        /// <param name="mList">要执行的SQl语句(StringBuilder类)</param>
        /// <param name="p">参数：params SQLiteParameter[]每一个参数使用一个SQLiteParameter</param>
        /// <param name="_con">数据库连接</param>
        /// <returns>返回受影响的行数</returns>
        public static int ExecuteNonQuery(StringBuilder _mList, SQLiteConnection _conn, params object[] p)
        {
            DateTime dtF = DateTime.Now;
            // Sends the whole builder text as one command, which may hold several statements,
            // inside a transaction on the caller's connection. Precondition: the params array must
            // not be null; calling with no extra arguments passes an empty array, which adds
            // nothing.
            int nRow = 0;
            if (!(_conn.State == ConnectionState.Open))
                OpenCon(_conn);
            using (System.Data.Common.DbTransaction tran = _conn.BeginTransaction())
            {
                using (SQLiteCommand cmd = new SQLiteCommand(_conn))
                {
                    cmd.CommandText = _mList.ToString();
                    cmd.Parameters.AddRange(p);
                    // The count returned is what ExecuteNonQuery reports for the whole command
                    // text.
                    nRow = cmd.ExecuteNonQuery();
                }
                tran.Commit();
            }
            return nRow;
        }

        /// <summary>
        /// 执行非查询语句(insert,delete,update等),返回受影响的行数
        /// </summary>
        /// <param name="cmdText">sql语句</param>
        /// <param name="p">参数：params SQLiteParameter[]每一个参数使用一个SQLiteParameter</param>
        /// <param name="_con">数据库连接</param>
        /// <returns>返回受影响的行数</returns>
        public static int ExecuteNonQuery(string cmdText, SQLiteConnection conn, params object[] p)
        {
            // Runs a single command without starting a transaction of its own; the caller's
            // connection stays open.
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                PrepareCommand(cmd, conn, cmdText, p);
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 执行非查询语句(insert,delete,update等),返回受影响的行数
        /// </summary>
        /// <param name="cmdText">sql语句</param>
        /// <param name="mFilePath">文件全路径包含文件名字</param>
        /// <param name="p">参数：params SQLiteParameter[]每一个参数使用一个SQLiteParameter</param>
        /// <returns>返回受影响的行数</returns>
        public static int ExecuteNonQuery(string cmdText, string mFilePath, params object[] p)
        {
            // The affected-row count is read before the using block disposes the connection.
            SQLiteCommand cmd = new SQLiteCommand();
            using (SQLiteConnection conn = GetSQLiteConnection(mFilePath))
            {
                PrepareCommand(cmd, conn, cmdText, p);
                return cmd.ExecuteNonQuery();
            }
        }

        #endregion

        #region 执行SQL语句,返回SQLiteDataReader

        /// <summary>
        /// 执行SQL语句,返回SQLiteDataReader 
        /// </summary>
        /// <param name="cmdText">sql语句</param>
        /// <param name="mFilePath">文件全路径并包含文件名字</param>
        /// <param name="p">参数：params SQLiteParameter[]每一个参数使用一个SQLiteParameter</param>
        /// <returns>返回SQLiteDataReader</returns>
        public static SQLiteDataReader ExecuteReader(string cmdText, string mFilePath, params object[] p)
        {
            // The connection opened here is handed over to the reader:
            // CommandBehavior.CloseConnection closes it when the reader is closed, so callers must
            // close or dispose the reader.
            SQLiteCommand cmd = new SQLiteCommand();
            SQLiteConnection conn= GetSQLiteConnection(mFilePath);
            try
            {
                PrepareCommand(cmd, conn, cmdText, p);
                SQLiteDataReader rdr = cmd.ExecuteReader(CommandBehavior.CloseConnection);  
                return rdr;
            }
            catch (Exception ex)
            {
                // No reader owns the connection when an error occurs, so it is closed here. The
                // SQL and path are logged, and throw; rethrows the original exception with its
                // stack trace intact.
                conn.Close();
                Help_WriteLog.GetInstance().WriteError("Sql:" + cmdText + ";DataPath:" + mFilePath + ";ErrMsg:" + ex.Message, "ExecuteReader查询发生错误");
                throw;
            }
        }

        /// <summary>
        /// 执行SQL语句,返回SQLiteDataReader 
        /// </summary>
        /// <param name="cmdText">sql语句</param>
        /// <param name="_con">数据库连接</param>
        /// <param name="p">参数：params SQLiteParameter[]每一个参数使用一个SQLiteParameter</param>
        /// <returns>返回SQLiteDataReader</returns>
        public static SQLiteDataReader ExecuteReader(string cmdText,SQLiteConnection _con,params object[] p)
        {
            // No CommandBehavior is given, so closing this reader leaves the caller's connection
            // open; the caller still has to close the reader.
            SQLiteCommand cmd = new SQLiteCommand();
            PrepareCommand(cmd, _con, cmdText, p);
            SQLiteDataReader rdr = cmd.ExecuteReader();
            return rdr;            
        }
        #endregion

        #region 返回单个数据值,ExecuteScalar
        /// <summary>
        /// 执行SQL语句,返回数据集的第一行的第一列的值
        /// </summary>
        /// <param name="cmdText">sql语句</param>
        /// <param name="_con">数据库连接</param>
        /// <param name="p">参数：params SQLiteParameter[]每一个参数使用一个SQLiteParameter</param>
        /// <returns>返回数据集的第一行的第一列的值,以对象的类型返回</returns>
        public static object ExecuteScalar(string cmdText, SQLiteConnection conn, params object[] p)
        {
            // Returns the first column of the first row: null when the query yields no rows, and
            // DBNull.Value when that value is SQL NULL, so callers convert or check the result.
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                PrepareCommand(cmd, conn, cmdText, p);
                return cmd.ExecuteScalar();
            }
        }
        /// <summary>
        /// 执行SQL语句,返回数据集的第一行的第一列的值 
        /// </summary>
        /// <param name="cmdText">sql语句</param>
        /// <param name="mFilePath">文件全路径并包含文件名字</param>
        /// <param name="p">参数：params SQLiteParameter[]每一个参数使用一个SQLiteParameter</param>
        /// <returns>返回数据集的第一行的第一列的值,以对象的类型返回</returns>
        public static object ExecuteScalar(string cmdText, string mFilePath, params object[] p)
        {
            // The scalar is read into memory before the connection is disposed, so the returned
            // object stays usable after the call.
            SQLiteCommand cmd = new SQLiteCommand();
            using (SQLiteConnection conn = GetSQLiteConnection(mFilePath))
            {
                PrepareCommand(cmd, conn, cmdText, p);
                return cmd.ExecuteScalar();
            }
        }
        #endregion

        #region 执行一条sql语句，返回是否成功
        public static bool ExecuteReturnBool(string sql, string _db)
        {
            // Returns true only when the statement changes at least one row; an UPDATE or DELETE
            // that matches nothing gives false, and errors surface as exceptions.
            bool ret = false;
            using (SQLiteConnection mSQLiteCon = GetSQLiteConnection(_db))
            {
                OpenCon(mSQLiteCon);
                SQLiteCommand cmd = new SQLiteCommand(sql, mSQLiteCon) { CommandType = CommandType.Text };//创建命令
                if (cmd.ExecuteNonQuery() > 0)//SQL语句执行的结果。int类型，影响记录行数
                {
                    ret = true;
                }
                mSQLiteCon.Close();
            }
            return ret;
        }
        #endregion
    }
}
