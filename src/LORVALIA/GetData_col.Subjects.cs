/*
 * Reads accounting data from SQLite account-set databases for a column-based data fetch. It covers
 * three jobs: listing the subjects of entries that share a credid and sit on the other
 * debit/credit side, building a rolled-up per-subject balance table for a period range, and
 * resolving which account-set subjects match chosen standard subject names. PeerSub_2 fills the
 * shared cached table dt_AllCreditem once and scans it, and PeerSub opens a database only while
 * that cache is still null. GetYuErBiao_Detail runs a batch of temp-table statements on the
 * caller's connection and reads the last table back. GetActSubs_ofCode chains the audit,
 * account-set and server databases and writes its results into the passed condition object as well
 * as returning them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Data;

namespace MiroLin.LORVALIA
{
    public partial class GetData_col
    {
        /// <summary>
        /// 取得对方科目
        /// </summary>
        /// <param name="credid"></param>
        /// <param name="_Debit"></param>
        /// <param name="_credit"></param>
        /// <param name="_con"></param>
        /// <returns></returns>
        public string PeerSub_2(string credid, decimal _Debit,decimal _credit,System.Data.SQLite.SQLiteConnection _con)
        {
            // The cache holds every bd_creditem row with credid above zero, plus its subject code
            // and full name. Once it is loaded this method never reloads it, so _con is only used
            // while dt_AllCreditem is still null.
            if (dt_AllCreditem == null)
            {
                dt_AllCreditem = Help_SQLite.ExecuteDataTable(" select credid,ifnull(debit,0) debit,ifnull(credit,0) credit,subcode,allsubname from bd_creditem ci left join bd_subject s on ci.subjectid=s.subjectid where credid>0 order by credid", _con);
            }
            // credid is placed directly into the DataTable filter expression, so it has to be text
            // that reads as a valid number there. The matching cached rows form the set of entries
            // being compared.
            DataRow[] dr = dt_AllCreditem.Select("credid="+credid);
            decimal temp;
            // Normalizes the given amounts so both are non-negative: a negative debit moves to the
            // credit side as a positive amount, and otherwise a negative credit moves to the debit
            // side. Example: _Debit = -50, _credit = 0 becomes _Debit = 0, _credit = 50.
            if (_Debit < 0) {  temp = _Debit; _Debit = 0; _credit =-1* temp; }
            else if(_credit <0)
            { temp = _credit; _credit = 0; _Debit = -1 * temp; }

            // Accumulates "subcode-allsubname;" pairs, so a non-empty result always ends with ';'
            // and an empty string means no row qualified.
            String newsubcode="";
            bool b_ok = false;
            foreach(DataRow r in dr)
            {
                b_ok = false;
                decimal cr = System.Convert.ToDecimal(r["Credit"]);
                decimal dr_ = System.Convert.ToDecimal(r["debit"]);
                // Each cached row is normalized the same way, so a row with a negative credit
                // counts as a debit when the sides are compared.
                if (dr_ < 0) { temp = dr_; dr_ = 0; cr = -1 * temp; }
                else if (cr < 0)
                { temp = cr; cr = 0; dr_ = -1 * temp; }


                // When the given amount ends up on the credit side (or both amounts are zero), a
                // row qualifies only if its credit is zero; otherwise only if its debit is zero.
                // Example: a given _credit of 50 picks a row with debit 30 and credit 0, and also
                // rows where both are zero.
                if (_Debit == 0 )
                {
                    if (cr == 0)
                    {
                        b_ok = true;
                    }
                }
                else 
                {
                    if (dr_ == 0)
                    {
                        b_ok = true;
                    }
                }

                if (b_ok)
                {
                    string subcode = r["subcode"].ToString(); 
                    // Prefixing ';' lets the first pair match too, and the trailing '-' stops code
                    // 1001 from matching an existing 100101. Each subcode is therefore listed
                    // once, in the order the rows come from the cache.
                    if((";" + newsubcode).IndexOf(";" + subcode + "-") == -1)
                    {
                        newsubcode += subcode + "-" + r["allsubname"].ToString() + ";";
                    }
                }

            }
            return newsubcode;
        }

        /// <summary>
        /// Opens a connection from the db path only while dt_AllCreditem is null, and passes a null
        /// connection otherwise, so calls after the cache is loaded skip opening the database. The
        /// work is done by the PeerSub overload that takes a connection, and the using block
        /// disposes the connection even if that call throws.
        /// </summary>
        public string PeerSub(string _credid, decimal _Debit, decimal _credit, string db)
        {
            String s ="";
            if (dt_AllCreditem == null)
            {
                using (System.Data.SQLite.SQLiteConnection _con = Help_SQLite.GetSQLiteConnection(db))
                {
                    _con.Open();
                    s = PeerSub(_credid, _Debit, _credit, _con);
                    _con.Close();

                }
            }
            else
            {
                s = PeerSub(_credid, _Debit, _credit, (System.Data.SQLite.SQLiteConnection)null);
            }
           return s;
        }

        /// <summary>
        /// 取得余额表明细数据
        /// </summary>
        /// <param name="con"></param>
        /// <param name="b_begin"></param>
        /// <param name="BPeriodID_tmp"></param>
        /// <param name="EPeriodID_tmp"></param>
        /// <param name="_year"></param>
        /// <param name="InitYear_tmp"></param>
        /// <param name="dt_startDate"></param>
        /// <returns></returns>
        public System.Data.DataTable GetYuErBiao_Detail(System.Data.SQLite.SQLiteConnection con, bool b_begin, int BPeriodID_tmp, int EPeriodID_tmp, int _year, int InitYear_tmp, System.Data.DataTable dt_startDate, string act_subs)
        {
            // All statements are collected first and handed as one list to
            // Help_SQLite.ExecuteNonQuery on the caller's connection. Temp-schema tables are
            // visible only to that connection and remain after this method returns, which is why
            // the batch starts by dropping them.
            List<string> list_sql = new List<string>();

            //年初余额
            list_sql.Add(" drop table if exists temp.nybala;drop table if exists temp.sumfs;drop table if exists temp.ysumfs;drop table if exists temp.bala; drop table if exists temp.bbtable; ");

            // temp.nybala sums debit, credit and the raw columns per subject over every period
            // before BPeriodID_tmp, rounded to 4 places, giving the amounts brought into the start
            // period. Subjects with no such rows get no row here.
            StringBuilder sbSql = new StringBuilder();
            /*1*/
            sbSql.Append(" create table temp.nybala as select subjectid ,isdebit,ifnull(round(sum(debit),4),0) dbala,ifnull(round(sum(credit),4),0) cbala, ifnull(round(sum(rawdebit),4),0) drawbala,ifnull(round(sum(rawcredit),4),0) crawbala from bd_creditems ci  where 1=1 ");
            if (b_begin)
            {
                // With b_begin, rows whose credid is even or positive are kept, so only negative
                // odd credids drop out of the opening sums. Without it every credid counts.
                sbSql.Append(" and (credid%2=0 or credid>0) ");
            }
            sbSql.Append("  and Periodid<" + BPeriodID_tmp + " group by ci.subjectid;");
            list_sql.Add(sbSql.ToString());
            list_sql.Add("create unique index index_tpnyba on nybala(subjectid)");

            sbSql.Clear();
            /*2*/
            sbSql.Append(" create table temp.sumfs as select subjectid,ifnull(sum(debit),0) debit,ifnull(sum(credit),0) credit,ifnull(sum(rawdebit),0) rawdebit,ifnull(sum(rawcredit),0) rawcredit from bd_creditems where 1=1");

            if (b_begin)
            {
                // With b_begin the movement also takes rows whose periodid is negative and odd, in
                // addition to the chosen range.
                sbSql.Append(" and (periodid between  " + BPeriodID_tmp + " and " + EPeriodID_tmp + " or (periodid%2!=0 and periodid<0) )");
            }
            else
            {
                sbSql.Append(" and (periodid between  " + BPeriodID_tmp + " and " + EPeriodID_tmp + " )");
            }
            sbSql.Append(" group by subjectid;");
            list_sql.Add(sbSql.ToString());
            list_sql.Add("create unique index index_sumfs on sumfs(subjectid)");

            sbSql.Clear();
            /*3*/
            sbSql.Append(" create table temp.ysumfs as select subjectid,ifnull(sum(debit),0) ydebit,ifnull(sum(credit),0) ycredit,ifnull(sum(rawdebit),0) yrawdebit,ifnull(sum(rawcredit),0) yrawcredit from bd_creditems where 1=1");
            // temp.ysumfs holds year-to-date totals ending at EPeriodID_tmp. In the initial year
            // it spans every period up to the end and keeps rows with an odd or positive credid,
            // which drops zero and negative even credids.
            if (_year == InitYear_tmp)
            {
                sbSql.Append(" and  (credid%2!=0 or credid>0)  and periodid <=" + EPeriodID_tmp);
            }
            else
            {
                // Otherwise the range starts at the periodid that dt_startDate gives for period 1
                // of _year. If no such row exists, the [0] index throws before any SQL runs.
                sbSql.Append(" and (periodid between " + dt_startDate.Select("year=" + _year + " and period=1")[0]["periodid"] + " and " + EPeriodID_tmp + ") ");
            }
            sbSql.Append(" group by subjectid;");
            list_sql.Add(sbSql.ToString());
            list_sql.Add(" create unique index index_ysumfs on ysumfs(subjectid)");

            // temp.bala starts from bd_subject and left-joins the three aggregates, so every
            // subject gets a row. Subjects without entries carry NULLs, which SUM skips in the
            // next step.
            list_sql.Add(" create table temp.bala as select s.subjectid,s.subcode,s.name,s.allsubname,s.isdebit,s.sclevels,s.isdetail, s.tofmoney,s.isitem,dbala,cbala,drawbala ,crawbala,debit,credit,rawdebit,rawcredit,ydebit,ycredit,yrawdebit,yrawcredit  from bd_subject s left join nybala ba on s.subjectid=ba.subjectid left join sumfs fs on s.subjectid=fs.subjectid left join ysumfs yfs on s.subjectid=yfs.subjectid;");
            list_sql.Add(" create unique index index_bala on bala(subjectid)");

            // temp.bbtable rolls each subject up together with every subject whose code begins
            // with its code. For example, 1002 sums the rows of 1002, 100201 and 100202, but not
            // 1003.
            StringBuilder sbTable1 = new StringBuilder();
            /*4)*/
            sbTable1.Append(" create table temp.bbtable as ");
            sbTable1.Append(" select s.subjectid,s.subcode,s.name,s.allsubname,s.isdebit,s.sclevels,s.isdetail,s.tofmoney,isitem, ");
            // SQLite substr with start 0 returns one character fewer than the length asked for,
            // hence length+1: for '1002', substr(subcode,0,5) gives the first 4 characters. The
            // balance is signed by the subject's own isdebit. Example: dbala 500 and cbala 200
            // give 300 for a debit subject and -300 otherwise. Appending ||'' turns each result
            // into text.
            sbTable1.Append(" ( select (case when s.isdebit=1 then round(sum(dbala),4)-round(sum(cbala),4) else round(sum(cbala),4)- round(sum(dbala),4) end) from temp.bala where substr(subcode,0,length(s.subcode)+1)=s.subcode )||''  bmbala, ");
            sbTable1.Append(" ( select (case when s.isdebit=1 then round(sum(drawbala),4)-round(sum(crawbala),4) else round(sum(crawbala),4)- round(sum(drawbala),4) end) from temp.bala where  substr(subcode,0,length(s.subcode)+1)=s.subcode )||''  rawbmbala, ");
            // The tm* movement columns and the y* year-to-date columns are plain rolled-up sums
            // with no sign handling or rounding.
            sbTable1.Append(" ( select sum(debit) from temp.bala where substr(subcode,0,length(s.subcode)+1)=s.subcode )||''  tmsumdebit, ");
            sbTable1.Append(" ( select sum(credit) from temp.bala where  substr(subcode,0,length(s.subcode)+1)=s.subcode )||''  tmsumcredit, ");
            sbTable1.Append(" ( select sum(rawdebit) from temp.bala where substr(subcode,0,length(s.subcode)+1)=s.subcode )||'' tmsumrawdebit, ");
            sbTable1.Append(" ( select sum(rawcredit) from temp.bala where  substr(subcode,0,length(s.subcode)+1)=s.subcode )||'' tmsumrawcredit, ");
            sbTable1.Append(" ( select sum(ydebit) from temp.bala where substr(subcode,0,length(s.subcode)+1)=s.subcode )||'' as ysumdebit, ");
            sbTable1.Append(" ( select sum(ycredit) from temp.bala where substr(subcode,0,length(s.subcode)+1)=s.subcode )||'' as ysumcredit, ");
            sbTable1.Append(" ( select sum(yrawdebit) from temp.bala where substr(subcode,0,length(s.subcode)+1)=s.subcode )||'' as ysumrawdebit, ");
            sbTable1.Append(" ( select sum(yrawcredit) from temp.bala where substr(subcode,0,length(s.subcode)+1)=s.subcode )||'' as ysumrawcredit ");
            sbTable1.Append(" from temp.bala s; ");
            list_sql.Add(sbTable1.ToString());

            Help_SQLite.ExecuteNonQuery(list_sql, con);
            StringBuilder sbSQL3 = new StringBuilder();
            // string.Format later replaces {0} with 100, so every amount column comes back divided
            // by 100. For that reason the SQL text must contain no other braces. The ids are cast
            // back to bigint.
            sbSQL3.Append("select cast(subjectid as bigint) subjectid,subcode,name,allsubname,isdebit,sclevels,isdetail,cast(tofmoney as bigint)  tofmoney,isitem,bmbala/{0} bmbala,rawbmbala/{0} rawbmbala,tmsumdebit/{0} tmsumdebit,tmsumcredit/{0} tmsumcredit,tmsumrawdebit/{0} tmsumrawdebit,tmsumrawcredit/{0} tmsumrawcredit,ysumdebit/{0} ysumdebit,ysumcredit/{0} ysumcredit,ysumrawdebit/{0} ysumrawdebit,ysumrawcredit/{0} ysumrawcredit from temp.bbtable where 1=1 ");
            // act_subs is taken as a comma-separated id list ending in a comma, which Substring
            // removes. An empty string skips the filter, while null throws at Length.
            sbSQL3.Append(act_subs == "" ? "" : " and subjectid in (" + act_subs.Substring(0, act_subs.Length - 1) + ") ");
            sbSQL3.Append(" order by subcode; ");
            // Ordering by subcode places each parent code directly before the codes that extend
            // it.
            return Help_SQLite.ExecuteDataTable(string.Format(sbSQL3.ToString(), 100), con);
        }



        /// <summary>
        /// 根据实际小分类查找，所有当前标准科目的明细科目，并添加到 list_Sub
        /// </summary>
        /// <param name="_sp">查找条件</param>
        /// <param name="_msg">提示信息</param>
        public List<Model_subject> GetActSubs_ofCode(model_colGetData_Where _sp, out string _msg)
        {
            // Both result lists are replaced first, so every early return hands back an empty list
            // and _msg carries the reason.
            _sp.list_Sub = new List<Model_subject>();
            _sp.list_SelSub_ast = new List<Model_subject>();

            _msg = "OK";
            SQLiteConnection sqlcon = Help_SQLite.GetSQLiteConnection_pwd(RibbonMiroLin.dbPathAdt);
            sqlcon.Open();
            // The account set is found by a LIKE substring match on adtyear, with single quotes
            // doubled. When several rows match, only the first one is used.
            System.Data.DataTable dt = Help_SQLite.ExecuteDataTable("select id,filename,path from pro_DBAcct where adtyear like '%" + (_sp.year + "").Replace("'", "''") + "%'", sqlcon);
            if (dt.Rows.Count == 0)
            {
                sqlcon.Close();
                _msg = "审计年度\"" + _sp.year + "\"未找到对应帐套！";
                return _sp.list_Sub;
            }
            _sp.ActID = System.Convert.ToInt32(dt.Rows[0]["id"]);
            // The folder of dbPathAdt, without its trailing backslash, is joined directly to the
            // row's path; no separator is inserted between them, only between path and filename.
            _sp.ActPath = RibbonMiroLin.dbPathAdt.Substring(0, RibbonMiroLin.dbPathAdt.LastIndexOf('\\')) + dt.Rows[0]["path"] + "\\" + dt.Rows[0]["filename"];

            SQLiteConnection sqlcon_act = Help_SQLite.GetSQLiteConnection(_sp.ActPath);
            Help_SQLite.OpenCon(sqlcon_act);
            // The bd_params row with paramid 579 supplies AcctCriterion, which later selects the
            // standard subject types. A missing or NULL value ends the search with a message.
            object obj = Help_SQLite.ExecuteScalar("select datavalue from bd_params where paramid=579", sqlcon_act);
            if (obj != null && !System.Convert.IsDBNull(obj))
            {
                _sp.AcctCriterion = System.Convert.ToInt32(obj);
            }
            else
            {
                sqlcon.Close();
                sqlcon_act.Close();
                _msg ="审计年度\"" +_sp.year+"\"的对应帐套\""+ _sp.ActPath + "\"没有与标准科目进行对应！";
                return _sp.list_Sub;
            }
            // Unlike the other early returns, this one leaves _msg as "OK".
            if(_sp.AllSub=="是")
            {
                sqlcon.Close();
                sqlcon_act.Close();
                return _sp.list_Sub;
            }//如果是全部科目，直接返回空值

            if(_sp.SubNames == null || _sp.SubNames.Length ==0 )
            {
                sqlcon.Close();
                sqlcon_act.Close();
                _msg = "请先选择科目！";
                return _sp.list_Sub;
            }
            SQLiteConnection sqlcon_s = Help_SQLite.GetSQLiteConnection_pwd(RibbonMiroLin.dbPathServer);
            sqlcon_s.Open();
            // Standard subjects are read from the server database, limited to the subject types of
            // AcctCriterion, and that connection is closed straight after loading.
            System.Data.DataTable dt_tmp = Help_SQLite.ExecuteDataTable("select subid,parentid,code,name,isdetail,level from sub_subject where subtypeid in (select typeid from sub_subtype where acctcriterionid=" + _sp.AcctCriterion + ")", sqlcon_s);
            sqlcon_s.Close();
            _sp.list_DSub = new List<Model_subject>();
            for (int i = 0; i < _sp.SubNames.Length ; i++)
            {
                // Each selected name matches every standard subject whose name contains it
                // (culture-sensitive IndexOf). One name can therefore yield many subjects, and
                // overlapping names can add the same subject twice, which only repeats an id in
                // the IN list below.
                System.Data.DataRow[] drs = dt_tmp.AsEnumerable().Where(a => a.Field<string>("name").IndexOf(_sp.SubNames[i]) != -1).ToArray();
                foreach (DataRow dr in drs)
                {
                    Model_subject s_tmp = new Model_subject();
                    s_tmp.Subjectid = dr.Field<long>("subid");
                    s_tmp.SubName = dr.Field<string>("name");
                    s_tmp.Subcode = dr.Field<string>("code");
                    _sp.list_DSub.Add(s_tmp);
                }
            } //从审核系统找到对应科目           
            // If nothing matched, the else branch closes the connections and returns the empty
            // list.
            if (_sp.list_DSub != null && _sp.list_DSub.Count != 0)
            {
                // The audit connection is no longer needed once ActPath is known.
                sqlcon.Close();
                string pids = "";
                // Builds "id1,id2,"; the trailing comma is cut off inside the query.
                for (int i = 0; i < _sp.list_DSub.Count ; i++)
                {
                    pids += _sp.list_DSub[i].Subjectid + ",";
                }
                if (pids != "")
                {
                    // Account subjects mapped to these standard ids through dsubid come back
                    // ordered by sclevels and then subcode, so lower level numbers are seen first.
                    // The modes below rely on that order when they keep only the first subject of
                    // each branch.
                    System.Data.DataTable dt_actSubs = Help_SQLite.ExecuteDataTable(
                            string.Format("select subjectid,subcode,name,sclevels,isdetail,isitem from bd_subject where dsubid in ({0}) order by sclevels,subcode ",
                            pids.Substring(0, pids.Length - 1)), sqlcon_act);
                    // The rows are already in dt_actSubs, so the account-set connection can close
                    // here.
                    sqlcon_act.Close();
                    if (dt_actSubs.Rows.Count != 0)
                    {
                        // JiCi is compared with the entries of frm_ExcelGetData_Col.ary_slv to
                        // choose the mode. In this mode a row is kept only when MyConst.Contains
                        // reports no match against any already kept code.
                        if (_sp.JiCi == frm_ExcelGetData_Col.ary_slv[0])//全部显示
                        {
                            foreach (DataRow row in dt_actSubs.Rows)
                            {
                                var temp = _sp.list_Sub.Where(a => (shenhe.LORVALIA.MyConst.Contains(a.Subcode, row["subcode"].ToString())));

                                if (temp.Count() == 0) //第一个和所有的父科目都不一样，才插入
                                {
                                    _sp.list_Sub.Add(new Model_subject()
                                    {
                                        Subjectid = System.Convert.ToInt64(row["subjectid"]),
                                        IsItem = System.Convert.ToInt32(row["isitem"]) == 1 ? true : false,
                                        Subcode = row.Field<string>("subcode"),
                                        SubName = row.Field<string>("name"),
                                        Level = System.Convert.ToInt32(row["sclevels"])
                                    });
                                }
                            }
                        }
                        else if (_sp.JiCi == frm_ExcelGetData_Col.ary_slv[1])//集中显示
                        {
                            // Modes 1 and 2 first build the same set of first-kept subjects in
                            // l_tmp. This mode then adds each of them followed by the rows that
                            // MyConst.Contains ties to it, giving parent-then-children groups. The
                            // length test keeps the subject itself from being added a second time.
                            List<Model_subject> l_tmp = new List<Model_subject>();
                            foreach (DataRow row in dt_actSubs.Rows)
                            {
                                var temp = l_tmp.Where(a => (shenhe.LORVALIA.MyConst.Contains(a.Subcode, row["subcode"].ToString())));
                                if (temp.ToArray().Count() == 0) //第一个和所有的父科目都不一样，才插入
                                {
                                    l_tmp.Add(new Model_subject()
                                    {
                                        Subjectid = System.Convert.ToInt64(row["subjectid"]),
                                        IsItem = System.Convert.ToInt32(row["isitem"]) == 1 ? true : false,
                                        Subcode = row.Field<string>("subcode"),
                                        SubName = row.Field<string>("name"),
                                        Level = System.Convert.ToInt32(row["sclevels"])
                                    });
                                }
                            }
                            foreach (Model_subject sb in l_tmp)
                            {
                                _sp.list_Sub.Add(sb);
                                // IsItem subjects are also placed in list_SelSub_ast, and the rows
                                // tied to them are not expanded into list_Sub.
                                if (sb.IsItem)//如果标识存在说明，按精细科目查找
                                {
                                    _sp.list_SelSub_ast.Add(sb);
                                    continue;
                                }
                                IEnumerable<DataRow> dr_result = dt_actSubs.AsEnumerable().Where(a => (shenhe.LORVALIA.MyConst.Contains(sb.Subcode, a.Field<string>("subcode")) && a.Field<string>("subcode").Length > sb.Subcode.Length));
                                foreach (DataRow r in dr_result)
                                {
                                    _sp.list_Sub.Add(new Model_subject()
                                    {
                                        Subjectid = System.Convert.ToInt64(r["subjectid"]),
                                        IsItem = System.Convert.ToInt32(r["isitem"]) == 1 ? true : false,
                                        Subcode = r.Field<string>("subcode"),
                                        SubName = r.Field<string>("name"),
                                        Level = System.Convert.ToInt32(r["sclevels"])
                                    });
                                }
                            }
                        }
                        else if (_sp.JiCi == frm_ExcelGetData_Col.ary_slv[2])//中间级
                        {
                            List<Model_subject> l_tmp = new List<Model_subject>();
                            foreach (DataRow row in dt_actSubs.Rows)
                            {
                                var temp = l_tmp.Where(a => (shenhe.LORVALIA.MyConst.Contains(a.Subcode, row["subcode"].ToString())));
                                if (temp.Count() == 0) //第一个和所有的父科目都不一样，才插入
                                {
                                    l_tmp.Add(new Model_subject()
                                    {
                                        Subjectid = System.Convert.ToInt64(row["subjectid"]),
                                        IsItem = System.Convert.ToInt32(row["isitem"]) == 1 ? true : false,
                                        Subcode = row.Field<string>("subcode"),
                                        SubName = row.Field<string>("name"),
                                        Level = System.Convert.ToInt32(row["sclevels"])
                                    });
                                }
                            }
                            // Unlike mode 1, the first-kept subjects themselves never enter
                            // list_Sub. Non-IsItem ones contribute only their longer-coded
                            // matches, and IsItem ones go only to list_SelSub_ast.
                            foreach (Model_subject sb in l_tmp)
                            {
                                if (sb.IsItem)//如果标识存在说明，按精细科目查找
                                {
                                    _sp.list_SelSub_ast.Add(sb);
                                    continue;
                                }
                                IEnumerable<DataRow> dr_result = dt_actSubs.AsEnumerable().Where(a => (shenhe.LORVALIA.MyConst.Contains(sb.Subcode, a.Field<string>("subcode")) && a.Field<string>("subcode").Length > sb.Subcode.Length));
                                foreach (DataRow r in dr_result)
                                {
                                    _sp.list_Sub.Add(new Model_subject()
                                    {
                                        Subjectid = System.Convert.ToInt64(r["subjectid"]),
                                        IsItem = System.Convert.ToInt32(r["isitem"]) == 1 ? true : false,
                                        Subcode = r.Field<string>("subcode"),
                                        SubName = r.Field<string>("name"),
                                        Level = System.Convert.ToInt32(r["sclevels"])
                                    });
                                }
                            }
                        }
                        else if (_sp.JiCi == frm_ExcelGetData_Col.ary_slv[3])//明细科目
                        {
                            // Only rows with isdetail 1 are used, regardless of hierarchy. Each
                            // one goes to exactly one list: list_SelSub_ast when isitem is 1,
                            // otherwise list_Sub.
                            foreach (DataRow row in dt_actSubs.Rows)
                            {
                                if (row["isdetail"].ToString() != "1") continue;
                                Model_subject _subj = new Model_subject()
                                {
                                    Subjectid = System.Convert.ToInt64(row["subjectid"]),
                                    IsItem = System.Convert.ToInt32(row["isitem"]) == 1 ? true : false,
                                    Subcode = row.Field<string>("subcode"),
                                    SubName = row.Field<string>("name"),
                                    Level = System.Convert.ToInt32(row["sclevels"])
                                };
                                if (row["isitem"].ToString() == "1")
                                {
                                    _sp.list_SelSub_ast.Add(_subj);
                                    continue;
                                }
                                _sp.list_Sub.Add(_subj);
                            }
                        }
                        else
                        {
                            // Any other JiCi value adds every matched row to list_Sub unfiltered,
                            // in query order.
                            foreach (DataRow row in dt_actSubs.Rows)
                            {
                                Model_subject _subj = new Model_subject()
                                {
                                    Subjectid = System.Convert.ToInt64(row["subjectid"]),
                                    IsItem = System.Convert.ToInt32(row["isitem"]) == 1 ? true : false,
                                    Subcode = row.Field<string>("subcode"),
                                    SubName = row.Field<string>("name"),
                                    Level = System.Convert.ToInt32(row["sclevels"])
                                };
                                _sp.list_Sub.Add(_subj);
                            }
                        }
                    }
                    else
                        _msg = "您选择的标准科目未能在帐套\"" + _sp.ActPath + "\"中找到对应科目！";
                }
                else
                    _msg = "没有在标准科目列表中找到对应科目，请检查科目是否准确！";
            }
            else
            {
                sqlcon.Close();
                sqlcon_act.Close();
                sqlcon_s.Close();
            }
            return _sp.list_Sub;
        }

    }

}
