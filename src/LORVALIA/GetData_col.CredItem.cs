/*
 * Builds ledger detail rows for one accounting subject over a date range from a SQLite accounts
 * database. Both overloads check the input and turn the subject name into a set of detail subjects
 * whose code starts with that subject's code. They copy the matching voucher lines into temp
 * tables tied to the connection, trim the first and last periods to the requested days, and return
 * the remaining lines joined with their voucher type name. One overload finds the period ids
 * itself from BD_Period. The other takes them from the caller, looks the subject up in a second
 * database, and divides amounts by MoneyTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;

namespace MiroLin.LORVALIA
{
    public partial class GetData_col
    {
        /// <summary>
        /// Finds the period ids itself, so both dates must fall in months that have a BD_Period
        /// row; amounts come back unscaled.
        /// </summary>
        public DataTable GetCredItem(DateTime bDate, DateTime eDate, string subName)
        {
            if (string.IsNullOrWhiteSpace(subName)) throw new Exception("科目名称不能为空");
            if (bDate > eDate)
            { throw new Exception("起始日期必须小于截止日期"); }

            DataTable dt = null;
            using (SQLiteConnection conn = Help_SQLite.GetSQLiteConnection(YSParamer.GetInstance().ActDbPath))
            {
                conn.Open();
                string sql = "select subcode from bd_subject where name=@name";
                // Convert.ToString turns a missing row (null or DBNull) into an empty string,
                // which the next check reports as an unknown subject.
                string subid = Convert.ToString(Help_SQLite.ExecuteScalar(sql,  conn, new object[] { new SQLiteParameter("@name", subName.Trim()) }));
                if (string.IsNullOrWhiteSpace(subid))
                { throw new Exception("未找到对应科目：" + subName); }

                // {0}{2} joins the year and a two-digit month, so 2023-03-15 gives 202303; when
                // both dates share a month the list holds the same value twice, one row comes
                // back, and bpid equals epid.
                sql = "select periodid,year,period from BD_Period where yearPeriod in ({0}{2},{1}{3}) ";
                DataTable dtPeriod = Help_SQLite.ExecuteDataTable(string.Format(sql, bDate.Year, eDate.Year, bDate.Month.ToString("00"), eDate.Month.ToString("00")),
                    conn);
                DataRow[] drs = dtPeriod.Select(string.Format("year={0} and period={1}", bDate.Year, bDate.Month));
                if (drs.Length == 0) { throw new Exception("未找到对应期间：" + bDate.ToString("yyyy-MM")); }
                int bpid = Convert.ToInt32(drs[0]["periodid"]);

                drs = dtPeriod.Select(string.Format("year={0} and period={1}", eDate.Year, eDate.Month));
                if (drs.Length == 0) { throw new Exception("未找到对应期间：" + eDate.ToString("yyyy-MM")); }
                int epid = Convert.ToInt32(drs[0]["periodid"]);

                // The statements depend on each other in list order: subTmp feeds the tmpItm
                // insert, and the deletes work on tmpItm. Tables under temp belong only to this
                // connection and vanish when it closes. The deletes compare two-digit day strings,
                // so with bDate 2023-03-10 a line dated 2023-03-05 gives '05' < '10' and is
                // dropped from the first period. Periods between the first and last are kept
                // whole.
                Help_SQLite.ExecuteNonQuery(new List<string>()
                {
                    "create table temp.subTmp(subjectid int)",
                    string.Format("insert into subTmp select subjectid from bd_subject where substr(subcode,1,length('{0}'))='{0}' and isdetail=1",subid.Replace("'", "''")),
                    //------------新建temp库中的临时表
                    "create table temp.tmpItm(credid int,itemid int,periodid int,billdate varchar(50),credtypeid int,credno varchar(50),debit double,credit double,brief varchar)",

                    "insert into tmpItm select ci.credid,itemid,c.periodid,billdate,c.credtypeid,c.credno,debit,credit,brief from bd_creditem ci left join bd_cred c on ci.credid=c.credid left join bd_subject s on ci.subjectid=s.subjectid "+
                    string.Format("where ci.subjectid in (select subjectid from subTmp) and c.periodid between {0} and {1} ",bpid,epid ),

                    string.Format("delete from tmpItm where strftime('%d',billdate)<'{0}' and periodid={1}",bDate.Day.ToString("00"),bpid),
                    string.Format("delete from tmpItm where strftime('%d',billdate)>'{0}' and periodid={1}",eDate.Day.ToString("00"),epid)
                }, conn);

                // The left join keeps lines that have no matching voucher type, giving them a null
                // name.
                dt = Help_SQLite.ExecuteDataTable("select billdate,debit,credit,brief,credno,ct.name from tmpItm ci left join bd_credType ct on ci.credtypeid=ct.credtypeid",conn);

                conn.Close();
            }

            return dt;
        }

        /// <summary>
        /// 根据页面选择的查询内容返回明细账
        /// </summary>
        /// <param name="bDate">查询开始日期</param>
        /// <param name="eDate">查询截止日期</param>
        /// <param name="bpid">开始会计期间</param>
        /// <param name="epid">截止会计期间</param>
        /// <param name="subName">课目名称</param>
        public DataTable GetCredItem(DateTime bDate, DateTime eDate, int bpid, int epid, string subName)
        {
            if (string.IsNullOrWhiteSpace(subName)) throw new Exception("科目名称不能为空");
            if (bDate > eDate)
            { throw new Exception("起始日期必须小于截止日期"); }

            DataTable dt = null;
            using (SQLiteConnection conn = Help_SQLite.GetSQLiteConnection(YSParamer.GetInstance().ActDbPath))
            {
                conn.Open();
                //找到该会计科目的ID
                string subIds = null;
                // Subject codes come from a second database, so subName must exist in adtb_subject
                // rather than in bd_subject.
                using (SQLiteConnection adtconn = Help_SQLite.GetSQLiteConnection(RibbonMiroLin.dbPathAdt))
                {
                    adtconn.Open();
                    string subid = Convert.ToString(Help_SQLite.ExecuteScalar("select code from adtb_subject where name=@name", adtconn,  new SQLiteParameter("@name", subName.Trim()) ));
                    if (string.IsNullOrWhiteSpace(subid))
                    { throw new Exception("未找到对应科目：" + subName); }

                    // Collects every detail subject whose code begins with the found code,
                    // including the subject itself when it is a detail one.
                    DataTable dsub = Help_SQLite.ExecuteDataTable("select subid from adtb_subject where substr(code,1,length(@code))=@code and isdetail=1",
                       adtconn, new SQLiteParameter("@code", subid));
                    if (dsub.Rows.Count == 0) throw new Exception("未找到对应明细科目：" + subid);
                    foreach (DataRow row in dsub.Rows)
                    {
                        // For ids 3 and 7 this builds '3,7,', and the next line cuts the trailing
                        // comma. The Int64 conversion means only numbers go into the SQL text.
                        subIds = subIds + Convert.ToInt64(row["subid"]) + ",";
                    }
                    subIds = subIds.Substring(0, subIds.Length - 1);

                    adtconn.Close();
                }

                // dsubid links account subjects to the ids gathered above. Because the period
                // bounds come from the caller, the days of the two dates are applied only to bpid
                // and epid. Here days compare as integers, so a bDate day of 10 drops day 5 in
                // period bpid.
                Help_SQLite.ExecuteNonQuery(new List<string>()
                {
                    "create table temp.subTmp(subjectid int)",
                    "insert into subTmp select subjectid from bd_subject where dsubid in ("+subIds+") and isdetail=1",

                    //------------新建temp库中的临时表
                    "create table temp.tmpItm(credid int,itemid int,periodid int,billdate varchar(50),credtypeid int,credno varchar(50),debit double,credit double,brief varchar)",
                     "insert into tmpItm select ci.credid,itemid,c.periodid,billdate,c.credtypeid,c.credno,debit,credit,brief from bd_creditem ci left join bd_cred c on ci.credid=c.credid left join bd_subject s on ci.subjectid=s.subjectid "+
                    string.Format("where ci.subjectid in (select subjectid from subTmp) and c.periodid between {0} and {1} ",bpid,epid ),

                    string.Format("delete from tmpItm where cast(strftime('%d',billdate) as int)<{0} and periodid={1}",bDate.Day,bpid),
                    string.Format("delete from tmpItm where cast(strftime('%d',billdate) as int)>{0} and periodid={1}",eDate.Day,epid)
                }, conn);

                // Debit and credit are divided by MoneyTime, so 1500 with a MoneyTime of 1000
                // gives 1.5. The day column is the two-digit day of the month, and periodid lets
                // callers group rows by period.
                dt = Help_SQLite.ExecuteDataTable(string.Format("select credid,billdate,debit/{0} debit,credit/{0} credit,brief,credno,",YSParamer.GetInstance().MoneyTime)+
                    "ct.name ctName,strftime('%d',billdate) day,periodid from tmpItm ci left join bd_credType ct on ci.credtypeid=ct.credtypeid",conn);
                conn.Close();
            }

            return dt;
        }

    }
}
