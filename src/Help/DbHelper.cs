/*
 * Thin wrappers over Help_SQLite that run SQL against the database file given by path. One returns
 * the first cell as text, one returns a DataTable, and one returns a DataTable with any failure
 * logged instead of thrown.
 */
using System;
using System.Data;
using MiroLin;
using MiroLin.LORVALIA;

namespace MiroLinPlugIn.Help
{
    /// <summary>
    /// 数据库访问的简便方法
    /// </summary>
    public class DbHelper
    {
        /// <summary>
        /// 执行SQL，返回第一行第一列的文本；查询无结果时返回""
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <param name="dbPath">数据库文件路径</param>
        public static string GetDbScalar(string sql, string dbPath)
        {
            // Convert.ToString gives "" for both null and DBNull, so a query with no row and a
            // NULL first cell read the same.
            return Convert.ToString(Help_SQLite.ExecuteScalar(sql, dbPath));
        }

        /// <summary>
        /// 执行SQL，返回数据表
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <param name="dbPath">数据库文件路径</param>
        public static DataTable GetDbDataTable(string sql, string dbPath)
        {
            return Help_SQLite.ExecuteDataTable(sql, dbPath);
        }

        /// <summary>
        /// 执行SQL，返回数据表（调用方不传密码）；出错不抛出，记录日志并返回null
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <param name="dbPath">数据库文件路径</param>
        public static DataTable GetDbDataTableNotPass(string sql, string dbPath)
        {
            try
            {
                return Help_SQLite.ExecuteDataTable(sql, dbPath);
            }
            catch (Exception ex)
            {
                // Callers must test for null, which here stands for any failure, including a bad
                // path or bad SQL.
                Help_WriteLog.GetInstance().WriteError(ex.Message, dbPath);
                return null;
            }
        }
    }
}
