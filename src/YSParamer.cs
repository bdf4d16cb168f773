/*
 * A single shared instance that holds application values and runs ledger lookups against the
 * current account database, whose path comes from RibbonMiroLin.dbPathFile. A subject name is
 * turned into its code, then into the comma-separated ids of every detail subject whose code
 * starts with it. Those ids feed GetSubBa for balances or GetDebCre for period debit or credit
 * totals, and both divide their sums by MoneyTime. ProEndDate and UserName are read from other
 * databases and cached in fields.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows.Forms;
using MiroLinPlugIn.Help;
using MiroLin.LORVALIA;
using System.Data.SQLite;
namespace MiroLin
{
    public class YSParamer
    {
        /// <summary>
        /// Whatever object is assigned here receives every ShowMsg call; until it is set, messages
        /// are dropped.
        /// </summary>
        public RibbonMiroLin MainRib;

        private static YSParamer yp = null;
        private string appName = "悦审软件";
        private YSParamer() { }
        /// <summary>
        /// 返回单例
        /// </summary>
        /// <returns>单例</returns>
        public static YSParamer GetInstance()
        {
            // The private constructor makes this the only way to get an instance; it is created on
            // the first call and reused afterwards.
            if (yp == null)
            {
                yp = new YSParamer();
            }
            return yp;
        }
        public string AppName
        {
            get { return appName; }
        }

        /// <summary>
        /// 显示信息
        /// </summary>
        /// <param name="msg"></param>
        public void ShowMsg(string msg)
        {
            if (MainRib == null) return;
            MainRib.ShowMsg(msg);
        }
        /// <summary>
        /// Null means the date has not been loaded yet; once loaded, the getter returns the cached
        /// value and never queries again.
        /// </summary>
        private DateTime? proEndDate = null;
        public DateTime ProEndDate
        {
            get
            {
                if (proEndDate == null)
                {
                    // Convert.ToDateTime turns a null result, such as an empty table, into
                    // DateTime.MinValue, and that value is then cached; a SQL NULL enddate makes
                    // the conversion throw instead.
                    proEndDate = Convert.ToDateTime(Help_SQLite.ExecuteScalar("select enddate from Pro_auditProject", RibbonMiroLin.dbPathAdt));
                }
                return proEndDate.Value;
            }
        }
        /// <summary>
        /// 当前账套的数据库路径
        /// </summary>
        public string ActDbPath
        {
            get
            {
                return RibbonMiroLin.dbPathFile;
            }
        }

        
        public string MoneyTime
        {
            get
            {
                // A constant text that the SQL in GetSubBa and GetDebCre uses as the divisor for
                // every sum.
                return "100";
            }
        }
        /// <summary>
        /// 以Year,Month获取执行期间ID
        /// </summary>
        /// <param name="year">年份</param>
        /// <param name="mon">月份</param>
        /// <returns>PeriodID</returns>
        public int GetPeriodID_act(int year, int mon)
        {
            // Looks up the period by year and month in BD_Period. A missing row, a SQL NULL or an
            // empty value raises an exception naming the year and month, so callers never get a
            // default ID.
            object o = MiroLinPlugIn.Help.DbHelper.GetDbScalar(string.Format("select periodid from BD_Period where year={0} and period={1}",year,mon), ActDbPath);
            if (o == null || Convert.IsDBNull(o) || o.Equals(""))
            {
                throw new Exception(string.Format("账套不存在的期间：{0}年{1}月",year,mon));
            }
            return Convert.ToInt32(o);
        }

        /// <summary>
        /// 以YYYYMM的格式获取期间ID
        /// </summary>
        /// <param name="yearMon">期间ID字符串</param>
        /// <returns>PeriodID</returns>
        public int GetPeriodID_act(string yearMon)
        {
            // Reads characters 0 to 3 as the year and 4 to 5 as the month, so "YYYYMM" splits into
            // YYYY and MM. A string shorter than six characters throws from Substring, and
            // non-digit text throws from Convert.ToInt32.
            return GetPeriodID_act(Convert.ToInt32(yearMon.Substring(0, 4)), Convert.ToInt32(yearMon.Substring(4, 2)));
        }

        /// <summary>
        /// 以科目名称获取科目的实用性数据(借贷方，发生额，余额类都支持)
        /// </summary>
        /// <param name="subName">科目名称</param>
        /// <param name="bpid">开始期间ID</param>
        /// <param name="epid">结束期间ID</param>
        /// <param name="dType">余额方向</param>
        /// <returns>数据</returns>
        public decimal GetSubJEByName(string subName, int bpid, int epid, FormSubjectData.SubDataType dType)
        {
            // The name is trimmed before the lookup; only the first matching row is used, and its
            // isdebit value later chooses the balance direction.
            DataTable dtSub = Help_SQLite.ExecuteDataTable("select subcode,isdebit from bd_subject where name=@name", ActDbPath, new SQLiteParameter("@name", subName.Trim()));
            string Subcode = null;
            if (dtSub.Rows.Count > 0) Subcode = Convert.ToString(dtSub.Rows[0]["subcode"]);
            if (string.IsNullOrWhiteSpace(Subcode)) throw new Exception("未找到指定科目：" + subName);
            // A prefix match on subcode: code '1002' selects detail subjects coded '1002',
            // '100201', '100202' and so on, but only rows with isdetail=1.
            DataTable dtSubIDs = DbHelper.GetDbDataTable(string.Format("select subjectid from bd_subject where substr(subcode,1,length('{0}'))='{0}' and isdetail=1", Subcode), ActDbPath);
            if (dtSubIDs.Rows.Count == 0) throw new Exception("未找到明细科目");
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Builds an id list such as "12,15,18" for the IN clauses used by GetSubBa and
            // GetDebCre.
            foreach (DataRow row in dtSubIDs.Rows)
            {
                if (sb.Length > 0) sb.Append(",");
                sb.Append(row["subjectid"]);
            }
            string _msg = null;
            decimal value = 0M;
            switch (dType)
            {
                // QC passes bpid with a strict comparison, so it sums every entry before the start
                // period; QM passes epid and includes that period. Deb and Cre total one side from
                // bpid through epid, and the _msg output is not used.
                case FormSubjectData.SubDataType.QC:
                    value = GetSubBa(sb.ToString(), Convert.ToInt32(dtSub.Rows[0]["isdebit"]), bpid, false, out _msg);
                    break;
                case FormSubjectData.SubDataType.QM:
                    value = GetSubBa(sb.ToString(), Convert.ToInt32(dtSub.Rows[0]["isdebit"]), epid, true, out _msg);
                    break;
                case FormSubjectData.SubDataType.Deb:
                    value = GetDebCre(sb.ToString(), bpid, epid, true, out _msg);
                    break;
                case FormSubjectData.SubDataType.Cre:
                    value = GetDebCre(sb.ToString(), bpid, epid, false, out _msg);
                    break;
                default:
                    throw new Exception("暂不支持获取此类型数据");
            }
            return value;
        }

        /// <summary>
        /// 以科目名称获取科目ID
        /// </summary>
        /// <param name="subName">科目名称</param>
        /// <returns>科目的ID集合的字符串以逗号分隔</returns>
        public string GetSubIDByName(string subName)
        {
            // Follows the same name-to-ids path as GetSubJEByName, but when no detail subject
            // matches it returns "" instead of throwing.
            object oSubcode = Help_SQLite.ExecuteScalar("select subcode from bd_subject where name=@name", ActDbPath, new SQLiteParameter("@name", subName.Trim()));
            string Subcode = Convert.ToString(oSubcode);
            if (string.IsNullOrWhiteSpace(Subcode)) throw new Exception("未找到指定科目：" + subName);
            DataTable dtSubIDs = DbHelper.GetDbDataTable(string.Format("select subjectid from bd_subject where substr(subcode,1,length('{0}'))='{0}' and isdetail=1", Subcode), ActDbPath);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (DataRow row in dtSubIDs.Rows)
            {
                if (sb.Length > 0) sb.Append(",");
                sb.Append(row["subjectid"]);
            }
            return sb.ToString();
        }
        /// <summary>
        /// 获取科目的余额
        /// </summary>
        /// <param name="_subids">科目IDs</param>
        /// <param name="isdeb">余额方向</param>
        /// <param name="actPID">执行期间ID</param>
        /// <param name="IsEnd">包含本年</param>
        /// <param name="_msg"></param>
        /// <returns></returns>
        public decimal GetSubBa(string _subids, int isdeb, int actPID,bool IsEnd, out string _msg)
        {
            decimal value = 0; 
            // The detail-subject ids are first copied into temp.sub_t, and the SELECT in the same
            // command text filters entries through that table.
            string ezSql = "create table temp.sub_t as select subjectid from bd_subject where isdetail=1 and subjectid in (" + _subids + ");";
            // Sums every entry with periodid below actPID, or up to and including it when IsEnd is
            // true; for example, actPID 5 covers periods 1 to 4, or 1 to 5. isdeb=1 gives debit
            // minus credit and any other value gives credit minus debit, and the result is divided
            // by MoneyTime.
            ezSql += string.Format("select (case when {0}=1 then sum(debit)-sum(credit) else  sum(credit)-sum(debit) end)/" + MoneyTime + " from bd_creditem ci left join bd_cred c on ci.credid=c.credid where subjectid in (select subjectid from sub_t) and periodid<{1}{2} ", isdeb, (IsEnd? "=" : ""), actPID);
            object o = DbHelper.GetDbScalar(ezSql, ActDbPath);
            string temp = Convert.ToString(o);
            // No matching entries give a NULL sum, which converts to an empty string and leaves
            // the value at 0.
            if (!string.IsNullOrWhiteSpace(temp))
            {
                value = Convert.ToDecimal(temp);
            }
            _msg = "OK";
            return value;
        }

        /// <summary>
        /// 获取科目的借贷发生额
        /// </summary>
        /// <param name="_subids">科目IDs</param>
        /// <param name="sPID">开始期间ID</param>
        /// <param name="ePID">结束期间ID</param>
        /// <param name="IsDeb">借方</param>
        /// <param name="_msg">信息</param>
        /// <returns></returns>
        public decimal GetDebCre(string _subids, int sPID, int ePID, bool IsDeb, out string _msg)
        {
            decimal value = 0; 
            string ezSql = "create table temp.sub_t as select subjectid from bd_subject where isdetail=1 and subjectid in (" + _subids + ");";
            // Sums the debit column when IsDeb is true and the credit column otherwise, for
            // periods sPID through ePID inclusive, divided by MoneyTime. The path overload of
            // ExecuteScalar opens a new connection on each call, so the temp table exists only for
            // that call.
            string sqlRun = string.Format("select sum({0})/{3} from bd_creditem ci left join bd_cred c on ci.credid=c.credid where subjectid in (select subjectid from sub_t) and periodid between {1} and {2} ", IsDeb ? "debit" : "Credit", sPID, ePID, MoneyTime);
            object o = Help_SQLite.ExecuteScalar(ezSql + sqlRun, ActDbPath);
            // With no matching entries the sum is SQL NULL, which arrives as DBNull, so the value
            // stays 0.
            if (o != null && !Convert.IsDBNull(o))
            {
                value = Convert.ToDecimal(o);
            }
            _msg = "OK";
            return value;
        }
        private string userName = null;
        /// <summary>
        /// 当前登录人姓名
        /// </summary>
        public string UserName
        {
            get
            {
                // The query is repeated while the cached name is null or whitespace, so an empty
                // result is never kept; Convert.ToString turns a null scalar into an empty string.
                if (string.IsNullOrWhiteSpace(userName))
                {
                    // Reads the name from the first row that joins Registration to employee in the
                    // RibbonMiroLin.dbPathServer database.
                    userName = Convert.ToString(Help_SQLite.ExecuteScalar("select name from Registration a left join employee b on a.employeeid=b.employeeid", RibbonMiroLin.dbPathServer));
                }
                return userName;
            }
        }
    }
}
