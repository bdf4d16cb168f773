/*
 * Pairs one SQL statement with its parameters so the list overloads of Help_SQLite.ExecuteNonQuery
 * can run several parameterised statements in one transaction; a null ary_param means the
 * statement runs with no parameters.
 */
using System.Data.SQLite;

namespace MiroLin
{
    public class Mdl_SqlAndParam
    {
        private string _sql;
        /// <summary>
        /// SQL语句
        /// </summary>
        public string sql
        {
            get { return _sql; }
            set { _sql = value; }
        }
        private SQLiteParameter[] _ary_param;
        /// <summary>
        /// SQL语句的参数
        /// </summary>
        public SQLiteParameter[] ary_param
        {
            get { return _ary_param; }
            set { _ary_param = value; }
        }
    }
}
