/*
 * Builds a report table for one account set and year. It maps the caller's chosen column names to
 * SQL expressions, queries three balance tables (subject rows, auxiliary rows and rows from
 * pro_AuditBalance_tz), and merges their rows into one DataTable. A first SQLite connection on the
 * account path reads subject and class flags and, when monthly amounts are requested, builds
 * temporary monthly-total tables. Those totals are copied into temporary tables on a second
 * connection, where the audit-adjustment totals are also staged before the three queries run. Each
 * temporary table must exist on the connection that later reads it, so the two using blocks must
 * run in this order. Result columns follow _sp.ColNames by position, not by name.
 */
using System;

using System.Collections.Generic;

using System.Linq;

using System.Text;

using System.Data;

using WinFormBDControl;



namespace MiroLin.LORVALIA
{
    public partial class GetData_col
    {
        /// <summary>
        /// Returns null and puts the error text in _msg when the subject lookup fails or any step
        /// throws; on success _msg is "OK". Output column i always corresponds to _sp.ColNames[i],
        /// and names that match no known expression come back as null columns.
        /// </summary>
        public DataTable GetData_ShenDingBiao(model_colGetData_Where _sp, out string _msg)
        {

            try
            {
                // The name-to-expression map is built on the first call and kept in the
                // list_col_ShenDingBiao field, so later calls reuse it unchanged.
                if (list_col_ShenDingBiao == null)

                {
                    // Comma-separated SQL expressions, one per report column, in the same order as
                    // frm_ExcelGetData_Col.ary_ColName_ShenDinBiao. No expression contains a
                    // comma, so splitting on ',' gives exactly one entry per column. Signed
                    // columns flip by isdebit: NCZBTZJF 500 and NCZBTZDF 200 give 300 for a debit
                    // subject and -300 for a credit one.
                    string ary_col = "subcode,subname,(case when isdebit=1 then '借' else '贷' end)"

                              + ",(case when isdebit=1 then ncye else 0 end),(case when isdebit=0 then ncye else 0 end),ncye"

                              + ",NCZBTZJF,NCZBTZDF,(case when isdebit=1 then NCZBTZJF-NCZBTZDF else NCZBTZDF-NCZBTZJF end)"

                              + ",(case when isdebit=1 then NCWSS else 0 end),(case when isdebit=0 then NCWSS else 0 end),NCWSS"

                              + ",NCCFLJF,NCCFLDF,(case when isdebit=1 then NCCFLJF-NCCFLDF else NCCFLDF-NCCFLJF end)"

                              + ",NCZXTZJF,NCZXTZDF,(case when isdebit=1 then NCZXTZJF-NCZXTZDF else NCZXTZDF-NCZXTZJF end)"

                              + ",(case when isdebit=1 then NCCFLJF+NCZXTZJF-NCCFLDF-NCZXTZDF else NCCFLDF+NCZXTZDF-NCCFLJF-NCZXTZJF end)"

                              + ",(case when isdebit=1 then NCSDS else 0 end),(case when isdebit=0 then NCSDS else 0 end),NCSDS"

                              + ",JFZMFSE,DFZMFSE,(case when isdebit=1 then JFZMFSE-DFZMFSE else DFZMFSE-JFZMFSE end)"

                              + ",QMZBTZJF,QMZBTZDF,(case when isdebit=1 then QMZBTZJF-QMZBTZDF else QMZBTZDF-QMZBTZJF end)"

                              + ",JFFSEWS,DFFSEWS,(case when isdebit=1 then JFFSEWS-DFFSEWS else DFFSEWS-JFFSEWS end)"

                              + ",QMCFLJF,QMCFLDF,(case when isdebit=1 then QMCFLJF-QMCFLDF else QMCFLDF-QMCFLJF end)"

                              + ",QMZXTZJF,QMZXTZDF,(case when isdebit=1 then QMZXTZJF-QMZXTZDF else QMZXTZDF-QMZXTZJF end)"

                              + ",(case when isdebit=1 then QMCFLJF+QMZXTZJF-QMCFLDF-QMZXTZDF else QMCFLDF+QMZXTZDF-QMCFLJF-QMZXTZJF end)"

                              + ",JFFSESD,DFFSESD,(case when isdebit=1 then JFFSESD-DFFSESD else DFFSESD-JFFSESD end)"

                              + ",(case when isdebit=1 then QMYE else 0 end),(case when isdebit=0 then QMYE else 0 end),QMYE"

                              + ",QMZBTZJF,QMZBTZDF,(case when isdebit=1 then QMZBTZJF-QMZBTZDF else QMZBTZDF-QMZBTZJF end)"

                              + ",(case when isdebit=1 then QMWSS else 0 end),(case when isdebit=0 then QMWSS else 0 end),QMWSS"

                              + ",QMCFLJF,QMCFLDF,(case when isdebit=1 then QMCFLJF-QMCFLDF else QMCFLDF-QMCFLJF end)"

                              + ",QMZXTZJF,QMZXTZDF,(case when isdebit=1 then QMZXTZJF-QMZXTZDF else QMZXTZDF-QMZXTZJF end)"

                              + ",(case when isdebit=1 then QMCFLJF+QMZXTZJF-QMCFLDF-QMZXTZDF else QMCFLDF+QMZXTZDF-QMCFLJF-QMZXTZJF end)"

                              + ",(case when isdebit=1 then QMSDS else 0 end),(case when isdebit=0 then QMSDS else 0 end),QMSDS"

                              + ",ZMSQJFFSE,ZMSQDFFSE,(case when isdebit=1 then ZMSQJFFSE-ZMSQDFFSE else ZMSQDFFSE-ZMSQJFFSE end)"

                              + ",NCZBTZJF,NCZBTZDF,(case when isdebit=1 then NCZBTZJF-NCZBTZDF else NCZBTZDF-NCZBTZJF end)"

                              + ",WSSQJFFSE,WSSQDFFSE,(case when isdebit=1 then WSSQJFFSE-WSSQDFFSE else WSSQDFFSE-WSSQJFFSE end)"

                              + ",NCCFLJF,NCCFLDF,(case when isdebit=1 then NCCFLJF-NCCFLDF else NCCFLDF-NCCFLJF end)"

                              + ",NCZXTZJF,NCZXTZDF,(case when isdebit=1 then NCZXTZJF-NCZXTZDF else NCZXTZDF-NCZXTZJF end)"

                              + ",(case when isdebit=1 then NCCFLJF+NCZXTZJF-NCCFLDF-NCZXTZDF else NCCFLDF+NCZXTZDF-NCCFLJF-NCZXTZJF end)"

                              + ",SDSQJFFSE,SDSQDFFSE,(case when isdebit=1 then SDSQJFFSE-SDSQDFFSE else SDSQDFFSE-SDSQJFFSE end)"

                              + ",year1,year2,year3,year4,year5,year6,'','',psubname";

                    // The twelve monthly amount columns KMFSE1 to KMFSE12 are appended after the
                    // fixed expressions, so they pair with the last twelve display names.
                    StringBuilder sqlAryKM = new StringBuilder();

                    for (int i = 1; i <= 12; i++)

                    {
                        sqlAryKM.Append(",KMFSE" + i);
                    }

                    list_col_ShenDingBiao = new List<Model_ColNameAndEName>();

                    // Display names come from a static array on frm_ExcelGetData_Col and are
                    // paired with expressions by index.
                    var ColNameArys = frm_ExcelGetData_Col.ary_ColName_ShenDinBiao;

                    var ColEnameAry = (ary_col + sqlAryKM.ToString()).Split(',');

                    for (int i = 0; i < ColNameArys.Length; i++)

                    {
                        // Pairing stops at the shorter list, so display names past the last
                        // expression get no mapping and later resolve to null columns.
                        if (ColEnameAry.Length == i)
                        {
                            break;
                        }
                        else

                        {
                            // Names are trimmed before they are stored, so a requested name in
                            // _sp.ColNames only matches if it equals the trimmed text exactly.
                            list_col_ShenDingBiao.Add(new Model_ColNameAndEName() { Name = ColNameArys[i].Trim(), EName = ColEnameAry[i] });
                        }

                    }
                }

                // Fetches the subjects selected for the report; any message other than "OK" ends
                // the call with null, leaving that message in _msg.
                var ListSub = GetActSubs_ofCode_SDB(_sp, out _msg);
                if (_msg != "OK")
                {
                    return null;
                }

                // ListTop gathers each distinct top-level code, which is the part of the subcode
                // before the first dot: 1122.01 and 1122.02 both add 1122 only once. subids
                // collects every subject id with a trailing comma that is trimmed further down.
                List<string> ListTop = new List<string>();
                string subids = "";
                for (int i = 0; i < ListSub.Count; i++)
                {
                    subids += ListSub[i].Subjectid + ",";
                    string sbcode;
                    // A code without a dot is already top-level and is used whole.
                    if (ListSub[i].Subcode.IndexOf('.') == -1)
                        sbcode = ListSub[i].Subcode;
                    else

                        sbcode = ListSub[i].Subcode.Substring(0, ListSub[i].Subcode.IndexOf('.'));

                    if (!ListTop.Contains(sbcode))
                        ListTop.Add(sbcode);
                }

                // Ids of the subjects whose auxiliary rows were selected, also comma-terminated.
                string subids_ast = "";
                for (int i = 0; i < _sp.list_SelSub_ast.Count; i++)
                {
                    subids_ast += _sp.list_SelSub_ast[i].Subjectid + ",";
                }

                // Three parallel select lists are built so that column i holds the same report
                // column in the subject, auxiliary and pro_AuditBalance_tz results; the merge
                // below copies values by index.
                string sql = "select ";
                string sql_ast = "select ";
                string sql_tz = "select ";

                for (int i = 0; i < _sp.ColNames.Length; i++)

                {

                    // Looks up the expression for the i-th requested name; if the map held
                    // duplicates, only the first match would be used.
                    var qry = from t in list_col_ShenDingBiao where (t.Name == _sp.ColNames[i]) select t.EName;

                    var aryEName = qry.ToArray();

                    if (aryEName.Length > 0)

                    {
                        if (aryEName[0] == "subcode" || aryEName[0] == "subname")
                        {
                            if (aryEName[0] == "subname")
                            {
                                // For names joined with ' - ', the reverse/charindex pair keeps
                                // only the text after the last separator, e.g. 'A - B - C' becomes
                                // 'C'; names without a separator pass through unchanged.
                                sql += "(case when charindex(' - ',subname)>0 then reverse(substr(reverse(subname),1,charindex(' - ',reverse(subname))-1)) else subname end) col" + i + ",";

                            }

                            else

                            {
                                sql += aryEName[0] + " Col" + i + ",";
                            }



                            // Auxiliary and pro_AuditBalance_tz rows show astname under the name
                            // column and leave the code column null; the merge copies the subject
                            // code into those rows from their parent subject row.
                            if (aryEName[0] == "subname")

                            {
                                sql_ast += "astname col" + i + ",";
                                sql_tz += "astname col" + i + ",";
                            }

                            else

                            {
                                sql_ast += "null nullCol" + i + ",";
                                sql_tz += "null nullCol" + i + ",";
                            }



                        }
                        else if (_sp.ColNames[i] == "上级科目")

                        {
                            // 上级科目 keeps the text before the last ' - ': for 'A - B - C' the
                            // length 9 minus position 2 minus 2 gives 5 characters, 'A - B'. It is
                            // null for names without a separator. The other two queries leave it
                            // null, and the merge fills it from allsubname.
                            sql += "(case when charindex(' - ',subname)>0 then substr(subname,1,length(subname)- charindex(' - ',reverse(subname))-2) else null end) Col" + i + ",";
                            sql_ast += "null nullCol" + i + ",";
                            sql_tz += "null nullCol" + i + ",";

                        }
                        else if (_sp.ColNames[i] == "方向")
                        {
                            // The direction column comes only from the subject query; the merge
                            // copies it into the child rows.
                            sql += aryEName[0] + " Col" + i + ",";
                            sql_ast += "null nullCol" + i + ",";
                            sql_tz += "null nullCol" + i + ",";
                        }
                        else if (_sp.ColNames[i].Contains("关联方"))
                        {
                            // Columns whose names contain 关联方 are placeholders here; the merge
                            // fills them from the subject and class tables read on the first
                            // connection.
                            sql += "null Col" + i + ",";
                            sql_ast += "null nullCol" + i + ",";
                            sql_tz += "null nullCol" + i + ",";
                        }

                        else
                        {

                            // Amount expressions are divided by 100 and used unchanged in all
                            // three queries, so each named column must exist in all three source
                            // tables.
                            sql += aryEName[0] + "/100 Col" + i + ",";
                            sql_ast += aryEName[0] + "/100 Col" + i + ",";
                            sql_tz += aryEName[0] + "/100 Col" + i + ",";
                        }

                    }
                    else

                    {
                        // A name with no mapped expression still produces a null column so that
                        // later positions stay aligned.
                        sql += "null nullCol" + i + ",";
                        sql_ast += "null nullCol" + i + ",";
                        sql_tz += "null nullCol" + i + ",";
                    }
                }

                // Each query ends with the key columns that the merge reads by name: subid and
                // istz here, subid and astid for auxiliary rows, and subid, asttypeid and astid
                // for pro_AuditBalance_tz rows. Here only the subject-level rows of tmp_zangling,
                // those with a null asttypeid, are joined.
                sql += " ba.subid,levels,isdetail,isitem,istz from pro_AuditBalance ba left join tmp_zangling zl on ba.subid=zl.subid and zl.asttypeid is null left join kmfse on ba.subid=kmfse.fse_sid where ";
                // Auxiliary rows match tmp_zangling and kmfse_ast on subject, type and item;
                // kmfse_ast stores the type in fse_tid and the item in fse_did.
                sql_ast += " ba.subid,asttype,ba.astid from pro_AuditBalance_ast  ba left join tmp_zangling zl on ba.subid=zl.subid and ba.asttypeid=zl.asttypeid and ba.astid=zl.astid left join kmfse_ast ka on ba.subid=ka.fse_sid and ba.asttypeid=ka.fse_tid and ba.astid=ka.fse_did where ";
                // The kmfse join also requires kmfse.fse_sid to be null, which no row matched on
                // ba.subid can satisfy, so any KMFSE columns read here come out null.
                sql_tz += " ba.subid,ba.asttypeid,ba.astid from pro_AuditBalance_tz  ba left join tmp_zangling zl on ba.subid=zl.subid and ba.asttypeid=zl.asttypeid and ba.astid=zl.astid left join kmfse on ba.subid=kmfse.fse_sid and kmfse.fse_sid is null where ";



                // All three queries are restricted to the requested year.
                sql += " year=" + _sp.year; sql_ast += " year=" + _sp.year; sql_tz += " year=" + _sp.year;

                // The subject query and the pro_AuditBalance_tz query filter on the combined id
                // list, while the auxiliary query filters on the auxiliary ids alone.
                subids += subids_ast;

                // An empty list with AllSub other than "是" forces an empty result through 1=0.
                // With AllSub "是" and no ids, no subject filter is added at all.
                if (subids != "")
                {
                    // Drops the trailing comma before building the IN list.
                    subids = subids.Substring(0, subids.Length - 1);
                    sql = sql + " and ba.subid in (" + subids + ") "; sql_tz = sql_tz + " and ba.subid in (" + subids + ") ";
                }

                else if (_sp.AllSub != "是")

                {
                    sql += " and 1=0 ";
                    sql_tz += " and 1=0 ";
                }

                if (subids_ast != "")

                {
                    subids_ast = subids_ast.Substring(0, subids_ast.Length - 1);
                    sql_ast = sql_ast + " and ba.subid in (" + subids_ast + ") ";
                }
                else if (_sp.AllSub != "是")

                {
                    sql_ast += " and 1=0 ";
                }


                int mYear = _sp.year;

                // blnqm is set true and not changed below, so the adjustment query looks for the
                // 期末 type and mAdtYear stays equal to the requested year.
                bool blnqm = true;

                string whereYear = "";

                var blnnextyear = false;

                // Builds a condition that keeps adjustment lines whose six year amounts, counting
                // nulls as 0, do not sum to zero. It ends in 'and ' because it is placed before
                // the other conditions of the where clause.
                whereYear = " (";

                for (int i = 1; i <= 6; i++)

                {
                    whereYear += "ifnull(year" + i + ",0)+";
                }

                // Removes the trailing '+' before closing the sum.
                whereYear = whereYear.Substring(0, whereYear.Length - 1) + ")!=0 and ";


                // Only the subject query is ordered; auxiliary and pro_AuditBalance_tz rows are
                // picked per subject through DataTable.Select during the merge.
                sql += " order by ba.subcode";


                int mAdtYear = mYear;
                if (blnqm == false)
                    mAdtYear -= 1;

                // Reads stored rows with dtype 0 and isqm 1 from pro_ZhangLing for the account set
                // and audit year. Year1 to Year6 are multiplied by 100, so the /100 in the report
                // selects returns them to their stored scale.
                string strsql = "select ZLID,subid,asttypeid,astid,EBal,Year1*100 Year1,Year2*100 Year2,Year3*100 Year3,Year4*100 Year4,Year5*100 Year5,Year6*100 Year6 from pro_ZhangLing where actid=" + _sp.ActID + " and dtype=0 and isqm=1 and adtyear=" + mAdtYear + " order by asttypeid,astid,subid";


                // Adds adjustments of the 期末 type for the year whose advise is '同意调整', summed per
                // adjustment type, auxiliary type, item and subject. An auxiliary type of '科目_BD'
                // is stored as -3, and ebal is the sum of debit plus credit.
                string strsql_zx = "select -1 zlid,c.subject subid,(case when c.asttypeid='科目_BD' then -3 else c.asttypeid end) asttypeid,c.astid,sum(debit+credit) ebal,sum(year1)*100 year1,sum(year2)*100 year2,sum(year3)*100 year3,sum(year4)*100 year4,sum(year5)*100 year5,sum(year6)*100 year6 from pro_Credititem c left join pro_ZXAdjust z on c.ZXAdjustID=z.ID where " + whereYear + " z.advise='同意调整' and z.actid=" + _sp.ActID + " and charindex('" + (blnqm ? "期末" : "期初") + "',z.type)!=0 and z.year=" + mYear + " group by z.type,c.asttypeid,c.astid,c.subject";
                List<string> sqls = new List<string>(); blnnextyear = false;
                // rlist is a temporary staging table. Because ids is an INTEGER PRIMARY KEY,
                // inserting null into it makes SQLite assign a new rowid, which is why both
                // inserts replace their first column with null.
                sqls.Add("create table temp.rlist(ids integer primary key,subid int,asttypeid int,astid int,EBal double default 0,Year1 double default 0,Year2 double default 0,Year3 double default 0,Year4 double default 0,Year5 double default 0,Year6 double default 0); ");
                sqls.Add(" insert into rlist " + strsql.Replace("ZLID,", "null ZLID,"));
                sqls.Add("insert into rlist " + strsql_zx.Replace("-1 zlid,", "null zlid,"));
                // Clears astid wherever the type is null, so subject-level rows group together and
                // match the asttypeid-is-null join in the subject query.
                sqls.Add(" update rlist set astid=null where asttypeid is null");
                sqls.Add("create index index_rlist_t on rlist(subid,asttypeid,astid);");
                // tmp_zangling sums the stored rows and the adjustment rows per subject, type and
                // item; it is the table that all three report queries join.
                sqls.Add("create table temp.tmp_zangling as select ids,subid,astid,asttypeid,sum(EBal) EBal,sum(Year1) Year1,sum(Year2) Year2,sum(Year3) Year3,sum(Year4) Year4,sum(Year5) Year5,sum(Year6) Year6 from rlist group by asttypeid,astid,subid ");


                // createFzSql holds the twelve 'KMFSEn double' definitions shared by every
                // monthly-amount table, and colKMsql_After holds the matching column list for
                // reads.
                StringBuilder createFzSql = new StringBuilder();

                StringBuilder colKMsql_After = new StringBuilder();

                for (int i = 1; i <= 12; i++)

                {
                    colKMsql_After.Append(",kmfse" + i);
                    createFzSql.Append(",KMFSE" + i + " double");
                }
                // kmfse and kmfse_ast receive the monthly totals computed on the first connection.
                // Their column order must match the positional inserts further down.
                sqls.Add("create table temp.kmfse(fse_sid int" + createFzSql.ToString() + ")");
                sqls.Add("create table temp.kmfse_ast(fse_sid int,fse_did int,fse_tid int" + createFzSql.ToString() + ")");

                // dt receives rolled-up monthly totals per subject and dt3 receives them per
                // subject and auxiliary item. Both stay null when monthly amounts are not
                // requested or the queries return no rows.
                DataTable dt = null; DataTable dt3 = null;

                DataSet dsSub = null; DataSet ds = null;

                using (var conn = Help_SQLite.GetSQLiteConnection_pwd(_sp.ActPath))

                {

                    blnnextyear = false;
                    // dsSub table 0 holds every subject's full name, related-party flag and type;
                    // table 1 holds only the class entries with isglf=1. The merge reads both.
                    string upsql = "select subjectid,allsubname,isglf,glfType from bd_subject ;\r\n select id,isglf,glfType from bd_classContent where ifnull(isglf,0)=1"; dsSub = Help_SQLite.ExecuteDataset(upsql, conn);
                    var arysql = new List<string>();

                    // Monthly amounts are computed only when IncludeFSE is set; otherwise kmfse
                    // and kmfse_ast stay empty.
                    if (_sp.IncludeFSE)
                    {

                        // The project end date limits which months of its own year get filled.
                        var dateEnd = YSParamer.GetInstance().ProEndDate;
                        var isAllsub = false;
                        string topSubcodes = string.Empty;
                        // With AllSub "是" no code filter applies. Otherwise topSubcodes becomes a
                        // quoted list such as '1122','2202' for the IN clauses.
                        if (_sp.AllSub == "是")
                        {
                            isAllsub = true;
                        }
                        else

                        {
                            foreach (var itm in ListTop)
                            {
                                if (topSubcodes.Length > 0) topSubcodes += ",";
                                topSubcodes += "'" + itm + "'";
                            }
                        }
                        // kmfse_mx holds one row per subject with its code, side, level, detail
                        // flag and twelve totals; kmfse_fz holds one row per subject, class value
                        // and class id.
                        arysql.Add("create table temp.kmfse_mx(sid integer primary key,subcode varchar(50),isdebit int,slv int,isdetail int" + createFzSql.ToString() + ")");
                        arysql.Add("create table temp.kmfse_fz(sid int,dvid int,clsid int" + createFzSql.ToString() + ")");
                        arysql.Add(@"drop table if exists bd_itm_class_tmp;");
                        // bd_itm_class_tmp maps each voucher item to its class values, limited to
                        // classes marked selected for the subject, and is indexed on itemid for
                        // the per-month joins.
                        arysql.Add(@"create table temp.bd_itm_class_tmp(itemid int,datavalue int,clsid int);");
                        arysql.Add(@"insert into bd_itm_class_tmp select itemid,cc.datavalue,cc.classid from  bd_creditem_class cc left join bd_sub_class sc on cc.subjectid=sc.subjectid and cc.classid=sc.classid where sc.selected=1;");
                        arysql.Add(@"create index index_bd_itm_class_tmp_subid on bd_itm_class_tmp(itemid);");

                        // bd_subtmp lists detail subjects, limited to the chosen top-level codes
                        // unless all subjects are requested. The prefix length comes from
                        // ListTop[0] and is used for every entry, so a first code of 1122 compares
                        // the first four characters of each code.
                        arysql.Add(@"create table temp.bd_subtmp(subjectid int,isdebit int);");
                        if (isAllsub || ListTop.Count > 0)
                        {
                            arysql.Add("insert into bd_subtmp select subjectid,isdebit from bd_subject where " + (isAllsub ? "" : string.Format(" substr(subcode,1,{0}) in ({1}) and ", ListTop[0].Length, topSubcodes)) + " isdetail=1");
                            arysql.Add("drop index if exists index_bd_subtmp_subid_tmp");
                            arysql.Add("create index index_bd_subtmp_subid_tmp on bd_subtmp(subjectid)");
                        }

                        // Auxiliary monthly totals are built only when all subjects are requested
                        // or auxiliary ids exist, and only when JiCi is not "本级".
                        var isGetCinFSE = (isAllsub || subids_ast.Length > 0) && _sp.JiCi != "本级";
                        // These builders collect per-month fragments in the same 1-to-12 loop, so
                        // column n in every generated statement refers to month n.
                        StringBuilder sqlcolsm = new StringBuilder();
                        StringBuilder sqlcolsc = new StringBuilder();
                        StringBuilder sqlcolsc_j = new StringBuilder();
                        StringBuilder sqlcolsc_j_cs = new StringBuilder();
                        string[] uptopsql = new string[12];
                        string[] uptopsqlc = new string[12];
                        StringBuilder sqlkmitmJOIN = new StringBuilder();
                        for (int i = 1; i <= 12; i++)
                        {
                            // Per-month tables are created for every month, even ones that get no
                            // rows, because the combining statements join all twelve.
                            arysql.Add(string.Format(@"create table temp.kmfse_mx{0}(sid int,fse{0} bigint)", i));
                            arysql.Add(string.Format(@"create table temp.kmfse_fz{0}(sid int,dvid int,clsid int,fse{0} bigint)", i));
                            // A month is filled when the requested year differs from the end
                            // date's year, or, within that year, up to and including the end
                            // month. With an end month of 6, months 7 to 12 stay empty and later
                            // read as 0.
                            if (_sp.year != dateEnd.Year || (_sp.year == dateEnd.Year && i <= dateEnd.Month))
                            {
                                // Subject totals are only built when bd_subtmp was filled.
                                if (isAllsub || ListTop.Count > 0)
                                {
                                    // Sums each subject's amounts for the month on its own side:
                                    // debit for a debit subject, credit otherwise. Unless all
                                    // subjects are requested, the join to bd_subtmp drops subjects
                                    // that are not detail subjects or are out of scope.
                                    arysql.Add(string.Format(@"insert into kmfse_mx{0} select ci.subjectid,sum((case when s.isdebit then debit else credit end)) fse from bd_creditem ci left join bd_subtmp s on ci.subjectid=s.subjectid left join bd_cred c on ci.credid=c.credid left join bd_period p on c.periodid=p.periodid where {2} p.year={1} and p.period={0} group by ci.subjectid ", i, _sp.year, (isAllsub ? "" : "s.subjectid is not null and ")));
                                    arysql.Add(string.Format("drop index if exists index_kmfse_mx{0}_sid_tmp", i));
                                    arysql.Add(string.Format("create index index_kmfse_mx{0}_sid_tmp on kmfse_mx{0}(sid)", i));
                                }
                                if (isGetCinFSE)
                                {
                                    // Per subject, class value and class id, sums the month's
                                    // amounts for items linked to a selected class, rounded to 0
                                    // decimals. Outside the all-subjects case, only the auxiliary
                                    // subject ids are included.
                                    arysql.Add(@"insert into kmfse_fz" + i + @" select ci.subjectid,cc.datavalue,cc.clsid
,round(sum((case when s.isdebit then debit else credit end)),0) fse from bd_creditem ci 
left join bd_subject s on ci.subjectid=s.subjectid left join bd_cred c on ci.credid=c.credid
left join bd_itm_class_tmp cc on ci.itemid=cc.itemid left join bd_period p on c.periodid=p.periodid
where  cc.itemid is not null and ci.isitem=1 and " + (isAllsub ? "" : " ci.subjectid in (" + subids_ast + ") and ") + string.Format(" p.year={1} and p.period={0}", i, _sp.year) + " group by ci.subjectid,cc.clsid,cc.datavalue ;");
                                    arysql.Add(string.Format("drop index if exists index_kmfse_fz{0}_sid_tmp", i));
                                    arysql.Add(string.Format("create index index_kmfse_fz{0}_sid_tmp on kmfse_fz{0}(sid,dvid,clsid)", i));

                                }

                            }
                            // sqlcolsc lists fse1 to fse12; each name is both a joined table alias
                            // and that table's amount column.
                            sqlcolsc.Append(",fse" + i);

                            // sqlkmitmJOIN left-joins month n's subject table under alias fse n,
                            // matched on subject id.
                            sqlkmitmJOIN.Append(string.Format(@" left join kmfse_mx{0} fse{0} on s.subjectid=fse{0}.sid ", i));
                            // Left joins leave null for months without entries; these updates turn
                            // those nulls into 0 after the combining insert.
                            uptopsql[i - 1] = string.Format(@"update kmfse_mx set KMFSE{0}=0 where KMFSE{0} is null", i);
                            // For each subject, sums month n over all detail rows whose code
                            // starts with that subject's code. A parent such as 1122 totals
                            // children 1122.01 and 1122.02, while a detail subject returns its own
                            // amount.
                            sqlcolsm.Append(string.Format(@",(select sum(KMFSE{0}) from kmfse_mx where substr(subcode,1,length(s.subcode))=s.subcode and isdetail=1) KMFSE{0}", i));

                            // sqlcolsc_j left-joins month n's class table on all three keys.
                            sqlcolsc_j.Append(string.Format(@" left join kmfse_fz{0} fse{0} on s.subjectid=fse{0}.sid and s.dvid=fse{0}.dvid and s.clsid=fse{0}.clsid ", i));
                            uptopsqlc[i - 1] = string.Format(@"update kmfse_fz set KMFSE{0}=0 where KMFSE{0} is null", i);
                            // sqlcolsc_j_cs unions the keys of all twelve monthly class tables;
                            // union drops duplicates, so each subject, value and class combination
                            // appears once.
                            if (i > 1)
                                sqlcolsc_j_cs.Append(" union ");
                            sqlcolsc_j_cs.Append(@" select sid,dvid,clsid from kmfse_fz" + i);

                        }
                        if (isAllsub || ListTop.Count > 0)
                        {
                            // Combines the twelve monthly tables into one row per bd_subject entry
                            // in scope; subjects without entries still get a row, which the
                            // following updates zero.
                            arysql.Add(@"insert into kmfse_mx select s.subjectid,s.subcode,s.isdebit,s.sclevels,s.isdetail" + sqlcolsc + @"  from bd_subject s " + sqlkmitmJOIN + "" + (isAllsub ? "" : string.Format(" where substr(subcode,1,{0}) in ({1}) ", ListTop[0].Length, topSubcodes)));

                            // The null updates run only after the combining insert, since that
                            // insert is where the left joins produce nulls.
                            arysql.AddRange(uptopsql);
                        }

                        if (isGetCinFSE)
                        {
                            // bd_astItmTmp holds every key seen in any month, and kmfse_fz joins
                            // all twelve months onto it. Outside the all-subjects case this branch
                            // needs auxiliary ids, so subids is non-empty and already trimmed when
                            // used here.
                            arysql.Add(@"create table temp.bd_astItmTmp(subjectid int,dvid int,clsid int);");
                            arysql.Add(@"insert into bd_astItmTmp " + sqlcolsc_j_cs.ToString() + "");
                            arysql.Add(@"insert into kmfse_fz select s.subjectid,s.dvid,s.clsid" + sqlcolsc + @" from bd_astItmTmp s " + sqlcolsc_j + (isAllsub ? "" : " where subjectid in (" + subids + ") "));
                            arysql.AddRange(uptopsqlc);

                        }
                        // Runs the whole batch on the first connection in the order added, since
                        // the temporary tables exist only there.
                        Help_SQLite.ExecuteNonQuery(arysql, conn);

                        // The join builder is reused for the two result queries: result table 0 is
                        // the auxiliary monthly rows and result table 1 the rolled-up subject
                        // rows.
                        sqlcolsc_j.Clear();

                        sqlcolsc_j.Append(@"select sid,dvid,clsid" + colKMsql_After.ToString() + @" from kmfse_fz;");
                        // Rolled-up totals are read only for the selected ids unless all subjects
                        // are requested.
                        sqlcolsc_j.Append(@"select sid" + sqlcolsm.ToString() + (@" from kmfse_mx s" + (isAllsub ? "" : " where s.sid in (" + subids + ")")));

                        var dsFse = Help_SQLite.ExecuteDataset(sqlcolsc_j.ToString(), conn);

                        // An empty result leaves dt or dt3 null, so nothing is copied for it.
                        if (dsFse.Tables[1].Rows.Count > 0)

                            dt = dsFse.Tables[1];



                        if (dsFse.Tables[0].Rows.Count > 0)

                            dt3 = dsFse.Tables[0];
                    }

                }

                // Second connection, to the database at RibbonMiroLin.dbPathAdt. The staging
                // statements run first because the report queries join tmp_zangling, kmfse and
                // kmfse_ast, which exist only on this connection.
                using (var conn = Help_SQLite.GetSQLiteConnection_pwd(RibbonMiroLin.dbPathAdt))
                {

                    conn.Open();

                    Help_SQLite.ExecuteNonQuery(sqls, conn);
                    // The staging list is cleared after it runs and is not used again.
                    sqls.Clear();

                    // When neither table has rows, kmfse and kmfse_ast stay empty.
                    if (dt != null || dt3 != null)

                    {
                        // Copies the monthly totals row by row inside one transaction. The inserts
                        // are positional, so the column order of dt and dt3 must match kmfse and
                        // kmfse_ast.
                        using (var trans = conn.BeginTransaction())
                        {
                            var cmd = new System.Data.SQLite.SQLiteCommand(conn);
                            StringBuilder _str = new StringBuilder();
                            if (dt != null)
                            {
                                foreach (DataRow r in dt.Rows)

                                {
                                    // Parameter 0 is @sid and parameters 1 to 12 are @KMFSE1 to
                                    // @KMFSE12, taken from the same positions of the row. The loop
                                    // starts at 1, so every name gets a leading comma, giving
                                    // values(@sid,@KMFSE1,...,@KMFSE12).
                                    System.Data.SQLite.SQLiteParameter[] parameters = new System.Data.SQLite.SQLiteParameter[dt.Columns.Count];
                                    _str.Clear();
                                    for (int i = 1; i < dt.Columns.Count; i++)
                                    {
                                        parameters[i] = new System.Data.SQLite.SQLiteParameter("@KMFSE" + (i), r[i]);
                                        if (i != 0)
                                            _str.Append(",");
                                        _str.Append("@KMFSE" + (i));
                                    }
                                    cmd.CommandText = @"insert into kmfse values(@sid" + _str + @")";
                                    parameters[0] = new System.Data.SQLite.SQLiteParameter("@sid", r["sid"]);

                                    // The command object is shared, so earlier parameters are
                                    // cleared before each row.
                                    cmd.Parameters.Clear();

                                    cmd.Parameters.AddRange(parameters);

                                    cmd.ExecuteNonQuery();

                                }
                            }
                            if (dt3 != null)
                            {
                                foreach (DataRow r in dt3.Rows)

                                {
                                    System.Data.SQLite.SQLiteParameter[] parameters = new System.Data.SQLite.SQLiteParameter[dt3.Columns.Count];
                                    _str.Clear();
                                    // Parameter names come from dt3's own columns (sid, dvid,
                                    // clsid, then kmfse1 to kmfse12) and fill fse_sid, fse_did and
                                    // fse_tid in that order. This places the class value in the
                                    // item column and the class id in the type column.
                                    for (int i = 0; i < dt3.Columns.Count; i++)
                                    {
                                        parameters[i] = new System.Data.SQLite.SQLiteParameter("@" + dt3.Columns[i].ColumnName, r[i]);
                                        if (i > 0)
                                            _str.Append(",");
                                        _str.Append("@" + dt3.Columns[i].ColumnName);
                                    }
                                    cmd.CommandText = @"insert into kmfse_ast values(" + _str + @")";
                                    cmd.Parameters.Clear();
                                    cmd.Parameters.AddRange(parameters);
                                    cmd.ExecuteNonQuery();
                                }
                            }

                            cmd.Dispose();
                            trans.Commit();
                        }
                    }

                    // Runs the three queries in one batch; ds tables 0, 1 and 2 hold the subject,
                    // auxiliary and pro_AuditBalance_tz results in that order.
                    ds = Help_SQLite.ExecuteDataset(sql + "; " + sql_ast + "; " + sql_tz, conn);

                    conn.Close();
                }

                // NotNullData "是" drops rows whose amount columns are all zero or null; AllSub "是"
                // keeps every subject together with its child rows.
                bool blnNotNullData = false;
                if (_sp.NotNullData == "是")
                {
                    blnNotNullData = true;
                }

                bool blnAllSub = false;

                if (_sp.AllSub == "是")

                {

                    blnAllSub = true;

                }



                // dt2 takes the subject query's schema. Auxiliary and pro_AuditBalance_tz rows are
                // written into the same positions, so only the first ColNames.Length columns are
                // set in each row.
                var dt2 = ds.Tables[0].Clone();



                foreach (DataRow rowA in ds.Tables[0].Rows)

                {

                    // blnAllZero_b starts true and turns false once a non-zero amount is seen, and
                    // it also decides whether auxiliary rows follow. The condition below reduces
                    // to: all subjects requested, or the subject id appears in _sp.list_Sub,
                    // compared as strings.
                    var blnAllZero_b = true;

                    //如果不是全部科目，那么要对比科目设置的下级科目

                    if ((blnAllSub == false && (from sh in _sp.list_Sub where sh.Subjectid.ToString() == rowA["subid"].ToString() select sh).Count() == 0) == false)

                    {

                        DataRow r = dt2.NewRow();

                        for (int i = 0; i < _sp.ColNames.Length; i++)

                        {
                            // Related-party text for a subject row comes from its bd_subject flag:
                            // isglf "1" gives 关联方, while any other value or no matching subject
                            // gives 非关联方.
                            if (_sp.ColNames[i] == "是否关联方")
                            {
                                if (dsSub != null)
                                {
                                    DataRow[] pxgld = dsSub.Tables[0].Select("subjectid=" + rowA["subid"]);
                                    if (pxgld.Length > 0 && Convert.ToString(pxgld[0]["isglf"]) == "1")
                                    {
                                        r[i] = "关联方";
                                    }
                                    else
                                    {
                                        r[i] = "非关联方";
                                    }

                                }
                            }
                            else if (_sp.ColNames[i] == "关联方属性")
                            {
                                if (dsSub != null)
                                {
                                    DataRow[] pxgld = dsSub.Tables[0].Select("subjectid=" + rowA["subid"]);
                                    if (pxgld.Length > 0)
                                    {
                                        r[i] = pxgld[0]["glfType"];
                                    }

                                }
                            }
                            else
                            {
                                r[i] = rowA[i];
                            }
                            // The zero test skips the code, direction, name and parent columns and
                            // every column containing 关联方, and stops checking after the first
                            // non-zero amount. Every other column goes through Convert.ToDecimal,
                            // so those columns must hold numbers or null.
                            if (blnNotNullData && blnAllZero_b != false && _sp.ColNames[i] != "科目编号" && _sp.ColNames[i] != "方向" && _sp.ColNames[i] != "科目名称" && !_sp.ColNames[i].Contains("关联方") && _sp.ColNames[i] != "上级科目")

                            {

                                if (!Convert.IsDBNull(rowA[i]) && Convert.ToDecimal(rowA[i]) != 0)

                                {

                                    blnAllZero_b = false;

                                }

                            }

                        }

                        // The subject row is added when no filtering is asked for or when at least
                        // one amount is non-zero.
                        if (blnNotNullData == false || blnAllZero_b == false)

                            dt2.Rows.Add(r);

                    }
                    else
                    {
                        // A subject outside _sp.list_Sub is not added, but marking it non-zero
                        // lets its auxiliary rows still be checked against list_SelSub_ast below.
                        blnAllZero_b = false;
                    }



                    //辅助表的科目

                    bool blnNoAst;
                    // Outside the all-subjects case, auxiliary rows appear only for subjects in
                    // list_SelSub_ast, and they are suppressed when the filter dropped an all-zero
                    // subject row. With all subjects requested, they are always processed.
                    if (blnAllSub == false)
                    {
                        if (blnNotNullData == false || blnAllZero_b == false)
                            blnNoAst = (from sh in _sp.list_SelSub_ast where sh.Subjectid.ToString() == rowA["subid"].ToString() select sh).Count() == 0;
                        else
                            blnNoAst = true;
                    }
                    else
                    {
                        blnNoAst = false;
                    }

                    if (blnNoAst == false)
                    {
                        // Each auxiliary row of this subject becomes its own output row, placed
                        // right after the subject row.
                        foreach (DataRow rowAst in ds.Tables[1].Select("subid=" + rowA["subid"]))
                        {
                            var blnAllZero_ast = true;



                            DataRow r = dt2.NewRow();

                            for (int i = 0; i < _sp.ColNames.Length; i++)

                            {
                                // Code and direction come from the subject row because the
                                // auxiliary query left them null.
                                if (_sp.ColNames[i] == "科目编号")
                                {
                                    r[i] = rowA[i];
                                }
                                else if (_sp.ColNames[i] == "方向")

                                {

                                    r[i] = rowA[i];

                                }
                                else if (_sp.ColNames[i] == "上级科目")

                                {
                                    // 上级科目 for an auxiliary row is the subject's full allsubname
                                    // from bd_subject.
                                    DataRow[] p2 = dsSub.Tables[0].Select("subjectid=" + rowAst["subid"]);

                                    if (p2.Length > 0)

                                    {

                                        r[i] = p2[0]["allsubname"];

                                    }
                                }

                                else if (_sp.ColNames[i] == "是否关联方")
                                {
                                    if (dsSub != null)
                                    {
                                        // An item counts as related when its astid appears among
                                        // the isglf=1 class entries in dsSub table 1.
                                        if (dsSub.Tables[1].Select("id=" + rowAst["astid"]).Length > 0)
                                        {
                                            r[i] = "关联方";
                                        }
                                        else
                                        {
                                            r[i] = "非关联方";
                                        }

                                    }
                                }
                                else if (_sp.ColNames[i] == "关联方属性")
                                {
                                    if (dsSub != null)
                                    {
                                        DataRow[] pxgld = dsSub.Tables[1].Select("id=" + rowAst["astid"]);
                                        if (pxgld.Length > 0)
                                        {
                                            r[i] = pxgld[0]["glfType"];
                                        }

                                    }
                                }

                                else

                                {

                                    // Other columns, including the name column that holds astname,
                                    // are copied from the auxiliary row by position.
                                    r[i] = rowAst[i];

                                }

                                // The zero test uses the same skipped columns as for subject rows,
                                // applied to this auxiliary row's own values.
                                if (blnNotNullData && blnAllZero_ast != false && _sp.ColNames[i] != "科目编号" && _sp.ColNames[i] != "方向" && _sp.ColNames[i] != "科目名称" && !_sp.ColNames[i].Contains("关联方") && _sp.ColNames[i] != "上级科目")

                                {

                                    if (!Convert.IsDBNull(rowAst[i]) && Convert.ToDecimal(rowAst[i]) != 0)

                                    {

                                        blnAllZero_ast = false;

                                    }

                                }

                            }

                            if (blnNotNullData == false || blnAllZero_ast == false)

                                dt2.Rows.Add(r);

                        }
                    }



                    // pro_AuditBalance_tz rows are added for all subjects, or when the subject has
                    // istz 1 and JiCi contains 下级 or equals 末级. Unlike auxiliary rows, they do not
                    // depend on whether the subject row was kept.
                    if (blnAllSub || (rowA["istz"].ToString() == "1" && (_sp.JiCi.IndexOf("下级") != -1 || _sp.JiCi == "末级")))

                    {

                        foreach (DataRow rowTz in ds.Tables[2].Select("subid=" + rowA["subid"]))

                        {
                            var blnAllZero_tz = true;



                            DataRow r = dt2.NewRow();

                            for (int i = 0; i < _sp.ColNames.Length; i++)

                            {
                                if (_sp.ColNames[i] == "科目编号")
                                {
                                    r[i] = rowA[i];
                                }
                                else if (_sp.ColNames[i] == "方向")

                                {

                                    r[i] = rowA[i];

                                }
                                else if (_sp.ColNames[i] == "上级科目")

                                {
                                    // As for auxiliary rows, 上级科目 is the subject's full
                                    // allsubname.
                                    DataRow[] p2 = dsSub.Tables[0].Select("subjectid=" + rowTz["subid"]);

                                    if (p2.Length > 0)

                                    {

                                        r[i] = p2[0]["allsubname"];

                                    }
                                }
                                else if (_sp.ColNames[i] == "是否关联方")
                                {
                                    if (dsSub != null)
                                    {
                                        DataRow[] pxgld = null;
                                        // An asttypeid of -3 makes astid be looked up as a subject
                                        // id in dsSub table 0, where isglf decides. Other types
                                        // look in table 1, which holds only isglf=1 entries, so
                                        // any match there counts as related.
                                        if (Convert.ToString(rowTz["asttypeid"]) == "-3")
                                        {
                                            pxgld = dsSub.Tables[0].Select("subjectid=" + rowTz["astid"]);
                                        }
                                        else
                                        {
                                            pxgld = dsSub.Tables[1].Select("id=" + rowTz["astid"]);
                                        }
                                        if (pxgld.Length > 0 && Convert.ToString(pxgld[0]["isglf"]) == "1")
                                        {
                                            r[i] = "关联方";
                                        }
                                        else
                                        {
                                            r[i] = "非关联方";
                                        }

                                    }
                                }
                                else if (_sp.ColNames[i] == "关联方属性")
                                {
                                    if (dsSub != null)
                                    {
                                        DataRow[] pxgld = null;
                                        if (Convert.ToString(rowTz["asttypeid"]) == "-3")
                                        {
                                            pxgld = dsSub.Tables[0].Select("subjectid=" + rowTz["astid"]);
                                        }
                                        else
                                        {
                                            pxgld = dsSub.Tables[1].Select("id=" + rowTz["astid"]);
                                        }
                                        if (pxgld.Length > 0)
                                        {
                                            r[i] = pxgld[0]["glfType"];
                                        }

                                    }
                                }
                                else

                                {

                                    // Remaining columns are copied from the pro_AuditBalance_tz
                                    // row by position.
                                    r[i] = rowTz[i];

                                }

                                if (blnNotNullData && blnAllZero_tz != false && _sp.ColNames[i] != "科目编号" && _sp.ColNames[i] != "方向" && _sp.ColNames[i] != "科目名称" && !_sp.ColNames[i].Contains("关联方") && _sp.ColNames[i] != "上级科目")

                                {

                                    if (!Convert.IsDBNull(rowTz[i]) && Convert.ToDecimal(rowTz[i]) != 0)

                                    {

                                        blnAllZero_tz = false;

                                    }

                                }

                            }

                            // Rows with some non-zero amount, or all rows when no filtering is
                            // asked for, are added after their subject and auxiliary rows.
                            if (blnNotNullData == false || blnAllZero_tz == false)

                                dt2.Rows.Add(r);

                        }

                    }

                }

                // Reached only after every stage has finished without an exception.
                _msg = "OK";


                return dt2;


            }

            catch (Exception ex)
            {
                // Any exception becomes the message in _msg with a null table; the using blocks
                // dispose the connections and any open transaction.
                _msg = ex.Message;
                return null;
            }



        }

    }
}
