/*
 * Resolves which accounting subjects an Excel column extraction should use, and holds small
 * helpers around it. The main method first reads the audit project database to find the
 * account-set file for the requested year. It then maps the chosen standard subject names, through
 * the system database, onto the account set's own subjects. Finally it splits those subjects by
 * the requested level into list_Sub and list_SelSub_ast, both stored on the passed parameter
 * object. The helpers convert Excel column letters and numbers both ways, poll a refresh flag
 * until it clears, and read the project start date with an optional move to the next year.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Threading;
using MiroLinPlugIn.Help;

namespace MiroLin.LORVALIA
{
    /// <summary>
    /// 科目提数单列模式
    /// </summary>
    public partial class GetData_col
    {
        /// <summary>
        /// 根据科目编码从 系统帐套审定数据表 获取配置科目集合
        /// </summary>
        /// <returns></returns>
        public List<Model_subject> GetActSubs_ofCode_SDB(model_colGetData_Where _sp, out string _msg)
        {
            // Both result lists are replaced on the parameter object up front, so every early
            // return below hands back an empty list_Sub with no entries from a previous call.
            _sp.list_Sub = new List<Model_subject>();
            _sp.list_SelSub_ast = new List<Model_subject>();

            // Every failure exit below overwrites _msg with the reason. The AllSub exit returns an
            // empty list while leaving _msg as "OK", so callers must read _msg as well as the
            // list.
            _msg = "OK";

            //给被审计单位的帐套数据库执行SQL语句
            DataSet dssqlData = new DataSet();
            // The audit database connection is disposed before the account-set database is opened
            // further down.
            using (SQLiteConnection _conAdt = Help_SQLite.GetSQLiteConnection(RibbonMiroLin.dbPathAdt))
            {
                Help_SQLite.OpenCon(_conAdt);
                // One command runs two statements and fills two tables. Tables[0] holds account
                // sets whose adtyear contains the year as a substring. Tables[1] holds the
                // distinct subids in pro_AuditBalance_tz for that exact year; later branches test
                // membership in it to route subjects into list_SelSub_ast.
                using (SQLiteCommand _cmdAdt = new SQLiteCommand("select id,filename,path from pro_DBAcct where adtyear like '%' || @year || '%';select distinct subid from pro_AuditBalance_tz where year=@year", _conAdt))
                {
                    _cmdAdt.Parameters.AddWithValue("@year", _sp.year);
                    using (SQLiteDataAdapter _daAdt = new SQLiteDataAdapter(_cmdAdt))
                    {
                        _daAdt.Fill(dssqlData);
                    }
                }
            }

            DataTable _dbAccts = dssqlData.Tables[0];
            DataTable _subsTb = dssqlData.Tables[1];
            if (_dbAccts.Rows.Count == 0)
            {
                _msg = "审计年度\"" + _sp.year + "\"未找到对应帐套！";
                return _sp.list_Sub;
            }
            // When several account sets match the year, only the first returned row is used.
            _sp.ActID = Convert.ToInt32(_dbAccts.Rows[0]["id"]);
            // The text of dbPathAdt up to, but not including, its last backslash is joined
            // directly to the stored path column, followed by a backslash and the file name.
            _sp.ActPath = RibbonMiroLin.dbPathAdt.Substring(0, RibbonMiroLin.dbPathAdt.LastIndexOf('\\')) + _dbAccts.Rows[0]["path"] + "\\" + _dbAccts.Rows[0]["filename"];

            DataTable _tbSData = null;

            using (SQLiteConnection _con = Help_SQLite.GetSQLiteConnection(_sp.ActPath))
            {
                Help_SQLite.OpenCon(_con);
                //系统帐套对应的标准科目体系
                object _acctCriterionID_obj = Help_SQLite.ExecuteScalar("select datavalue from bd_params where paramid=579", _con);
                if (_acctCriterionID_obj != null && !Convert.IsDBNull(_acctCriterionID_obj))
                {
                    _sp.AcctCriterion = Convert.ToInt32(_acctCriterionID_obj);
                }
                else
                {
                    _msg = "审计年度\"" + _sp.year + "\"的对应帐套\"" + _sp.ActPath + "\"没有与标准科目进行对应！";
                    return _sp.list_Sub;
                }
                //从标准科目中去获取，而不是审计后的工作区
                if (_sp.AllSub == "是")
                {
                    // The method returns here with the still-empty list and _msg left as "OK".
                    return _sp.list_Sub;
                }
                else
                {//根据科目获取
                    if (_sp.SubNames == null || _sp.SubNames.Length <= 0)
                    {
                        _msg = "请先选择科目！";
                        return _sp.list_Sub;
                    }
                    //检测系统库是否存在
                    if (!File.Exists(RibbonMiroLin.dbPathServer))
                    {
                        _msg = "系统库不存在：" + RibbonMiroLin.dbPathServer;
                        return _sp.list_Sub;
                    }

                    // Loads every standard subject of the account set's scheme from the system
                    // database. AcctCriterion is an int read above, so concatenating it into the
                    // SQL yields a plain number.
                    DataTable _dtSub = Help_SQLite.ExecuteDataTable("select subid,parentid,code,name,isdetail,level from sub_subject where subtypeid in (select typeid from sub_subtype where acctcriterionid=" + _sp.AcctCriterion + ")", RibbonMiroLin.dbPathServer);
                    _sp.list_DSub = new List<Model_subject>();
                    for (int _r = 0; _r < _sp.SubNames.Length; _r++)
                    {
                        // Each selected name is trimmed and stripped of single quotes before the
                        // exact-match filter. A name shared by several standard subjects adds each
                        // of them; a name matching none adds nothing.
                        DataRow[] _rs = _dtSub.Select("name='" + _sp.SubNames[_r].Trim().Replace("'", "") + "'");
                        foreach (DataRow pr in _rs)
                        {
                            Model_subject _dsub = new Model_subject
                            {
                                Subjectid = pr.Field<long>("subid"),
                                SubName = pr.Field<string>("name"),
                                Subcode = pr.Field<string>("code")
                            };
                            _sp.list_DSub.Add(_dsub);
                        }
                    }
                    if (_sp.list_DSub == null || _sp.list_DSub.Count == 0)
                    {
                        _msg = "未找到对应的标准科目！";
                        return _sp.list_Sub;
                    }

                    // Builds a comma-separated id list with a trailing comma. For example, ids 5
                    // and 9 give "5,9,", which the query below trims to "5,9" for its IN clause.
                    string _Subjectids_in = "";
                    for (int _r = 0; _r < _sp.list_DSub.Count; _r++)
                    {
                        _Subjectids_in += _sp.list_DSub[_r].Subjectid + ",";
                    }
                    //是否存在
                    if (string.IsNullOrWhiteSpace(_Subjectids_in))
                    {
                        _msg = "未找到对应的标准科目";
                        return _sp.list_Sub;
                    }
                    // Maps the standard ids onto the account set's own subjects through dsubid.
                    // isitem is 1 when a selected bd_sub_class row exists for the subject.
                    // Ordering by sclevels and then subcode decides which row each level branch
                    // meets first, and their prefix tests keep only codes not covered by an
                    // earlier one.
                    _tbSData = Help_SQLite.ExecuteDataTable(string.Format("select S.subjectid,subcode,name,sclevels,isdetail,(case when sc.classid is not null then 1 else 0 end) isitem from bd_subject s left join bd_sub_class sc on s.subjectid=sc.subjectid and sc.selected=1 where dsubid in ({0}) order by sclevels,subcode ", _Subjectids_in.Substring(0, _Subjectids_in.Length - 1)), _con);

                    _con.Close();
                }

                // Only the named-subject path reaches this point, since the AllSub path has
                // already returned, so _tbSData is set here.
                if (_tbSData.Rows.Count == 0)
                {
                    _msg = "您选择的标准科目未能在帐套\"" + _sp.ActPath + "\"中找到对应科目！";
                    return _sp.list_Sub;
                }
                //全部
                if (_sp.JiCi == frm_ExcelGetData_Col.ary_slv[0])
                {
                    foreach (DataRow row in _tbSData.Rows)
                    {
                        //重复命名时，只获取一级科目
                        var _matchs = _sp.list_Sub.Where(sb => row["subcode"].ToString().IndexOf(sb.Subcode) != 0);
                        if (_matchs.Count() == _sp.list_Sub.Count)
                        {
                            _sp.list_Sub.Add(new Model_subject
                            {
                                Subjectid = Convert.ToInt64(row["subjectid"]),
                                IsItem = Convert.ToInt32(row["isitem"]) == 1,
                                Subcode = row.Field<string>("subcode"),
                                SubName = row.Field<string>("name")
                            });
                        }
                    }
                }
                //一级科目
                else if (_sp.JiCi == frm_ExcelGetData_Col.ary_slv[1])
                {
                    List<Model_subject> _list_sbT = new List<Model_subject>();
                    foreach (DataRow row in _tbSData.Rows)
                    {
                        // Here the test looks for an earlier code followed by a dot anywhere in
                        // the row's subcode. Rows with no such occurrence become top entries in
                        // _list_sbT.
                        var _matchs = _list_sbT.Where(sb => row["subcode"].ToString().IndexOf(sb.Subcode + ".") < 0);
                        if (_matchs.Count() == _list_sbT.Count)
                        {
                            Model_subject _model = new Model_subject
                            {
                                Subjectid = Convert.ToInt64(row["subjectid"]),
                                IsItem = Convert.ToInt32(row["isitem"]) == 1,
                                Subcode = row.Field<string>("subcode"),
                                SubName = row.Field<string>("name"),
                                Level = Convert.ToInt32(row["sclevels"])
                            };
                            _list_sbT.Add(_model);
                        }
                    }
                    // Each top entry is added to list_Sub. An item subject also goes to
                    // list_SelSub_ast and its descendants are skipped. Otherwise it also goes to
                    // list_SelSub_ast when its id is in Tables[1], and every row whose code starts
                    // with its code plus a dot is appended to list_Sub after it.
                    foreach (Model_subject sb in _list_sbT)
                    {
                        _sp.list_Sub.Add(sb);
                        if (sb.IsItem)
                        {
                            _sp.list_SelSub_ast.Add(sb);
                            continue;
                        }
                        // Tables[1] subids are read as int and compared with the long Subjectid.
                        if (_subsTb.AsEnumerable().Where(c => c.Field<int>("subid") == sb.Subjectid).Count() > 0)
                        {
                            _sp.list_SelSub_ast.Add(sb);
                        }
                        IEnumerable<DataRow> _rows = _tbSData.AsEnumerable().Where(c => c.Field<string>("subcode").StartsWith(sb.Subcode + "."));
                        foreach (DataRow row in _rows)
                        {
                            Model_subject sb_sub = new Model_subject
                            {
                                Subjectid = Convert.ToInt64(row["subjectid"]),
                                IsItem = Convert.ToInt32(row["isitem"]) == 1,
                                Subcode = row.Field<string>("subcode"),
                                SubName = row.Field<string>("name"),
                                Level = Convert.ToInt32(row["sclevels"])
                            };
                            _sp.list_Sub.Add(sb_sub);
                        }
                    }
                }
                //最下级以及非末级
                else if (_sp.JiCi == frm_ExcelGetData_Col.ary_slv[2])
                {
                    // Collects the uncovered codes with the same plain prefix test as the first
                    // branch.
                    List<Model_subject> _list_sbT = new List<Model_subject>();
                    foreach (DataRow row in _tbSData.Rows)
                    {
                        //重复命名时，只获取最下级科目
                        var _matchs = _list_sbT.Where(sb => row["subcode"].ToString().IndexOf(sb.Subcode) != 0);
                        if (_matchs.Count() == _list_sbT.Count)
                        {
                            _list_sbT.Add(new Model_subject
                            {
                                Subjectid = Convert.ToInt64(row["subjectid"]),
                                IsItem = Convert.ToInt32(row["isitem"]) == 1,
                                Subcode = row.Field<string>("subcode"),
                                SubName = row.Field<string>("name"),
                                Level = Convert.ToInt32(row["sclevels"])
                            });
                        }
                    }
                    // Unlike the previous branch, the top entry itself is never put in list_Sub;
                    // only its dotted descendants are. Item subjects and subjects listed in
                    // Tables[1] go to list_SelSub_ast.
                    foreach (Model_subject sb in _list_sbT)
                    {
                        if (sb.IsItem)
                        {
                            _sp.list_SelSub_ast.Add(sb);
                            continue;
                        }
                        if (_subsTb.AsEnumerable().Where(c => c.Field<int>("subid") == sb.Subjectid).Count() > 0)
                        {
                            _sp.list_SelSub_ast.Add(sb);
                        }
                        IEnumerable<DataRow> _rows = _tbSData.AsEnumerable().Where(c => c.Field<string>("subcode").StartsWith(sb.Subcode + "."));
                        foreach (DataRow row in _rows)
                        {
                            Model_subject sb_sub = new Model_subject
                            {
                                Subjectid = Convert.ToInt64(row["subjectid"]),
                                IsItem = Convert.ToInt32(row["isitem"]) == 1,
                                Subcode = row.Field<string>("subcode"),
                                SubName = row.Field<string>("name"),
                                Level = Convert.ToInt32(row["sclevels"])
                            };
                            _sp.list_Sub.Add(sb_sub);
                        }
                    }
                }
                //最下级
                else if (_sp.JiCi == frm_ExcelGetData_Col.ary_slv[3])
                {
                    // Every row is judged on its own, without prefix grouping.
                    foreach (DataRow row in _tbSData.Rows)
                    {
                        Model_subject msub = new Model_subject
                        {
                            Subjectid = Convert.ToInt64(row["subjectid"]),
                            IsItem = Convert.ToInt32(row["isitem"]) == 1,
                            Subcode = row.Field<string>("subcode"),
                            SubName = row.Field<string>("name"),
                            Level = Convert.ToInt32(row["sclevels"])
                        };

                        // A detail row goes to list_SelSub_ast when it is an item or listed in
                        // Tables[1], and otherwise to list_Sub. A non-detail row can only reach
                        // list_SelSub_ast, and only when listed in Tables[1].
                        if (row["isdetail"].ToString() == "1")
                        {
                            if (row["isitem"].ToString() == "1" || _subsTb.AsEnumerable().Where(c => c.Field<int>("subid") == msub.Subjectid).Count() > 0)
                            {
                                _sp.list_SelSub_ast.Add(msub);
                            }
                            else
                            {
                                _sp.list_Sub.Add(msub);
                            }
                        }
                        else
                        {
                            if (_subsTb.AsEnumerable().Where(c => c.Field<int>("subid") == msub.Subjectid).Count() > 0)
                            {
                                _sp.list_SelSub_ast.Add(msub);
                            }
                        }
                    }
                }
                else
                {
                    _msg = "无法识别的科目级次：\"" + _sp.JiCi + "\"";
                }

                // The caller receives list_Sub directly and reads list_SelSub_ast, ActID, ActPath
                // and AcctCriterion from _sp.
                return _sp.list_Sub;
            }
        }

        /// <summary>
        /// 获取Excel的列 可以通过数字来 转换成 字母
        /// 对应的转换方法见 ：ExcelColIndexToInt
        /// </summary>
        /// <param name="index"></param>
        /// <returns>列的 字母 编码，如：AA</returns>
        public string ExcelColIndexToChar(int index)
        {
            string str = "";
            int i;
            // Takes a 1-based column number. Above 26, a leading letter comes from index / 26,
            // minus one when the index is a multiple of 26, because that column ends in Z. For
            // example, 27 gives i=1 and "AA"; 52 gives i=2 with remainder 0, so 'A' then "AZ"; 702
            // gives "ZZ".
            if (index > 26)
            {
                i = index / 26;

                if (index % 26 == 0)
                {
                    str += Convert.ToChar(64 + i - 1);
                }
                else
                    str += Convert.ToChar(64 + i);
            }
            // The final letter is index % 26, with a remainder of 0 standing for Z, so 26 yields
            // "Z".
            if (index % 26 != 0)
            {
                i = index % 26;
                str += Convert.ToChar(64 + i);
            }
            else
            {

                str += "Z";
            }
            return str;
        }
        /// <summary>
        /// 将excel的英文名转 转成  对应 整数类型 的变量名
        /// </summary>
        /// <param name="_cn">excel 列名</param>
        /// <returns></returns>
        public int ExcelColIndexToInt(string _cn)
        {
            // Inverts ExcelColIndexToChar for one- and two-letter names, ignoring case. For
            // example, "C" gives 67-64=3 and "AB" gives 1*26+2=28. Any other length returns -1.
            string str = _cn.ToUpper();
            int i = -1;
            if (str.Length == 1)
            {
                i = Convert.ToInt32(str[0]) - 64;
            }
            else if (str.Length == 2)
            {
                int t = Convert.ToInt32(str[0]) - 64;
                i = t * 26 + Convert.ToInt32(str[1]) - 64;
            }
            return i;
        }
        /// <summary>
        /// 判断锁定数据 是否刷新完成。
        /// 根据Pro_auditProject的参数【SDB_Refresh_State】判断，
        /// 返为0时表示刷新完成。
        /// </summary>
        /// <param name="_con"></param>
        public void GetSDB_RefreshState(SQLiteConnection _con)
        {
            try
            {
                bool refreshing = true;
                // Blocks the calling thread, sleeping 500 ms before each read of SDB_Refresh_State
                // through the supplied connection, until the value reads "0". There is no timeout,
                // so a state that never returns to 0 keeps it looping.
                while (refreshing)
                {
                    Thread.Sleep(500);
                    object scalar = Help_SQLite.ExecuteScalar("select SDB_Refresh_State from Pro_auditProject ", _con);
                    if (scalar.ToString() == "0")
                    {
                        refreshing = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including the NullReferenceException from a null scalar, is
                // logged and ends the wait the same way a finished refresh does, so callers cannot
                // tell the two apart.
                Help_WriteLog.GetInstance().WriteError(ex.Message, "", true);
                return;
            }
        }
        /// <summary>
        /// 获取项目开始日期，项目可选跨年，故根据日期添加的 状态 判断是否多年。
        /// </summary>
        /// <returns></returns>
        public DateTime GetProBDate()
        {
            // Both values come from scalar subqueries inside a single select against the audit
            // database.
            DataTable _dtP = DbHelper.GetDbDataTable(
            "select (select BeginDate from Pro_auditProject) BeginDate,(select value from Pro_Parameter where key='AddYearChecked') AddYearChecked"
            , RibbonMiroLin.dbPathAdt);
            if (_dtP.Rows.Count == 0)
                throw new Exception("项目已损坏，代号：1607181623");
            DateTime _proBDate = Convert.ToDateTime(_dtP.Rows[0]["BeginDate"]);
            // When AddYearChecked is "1", the start moves to January 1 of the year after
            // BeginDate, so any BeginDate in year Y yields January 1 of Y+1. Otherwise BeginDate
            // is returned unchanged.
            if (Convert.ToString(_dtP.Rows[0]["AddYearChecked"]) == "1")
            {//是否添加年
                _proBDate = new DateTime(_proBDate.Year + 1, 1, 1);
            }
            return _proBDate;
        }
        /// <summary>
        /// 显示消息
        /// </summary>
        /// <param name="msg"></param>
        public void ShowMsg(String msg)
        {
            // Delegates display to the shared YSParamer instance.
            YSParamer.GetInstance().ShowMsg(msg);
        }
    }
}
