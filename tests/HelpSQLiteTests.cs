/*
 * Runs Help_SQLite's batch and single-statement ExecuteNonQuery overloads against a fresh database
 * file per test instance, checking the affected counts and the rows left behind.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;
using MiroLin.LORVALIA;
using Xunit;

namespace MiroLin.Tests
{
    /// <summary>Help_SQLite's batch and single-statement helpers on a scratch database.</summary>
    public class HelpSQLiteTests : IDisposable
    {
        /// <summary>
        /// A GUID file name under a temp subfolder gives each test instance its own database;
        /// Dispose deletes only the file.
        /// </summary>
        readonly string db = Path.Combine(Path.GetTempPath(), "mirolin-tests", Guid.NewGuid().ToString("N") + ".db");

        public HelpSQLiteTests()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(db));
            Help_SQLite.ExecuteNonQuery("create table t(k int, v text)", db);
        }

        public void Dispose() { File.Delete(db); }

        /// <summary>
        /// Builds two inserts with positional ? parameters, using keys k and k+1 with values v1 and
        /// v2. So Inserts(1, "a", "b") adds 1a and 2b.
        /// </summary>
        static List<Mdl_SqlAndParam> Inserts(int k, string v1, string v2)
        {
            return new[] { v1, v2 }.Select((v, i) => new Mdl_SqlAndParam
            {
                sql = "insert into t values(?,?)",
                ary_param = new[] { new SQLiteParameter { Value = k + i }, new SQLiteParameter { Value = v } }
            }).ToList();
        }

        string Rows()
        {
            // k||v concatenates key and value per row, ordered by key.
            return string.Join(",", Help_SQLite.ExecuteDataTable("select k||v from t order by k", db).AsEnumerable().Select(r => r[0]));
        }

        [Fact]
        public void BatchesBindEachStatementsOwnParametersAndASingleStatementOpensItsConnection()
        {
            // With a file path, the batch reports both inserts.
            Assert.Equal(2, Help_SQLite.ExecuteNonQuery(Inserts(1, "a", "b"), db));
            using (SQLiteConnection con = Help_SQLite.GetSQLiteConnection(db))
            {
                Assert.Equal(2, Help_SQLite.ExecuteNonQuery(Inserts(3, "c", "d"), con));
                // The connection is closed before the single-statement call, which must still
                // succeed and report one row. Named @ parameters are used here instead of ?.
                con.Close();
                Assert.Equal(1, Help_SQLite.ExecuteNonQuery(new StringBuilder("insert into t values(@k,@v)"), con, new SQLiteParameter("@k", 5), new SQLiteParameter("@v", "e")));
            }
            Assert.Equal("1a,2b,3c,4d,5e", Rows());
        }
    }
}
