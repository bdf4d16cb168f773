/*
 * Builds DataTables for an Excel data pull from a ledger SQLite database at _sp.ActPath and a
 * password-protected audit database. There are three tables: a subject balance table with optional
 * auxiliary-item rows, a voucher entry list with counterpart subjects, and a confirmation-letter
 * summary. The balance and voucher methods share the same first steps: they resolve the selected
 * subjects through GetActSubs_ofCode, turn the start and end months into period ids through
 * pro_VsAcctPeriod, and read bd_params and BD_Period before running the main queries. Every output
 * table has columns col0..colN in the order of _sp.ColNames, and each cell is filled by a switch
 * on the display name. Failures come back as a null table with the exception text in _msg, and
 * "OK" marks success. PeerSub caches every voucher entry in dt_AllCreditem on its first call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using System.Data;
using System.Data.Common;
using Excel = Microsoft.Office.Interop.Excel;
namespace MiroLin.LORVALIA
{
    public partial class GetData_col
    {
        /// <summary>
        /// 余额表相关查询
        /// </summary>
        /// <param name="_sp"></param>
        /// <param name="_msg"></param>
        /// <returns></returns>
        public DataTable GetData_YuErBiao(model_colGetData_Where _sp, out string _msg)
        {
            // Both connections are declared outside the try, so the finally block can close
            // whichever one was opened, even when an exception is thrown between the two opens.
            SQLiteConnection conAct = null, conAdt = null;
            try
            {
                // A message other than "OK" ends the method early with null, and that message is
                // handed back through _msg. The finally block still runs, but both connections are
                // still null at that point.
                List<Model_subject> list_Sub = GetActSubs_ofCode(_sp, out _msg);
                if (_msg != "OK") return null;

                int DBID = _sp.ActID;
                int year = _sp.year;
                string BMon = _sp.SMon.ToString();
                string EMon = _sp.EMon.ToString();
                string subIDString = "";
                // When all subjects are requested, the id list stays empty. Otherwise it joins the
                // ids of list_Sub and list_SelSub_ast, each followed by a comma. For example, ids
                // 1001 and 1002 give "1001,1002,". An id present in both lists appears twice.
                if (_sp.AllSub == "是")
                {
                    subIDString = "";
                }
                else
                {
                    for (int i = 0; i < list_Sub.Count; i++)
                    {
                        subIDString = subIDString + list_Sub[i].Subjectid + ",";
                    }
                    for (int i = 0; i < _sp.list_SelSub_ast.Count; i++)
                    {
                        subIDString = subIDString + _sp.list_SelSub_ast[i].Subjectid + ",";
                    }
                }

                conAct = Help_SQLite.GetSQLiteConnection(_sp.ActPath);
                Help_SQLite.OpenCon(conAct);

                conAdt = Help_SQLite.GetSQLiteConnection_pwd(RibbonMiroLin.dbPathAdt);
                conAdt.Open();

                // Reads the month-to-period mapping of the requested year for account set DBID
                // from the audit database.
                DataTable dt = Help_SQLite.ExecuteDataTable("select ymid,dbid,pid,year,month,yearmon " +
                        " from pro_VsAcctPeriod vp left join pro_YearMonth ym on vp.ymid=ym.id " +
                        " where year=" + year + " and dbid=" + DBID, conAdt);

                // These two tables are read once here and passed to GetYuErBiao_Ast for each
                // subject row. Without them, each subject row would need its own query.
                DataTable dt_AstCT = Help_SQLite.ExecuteDataTable("select distinct cc.classid,ct.Name cName,subjectid from bd_creditem_class cc left join bd_classtype ct on cc.classid=ct.classid ", conAct);
                DataTable dt_AstInfo = Help_SQLite.ExecuteDataTable("select itemid,classid,datavalue from bd_creditem_class order by classid", conAct);

                // The value -9 remains when the year has no mapped months.
                int beginPid = -9, endPid = -9;
                // The start period is the pid whose month equals SMon. When no month matches, the
                // smallest pid of the year is used instead. For example, if pids 40..48 are mapped
                // but month 3 is not, SMon 3 gives 40.
                int[] beginPids = (from t in dt.AsEnumerable()
                                   where t.Field<int>("month") == Convert.ToInt32(BMon)
                                   select t.Field<int>("pid")).ToArray();
                if (beginPids.Length > 0)
                    beginPid = beginPids[0];
                else
                    if (dt.Rows.Count > 0)
                        beginPid = (from t in dt.AsEnumerable() select t.Field<int>("pid")).Min();

                // The end period mirrors the start: it takes the pid of EMon, or the largest pid
                // of the year when EMon is not mapped.
                int[] endPids = (from t in dt.AsEnumerable()
                                 where t.Field<int>("month") == Convert.ToInt32(EMon)
                                 select t.Field<int>("pid")).ToArray();
                if (endPids.Length > 0)
                    endPid = endPids[0];
                else
                    if (dt.Rows.Count > 0)
                        endPid = (from t in dt.AsEnumerable() select t.Field<int>("pid")).Max();


                // This returns two result sets on one connection: params 301 and 302, and every
                // period up to the requested year.
                DataSet ds = Help_SQLite.ExecuteDataset("select paramid,datavalue from bd_params where paramid in (301,302);" +
                    "select periodid,year,period from BD_Period where year<=" + year,
                    conAct);

                // The params are read by row position, so the row order returned by bd_params
                // matters. If fewer than two rows come back, an exception is thrown and handled by
                // the catch block.
                int InitYear_tmp = Convert.ToInt32(ds.Tables[0].Rows[0]["datavalue"]);
                int InitMon_tmp = Convert.ToInt32(ds.Tables[0].Rows[1]["datavalue"]);

                // Example: with periods 101..112 for months 1..12 of the year and SMon 4, the
                // result is 101.
                long emptymonthminperiodid = (from t in ds.Tables[1].AsEnumerable()
                                              where t.Field<long>("year") == _sp.year
                                              where t.Field<long>("period") < _sp.SMon
                                              select t.Field<long>("periodid")).DefaultIfEmpty(long.MaxValue).Min();//开始月份之前本年无期间（如1月）时，视为早于本年各期间

                // The flag is set when the start period id lies below every earlier-month period
                // of the same year. With SMon 1 the long.MaxValue default makes it true for any
                // beginPid. With beginPid 104 and 101 from the example above, it stays false.
                bool isearlieryear = false;
                if (beginPid < emptymonthminperiodid)
                {
                    isearlieryear = true;
                }
                // Returns one row per subject. The loop below reads subjectid, subcode, name,
                // isdebit, bmbala, tmsumdebit, tmsumcredit, ysumdebit and ysumcredit from each
                // row.
                DataTable dt_table_Data = GetYuErBiao_Detail(conAct, isearlieryear, beginPid, endPid, year, InitYear_tmp, ds.Tables[1], subIDString);


                // Columns added by name alone are string columns, so the decimal amounts are
                // stored as text. They are converted back to decimal for the zero test further
                // down.
                DataTable table = new DataTable();
                for (int i = 0; i < _sp.ColNames.Length; i++)
                {
                    table.Columns.Add("col" + i);
                }

                // The literal "是" in _sp turns each option on. NotNullData hides rows whose amount
                // cells are all null or zero. AllSub bypasses the list_Sub filter.
                bool NotNullData = false;
                if (_sp.NotNullData == "是")
                {
                    NotNullData = true;
                }
                bool AllSub = false;
                if (_sp.AllSub == "是")
                {
                    AllSub = true;
                }

                foreach (DataRow row in dt_table_Data.Rows)//生成科目余额表
                {
                    // The flag starts true and turns false at the first non-zero amount cell. It
                    // also decides below whether auxiliary rows may follow this subject.
                    bool AllCellsIsNullOrZero = true;
                    // A subject row is emitted when AllSub is set, or when its id, compared as
                    // text, is in list_Sub.
                    if (AllSub == true || _sp.list_Sub.Where(t => t.Subjectid.ToString() == row["subjectid"].ToString()).Count() != 0)
                    {
                        DataRow r = table.NewRow();
                        // Only one side is filled, based on isdebit; the other side stays 0.
                        // Example for a debit subject: opening 500, debits 200 and credits 50 give
                        // an ending debit of 650 and an ending credit of 0.
                        decimal bmbalaJie = 0m, bmbalaDai = 0m, ebala = 0m, ebalaDai = 0m;
                        decimal tmsumdebit = row["tmsumdebit"] == DBNull.Value ? 0 : Convert.ToDecimal(row["tmsumdebit"]);
                        decimal tmsumcredit = row["tmsumcredit"] == DBNull.Value ? 0 : Convert.ToDecimal(row["tmsumcredit"]);

                        if (row["isdebit"].ToString() == "1")
                        {
                            if (row["bmbala"] != DBNull.Value)
                                bmbalaJie = Convert.ToDecimal(row["bmbala"]);

                            ebala = bmbalaJie + tmsumdebit - tmsumcredit;
                        }
                        else
                        {
                            if (row["bmbala"] != DBNull.Value)
                                bmbalaDai = Convert.ToDecimal(row["bmbala"]);

                            // Example for a credit subject: opening 300, credits 100 and debits 40
                            // give an ending credit of 360.
                            ebalaDai = bmbalaDai + tmsumcredit - tmsumdebit;
                        }
                        // A display name not listed in the switch leaves its cell null.
                        for (int i = 0; i < _sp.ColNames.Length; i++)
                        {
                            switch (_sp.ColNames[i])
                            {
                                case "科目编号": r[i] = row["subcode"]; break;
                                case "科目名称": r[i] = row["name"]; break;
                                case "方向": r[i] = (row["isdebit"].ToString() == "1") ? "借" : "贷"; break;
                                case "期初余额借方": r[i] = bmbalaJie; break;
                                case "期初余额贷方": r[i] = bmbalaDai; break;
                                case "本期发生借方": r[i] = tmsumdebit; break;
                                case "本期发生贷方": r[i] = tmsumcredit; break;
                                case "本年累计借方": r[i] = row["ysumdebit"]; break;
                                case "本年累计贷方": r[i] = row["ysumcredit"]; break;
                                case "期末余额借方": r[i] = ebala; break;
                                case "期末余额贷方": r[i] = ebalaDai; break;
                            }
                            // Only amount columns count toward the empty test; code, name and
                            // direction are skipped. A non-numeric value in a tested cell makes
                            // Convert.ToDecimal throw, which ends the whole method through the
                            // catch block.
                            if (NotNullData == true && AllCellsIsNullOrZero == true
                                && _sp.ColNames[i] != "科目编号" && _sp.ColNames[i] != "方向" && _sp.ColNames[i] != "科目名称")
                            {
                                if (r[i] != DBNull.Value)
                                {
                                    if (Convert.ToDecimal(r[i]) != 0)
                                    {
                                        AllCellsIsNullOrZero = false;
                                    }
                                }
                            }
                        }
                        // The row is dropped only when filtering is on and every amount cell was
                        // null or zero.
                        if (NotNullData == false || AllCellsIsNullOrZero == false)
                            table.Rows.Add(r);
                    }
                    else
                    {
                        // For a subject not in list_Sub, the flag is cleared so that NotNullData
                        // does not block its auxiliary check below.
                        AllCellsIsNullOrZero = false;
                    }

                    // With AllSub, auxiliary rows are added for every subject. Otherwise they are
                    // added only for subjects in list_SelSub_ast, and only when the subject's own
                    // row was not dropped as empty.
                    bool AddAst = false;//生成辅助余额表
                    if (AllSub == true)
                    {
                        AddAst = true;
                    }
                    else if (NotNullData == false || AllCellsIsNullOrZero == false)
                    {
                        AddAst = _sp.list_SelSub_ast.Where(t => t.Subjectid.ToString() == row["subjectid"].ToString()).Count() != 0;
                    }
                    if (AddAst)
                    {
                        // The subject row supplies the shared period and class data. A null result
                        // skips to the next subject.
                        DataTable dtAst = GetYuErBiao_Ast(row["subjectid"].ToString(), conAct, isearlieryear, beginPid, endPid, year, InitYear_tmp, ds.Tables[1], dt_AstCT, dt_AstInfo);
                        if (dtAst == null) { continue; }
                        foreach (DataRow r_ast in dtAst.Rows)
                        {
                            // Each auxiliary row is built the same way as a subject row. The
                            // amounts come from r_ast columns sumdebit, sumcredit, bbala,
                            // ysumdebit and ysumcredit. The direction still comes from the parent
                            // subject row.
                            bool AstCellsIsNullOrZero = true;
                            DataRow r = table.NewRow();

                            decimal bmbalaJie = 0m, bmbalaDai = 0m, ebala = 0m, ebalaDai = 0m;
                            decimal tmsumdebit = r_ast["sumdebit"] == DBNull.Value ? 0 : Convert.ToDecimal(r_ast["sumdebit"]);
                            decimal tmsumcredit = r_ast["sumcredit"] == DBNull.Value ? 0 : Convert.ToDecimal(r_ast["sumcredit"]);

                            if (row["isdebit"].ToString() == "1")// 一级科目的 isdbit
                            {
                                if (r_ast["bbala"] != DBNull.Value)
                                    bmbalaJie = Convert.ToDecimal(r_ast["bbala"]);

                                ebala = bmbalaJie + tmsumdebit - tmsumcredit;
                            }
                            else
                            {
                                if (r_ast["bbala"] != DBNull.Value)
                                    bmbalaDai = Convert.ToDecimal(r_ast["bbala"]);

                                ebalaDai = bmbalaDai + tmsumcredit - tmsumdebit;
                            }

                            for (int i = 0; i < _sp.ColNames.Length; i++)
                            {
                                switch (_sp.ColNames[i])
                                {
                                    case "科目编号": r[i] = row["subcode"]; break;
                                    case "科目名称":
                                        {
                                            // The auxiliary name is used unless that column holds
                                            // the literal text "subname". In that case the
                                            // subject's own name is used instead.
                                            if (r_ast["astname"].ToString() != "subname")
                                            {
                                                r[i] = r_ast["astname"];
                                            }
                                            else//不取全科目名称，取子节点名称
                                            {
                                                r[i] = row["name"];
                                            }
                                        }
                                        break;
                                    case "方向": r[i] = (row["isdebit"].ToString() == "1") ? "借" : "贷"; break;
                                    case "期初余额借方": r[i] = bmbalaJie; break;
                                    case "期初余额贷方": r[i] = bmbalaDai; break;
                                    case "本期发生借方": r[i] = tmsumdebit; break;
                                    case "本期发生贷方": r[i] = tmsumcredit; break;
                                    case "本年累计借方": r[i] = r_ast["ysumdebit"]; break;
                                    case "本年累计贷方": r[i] = r_ast["ysumcredit"]; break;
                                    case "期末余额借方": r[i] = ebala; break;
                                    case "期末余额贷方": r[i] = ebalaDai; break;
                                }
                                if (NotNullData == true && AstCellsIsNullOrZero == true
                                    && _sp.ColNames[i] != "科目编号" && _sp.ColNames[i] != "方向" && _sp.ColNames[i] != "科目名称")
                                {
                                    if (r[i] != DBNull.Value)
                                    {
                                        if (Convert.ToDecimal(r[i]) != 0)
                                        {
                                            AstCellsIsNullOrZero = false;
                                        }
                                    }
                                }
                            }
                            // Each auxiliary row passes through the empty filter on its own,
                            // independently of its parent row.
                            if (NotNullData == false || AstCellsIsNullOrZero == false)
                                table.Rows.Add(r);
                        }
                    }

                }


                _msg = "OK";
                return table;

            }
            catch (Exception ex)
            {
                _msg = ex.Message;
                return null;
            }
            finally
            {
                // Closing in finally covers the success return, the catch return and the early
                // return after GetActSubs_ofCode.
                if (conAct != null) conAct.Close();
                if (conAdt != null) conAdt.Close();
            }
        }

        /// <summary>
        /// 调整引出凭证表sql
        /// </summary>
        /// <param name="_sp"></param>
        /// <param name="_msg"></param>
        /// <returns></returns>
        public DataTable GetData_ChouPingLieBiao(model_colGetData_Where _sp, out string _msg)
        {
            SQLiteConnection conAct = null, conAdt = null;
            try
            {
                // Subjects are resolved the same way as in the balance table, and the method
                // leaves early unless the message is "OK".
                List<Model_subject> list_Sub = GetActSubs_ofCode(_sp, out _msg);
                if (_msg != "OK") return null;

                int DBID = _sp.ActID;
                int year = _sp.year;
                string BMon = _sp.SMon.ToString();
                string EMon = _sp.EMon.ToString();
                string subIDString = "";
                // The text "-1," marks all subjects. Otherwise only list_Sub ids are used, and
                // auxiliary selections are not added. The list may end up empty.
                if (_sp.AllSub == "是")
                {
                    subIDString = "-1,";
                }
                else
                {
                    for (int i = 0; i < list_Sub.Count; i++)
                    {
                        subIDString = subIDString + list_Sub[i].Subjectid + ",";
                    }
                }

                conAct = Help_SQLite.GetSQLiteConnection(_sp.ActPath);
                Help_SQLite.OpenCon(conAct);

                conAdt = Help_SQLite.GetSQLiteConnection_pwd(RibbonMiroLin.dbPathAdt);
                conAdt.Open();

                DataTable dt = Help_SQLite.ExecuteDataTable("select ymid,dbid,pid,year,month,yearmon " +
                        " from pro_VsAcctPeriod vp left join pro_YearMonth ym on vp.ymid=ym.id " +
                        " where year=" + year + " and dbid=" + DBID, conAdt);

                DataTable dt_AstCT = Help_SQLite.ExecuteDataTable("select distinct cc.classid,ct.Name cName,subjectid from bd_creditem_class cc left join bd_classtype ct on cc.classid=ct.classid ", conAct);
                DataTable dt_AstInfo = Help_SQLite.ExecuteDataTable("select itemid,classid,datavalue from bd_creditem_class order by classid", conAct);

                // The start and end periods are resolved exactly as in GetData_YuErBiao: an exact
                // month match, else the smallest or largest pid of the year, else -9.
                int beginPid = -9, endPid = -9;
                int[] beginPids = (from t in dt.AsEnumerable()
                                   where t.Field<int>("month") == Convert.ToInt32(BMon)
                                   select t.Field<int>("pid")).ToArray();
                if (beginPids.Length > 0)
                    beginPid = beginPids[0];
                else
                    if (dt.Rows.Count > 0)
                        beginPid = (from t in dt.AsEnumerable() select t.Field<int>("pid")).Min();

                int[] endPids = (from t in dt.AsEnumerable()
                                 where t.Field<int>("month") == Convert.ToInt32(EMon)
                                 select t.Field<int>("pid")).ToArray();
                if (endPids.Length > 0)
                    endPid = endPids[0];
                else
                    if (dt.Rows.Count > 0)
                        endPid = (from t in dt.AsEnumerable() select t.Field<int>("pid")).Max();

                DataSet ds = Help_SQLite.ExecuteDataset("select paramid,datavalue from bd_params where paramid in (301,302);" +
                    "select periodid,year,period from BD_Period where year<=" + year,
                    conAct);

                int InitYear_tmp = Convert.ToInt32(ds.Tables[0].Rows[0]["datavalue"]);
                int InitMon_tmp = Convert.ToInt32(ds.Tables[0].Rows[1]["datavalue"]);

                long emptymonthminperiodid = (from t in ds.Tables[1].AsEnumerable()
                                              where t.Field<long>("year") == _sp.year
                                              where t.Field<long>("period") < _sp.SMon
                                              select t.Field<long>("periodid")).DefaultIfEmpty(long.MaxValue).Min();


                // The first statement creates the temp table cvch_tmp, holding checked vouchers
                // from BD_CheckCred with their date, voucher type name and number. YearMon is
                // built as year-period, so year 2023 and period 5 give "2023-5".
                string sqlfrom = "create table temp.cvch_tmp as select ch.credid,ch.subjectid CHSubid,s.subcode CHSubCode,billdate,ct.name CTName,p.year||'-'||p.period YearMon,credno from BD_CheckCred ch left join bd_cred c on ch.credid=c.credid left join bd_subject s on ch.subjectid=s.subjectid left join BD_Period p on c.periodid=p.periodid left join bd_credType ct on c.credtypeid=ct.credtypeid where ";
                // There are three cases. "-1," adds no subject filter. A non-empty list becomes an
                // IN clause after its trailing comma is cut, so "1001,1002," gives in (1001,1002).
                // An empty list adds 1=0, so nothing is returned.
                if (subIDString != "-1,")
                {
                    if (subIDString != "")
                    {
                        sqlfrom = sqlfrom + " ch.subjectid in (" + subIDString.Substring(0, subIDString.Length - 1) + ") and ";
                    }
                    else
                    {
                        sqlfrom = sqlfrom + " 1=0 and ";//选择了，但没有符合条件的科目，此处即为查不出任何内容
                    }
                }
                // The period range is inclusive. When both ids are -9, only periodid -9 can match.
                sqlfrom = sqlfrom + " c.periodid between " + beginPid + " and " + endPid + ";";

                // The second statement reads cvch_tmp, created by the first statement on the same
                // connection. It returns each entry line of those vouchers whose subject code
                // passes the charindex test against the checked subject code. Amounts, raw amounts
                // and quantity are divided by 100 in the query.
                sqlfrom = sqlfrom + "select itemid,ci.credid,ci.subjectid,billdate,CTName,YearMon,credno,brief,debit/100 debit,credit/100 credit,rawdebit/100 rawdebit,rawcredit/100 rawcredit,quantity/100 quantity,price,s.subcode,s.name,m.name MName from bd_creditem ci left join cvch_tmp ch on ci.credid=ch.credid left join bd_subject s on ci.subjectid=s.subjectid left join bd_money m on ci.moneyid=m.moneyid where charindex(ch.CHSubCode,s.subcode)!=0 and ch.credid is not null";
                DataTable dt_table_Data = Help_SQLite.ExecuteDataTable(sqlfrom, conAct);

                DataTable table = new DataTable();
                for (int i = 0; i < _sp.ColNames.Length; i++)
                {
                    table.Columns.Add("col" + i);
                }

                foreach (DataRow row in dt_table_Data.Rows)//生成科目余额表
                {

                    DataRow r = table.NewRow();
                    // The raw amount follows the side that carries the value. For example, debit
                    // 0, credit 120 and rawcredit 15 give a raw amount of 15.
                    decimal rawdata = 0, debit = 0, credit = 0;
                    if (!Convert.IsDBNull(row["debit"])) debit = Convert.ToDecimal(row["debit"]);
                    if (!Convert.IsDBNull(row["credit"])) credit = Convert.ToDecimal(row["credit"]);
                    if (debit != 0)
                    {
                        if (!Convert.IsDBNull(row["rawdebit"])) rawdata = Convert.ToDecimal(row["rawdebit"]);
                    }
                    else
                    {
                        if (!Convert.IsDBNull(row["rawcredit"])) rawdata = Convert.ToDecimal(row["rawcredit"]);
                    }

                    for (int i = 0; i < _sp.ColNames.Length; i++)
                    {
                        switch (_sp.ColNames[i])
                        {
                            case "日期":
                                // A null billdate makes Convert.ToDateTime throw, and the catch
                                // block turns this into a null result.
                                r[i] = Convert.ToDateTime(row["billdate"]).ToString("yyyy-MM-dd");
                                break;
                            case "会计期间":
                                r[i] = row["YearMon"];
                                break;
                            case "凭证字号":
                                // The voucher number is the type name and the number joined by a
                                // hyphen.
                                r[i] = row["CTName"] + "-" + row["credno"];
                                break;
                            case "摘要":
                                r[i] = row["brief"];
                                break;
                            case "科目编码":
                                r[i] = row["subcode"];
                                break;
                            case "科目名称":
                                r[i] = row["name"];
                                break;
                            case "币别":
                                r[i] = row["MName"];
                                break;
                            case "原币金额":
                                r[i] = rawdata;
                                break;
                            case "借方":
                                r[i] = debit;
                                break;
                            case "贷方":
                                r[i] = credit;
                                break;
                            case "对方科目":
                                // The debit and credit amounts tell PeerSub which side to search.
                                // conAct is passed in while it is still open.
                                r[i] = GetInstance().PeerSub(row["credid"].ToString(), debit, credit, conAct);
                                break;
                            case "数量":
                                r[i] = row["quantity"];
                                break;
                            case "单价":
                                r[i] = row["price"];
                                break;
                        }
                    }
                    // There is no empty-row filter here, so each returned entry line becomes one
                    // output row.
                    table.Rows.Add(r);
                }

                _msg = "OK";
                return table;

            }
            catch (Exception ex)
            {
                _msg = ex.Message;
                return null;
            }
            finally
            {
                if (conAct != null) conAct.Close();
                if (conAdt != null) conAdt.Close();
            }
        }

        /// <summary>
        /// 询证函汇总 调整版 2020年9月3日
        /// </summary>
        /// <param name="_sp">传入参数</param>
        /// <param name="_msg">返回信息</param>
        /// <returns>datatable</returns>
        public DataTable GetData_XZHHuiZonBiao(model_colGetData_Where _sp, out string _msg)
        {
            SQLiteConnection con = null;
            try
            {
                // The name map is built only while the field is null and is then kept for later
                // calls. Each display name from ary_ColName_XunZhengHan is paired with the SQL
                // expression at the same position in str.
                if (list_col_XZHHuiZonBiao == null)
                {
                    // The order of these expressions must match the display-name array position by
                    // position. One entry joins f.path, a backslash and f.name into a single path.
                    string str = "Kmmc,mxhsxm,Xzhmb,Xzhbh,Xzhmc,Bxzdw,AuditCompany,Firstdate,Seconddate" +
                        ",Qrje,Qrsl,Hhrj,Shhf,Xzrj,Bxzdwdc,Yzbm,Lzr,Telphone,Email,Fax,f.path||'\\'||f.name" +
                        ",tail.Remark,Jcrq,Zhmc,Yhzh,Bz,Yhll,Zmje,Xzje,Qcrj,Rhdy,Jkr,Jhrq,Hkrj,Jktj,Dydb" +
                        ",Hbdw,Hth,Bdw,Fqs,Zffs,Fqk,Fqskq,Fqskfs,Pjzl,Cdr,Cmrj,Bjbh,Spr,Cpr,Bsr,Zlq,Zj" +
                        ",Mnzj,Zjsqfs,Lx,Pm,Sl,Shlz,Zk,Zjzhmc,Zjzh,Gdzhmc,Gdzh,Zqmc,Zqdm,Mz,Tzcb,Qmsj";

                    list_col_XZHHuiZonBiao = new List<Model_ColNameAndEName>();
                    string[] strname_CH = frm_ExcelGetData_Col.ary_ColName_XunZhengHan;
                    string[] strname_en = str.Split(',');
                    for (int i = 0; i < strname_CH.Length; i++)
                    {
                        // Pairing stops when the expression list runs out, so any extra display
                        // names get no mapping.
                        if (strname_en.Length == i) { break; }
                        list_col_XZHHuiZonBiao.Add(new Model_ColNameAndEName() { Name = strname_CH[i].Trim(), EName = strname_en[i] });
                    }
                }

                string sub = "";
                // Here subjects are matched by name, not by id. Single quotes are doubled, so A'B
                // becomes 'A''B'.
                if (_sp.AllSub != "是")//科目选择不是全部科目时，查询选择的科目的编号
                {
                    List<Model_subject> list_Sub = this.GetActSubs_ofCode(_sp, out _msg);
                    if (_msg != "OK") return null;
                    for (int i = 0; i < list_Sub.Count; i++)
                    {
                        sub = sub + "'" + (list_Sub[i].SubName ?? "").Replace("'", "''") + "',";
                    }
                }
                else
                {
                    // The value "-1" means no subject filter is applied further down.
                    sub = "-1";
                }

                // Each requested column becomes its mapped expression aliased Col{i}, or null
                // aliased nullCol{i} when it has no mapping. This keeps result column positions
                // equal to ColNames positions.
                string sqlText = "select ";
                for (int i = 0; i < _sp.ColNames.Length; i++)
                {
                    var aryEName = list_col_XZHHuiZonBiao.Where(t => t.Name == _sp.ColNames[i]).Select(t => t.EName).ToArray();
                    if (aryEName.Length > 0)
                        sqlText = sqlText + aryEName[0] + " Col" + i + ",";
                    else
                        sqlText = sqlText + "null nullCol" + i + ",";
                }

                con = Help_SQLite.GetSQLiteConnection_pwd(RibbonMiroLin.dbPathAdt);
                con.Open();
                string typeid = "-1";
                // The confirmation type is looked up by name. typeid stays "-1" when the result is
                // missing, null or blank.
                SQLiteCommand cmdType = new SQLiteCommand("select id from adtb_ConfirmationType where TypeName=@TypeName", con);
                cmdType.Parameters.AddWithValue("@TypeName", _sp.XZHType);
                object typeidvalue = cmdType.ExecuteScalar();
                cmdType.Dispose();
                if (typeidvalue != null && !Convert.IsDBNull(typeidvalue) && typeidvalue.ToString().Trim() != "") typeid = typeidvalue.ToString();

                // Only detail rows are kept whose jcrq starts with the four-digit year, whose shxz
                // equals "是", and whose type id matches.
                sqlText = sqlText.Substring(0, sqlText.Length - 1) + " from pro_XZHdetail tail left join adtb_file f on tail.FileID=f.fid " +
                    " where substr(jcrq,1,4)='" + _sp.year + "' and shxz='是' and  CfmTypeID=" + typeid;
                // An empty name list gives 1=0, so nothing is returned. The value "-1" adds no
                // filter. Any other list becomes an IN clause without its trailing comma.
                if (sub == "")
                {
                    sqlText = sqlText + " and 1=0 ";
                }
                else if (sub == "-1") { }
                else
                {
                    sqlText = sqlText + " and kmmc in (" + sub.Substring(0, sub.Length - 1) + ") ";
                }

                // Rows with a null or empty xzhbh sort as if their code were 'zzz', so they come
                // after codes that sort below that text.
                sqlText += " order by (case when xzhbh is null or xzhbh='' then 'zzz' else xzhbh end) ";
                DataTable dt = Help_SQLite.ExecuteDataTable(sqlText, con);
                con.Close();

                // The rows are copied by position into a table with the same schema. The select
                // list has exactly ColNames.Length columns, so every column is copied.
                DataTable dt_new = dt.Clone();//应前端要求，后续完成函证后会另存至其它表，须从之前询证函工作底稿导出Excel，以下将新的表处理后传到前端
                foreach (DataRow row in dt.Rows)
                {
                    DataRow r_new = dt_new.NewRow();
                    for (int i = 0; i < _sp.ColNames.Length; i++)
                    {
                        r_new[i] = row[i];
                    }
                    dt_new.Rows.Add(r_new);
                }

                _msg = "OK";
                return dt_new;

            }
            catch (Exception ex)
            {
                // This method has no finally block, so the catch closes the connection itself. The
                // success path already closed it after the query.
                if (con != null) con.Close();
                _msg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the counterpart subjects of voucher credid as a series of "code-full name;"
        /// entries. While dt_AllCreditem is non-null it is not reloaded, so later calls read the
        /// cached rows instead of the database.
        /// </summary>
        public string PeerSub(string credid, decimal _Debit, decimal _credit, SQLiteConnection _con)
        {

            if (dt_AllCreditem == null)
            {
                dt_AllCreditem = Help_SQLite.ExecuteDataTable(" select credid,ifnull(debit,0) debit,ifnull(credit,0) credit,subcode,allsubname from bd_creditem ci left join bd_subject s on ci.subjectid=s.subjectid where credid>0 order by credid", _con);
            }
            string direction = string.Empty;
            // An entry with a non-zero debit looks for lines in the same voucher with a zero
            // debit; any other entry looks for lines with a zero credit. For example, a debit of
            // 100 on voucher 57 gives the filter "debit=0 and credid=57".
            if (_Debit != 0)
            {
                direction = "debit";
            }
            else
            {
                direction = "credit";
            }
            DataRow[] rows1 = dt_AllCreditem.Select(string.Format("{0}=0 and credid={1}", direction, credid));
            StringBuilder sb = new StringBuilder();
            foreach (var row1 in rows1)
            {
                // A subject code that was already added is skipped. Prefixing both sides with ";"
                // and suffixing the code with "-" prevents code 1001 from matching inside 21001.
                if ((";" + sb).Contains(";" + row1["subcode"] + "-"))
                {
                    continue;
                }
                sb.Append(row1["subcode"] + "-" + row1["allsubname"] + ";");
            }
            // When no opposite-side lines are found, the result comes from PeerSub_2 instead.
            if (rows1.Length > 0)
            {
                return sb.ToString();
            }
            return PeerSub_2(credid, _Debit, _credit, _con);
        }
    }
}
