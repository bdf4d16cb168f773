/*
 * Refreshes an Excel audit work paper sheet from the project's SQLite database. The ribbon click
 * handler first checks the paper's lock flag. On the active sheet it then writes the title, fills
 * cells whose comments hold a QBBSJ(...) formula through WriteSheetSJBB and FindValue, and runs a
 * writer chosen by sheet name. It then triggers the GetData_col refresh and, when a comment starts
 * with jzxcs, a second refresh. WriteGridValues and WriteFXSBGridValues resize the block of rows
 * between two anchor cells to a DataTable's row count and copy its values in, while SqlText
 * escapes text spliced into the SQL run against dbPathAdt.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Interop.Excel;
using System.Data;
using DataTable = System.Data.DataTable;

using LORVALIA = MiroLin.LORVALIA;
using MiroLinPlugIn.Help;

namespace MiroLin
{
    public partial class RibbonMiroLin
    {
        /// <summary>
        /// 公用写入方法
        /// </summary>
        /// <param name="startCode">如"A1"</param>
        /// <param name="endCode">"A3"</param>
        /// <param name="dtGrid">数据集,需要四行三列</param>
        /// <param name="ws">Excel工作表</param>
        /// <returns>"":成功"*":失败</returns>
        static string WriteGridValues(string startCode, string endCode, DataTable dtGrid, Worksheet ws)
        {
            // Stays empty on success; the single catch below turns any Excel or data failure into
            // a message naming both anchor cells, and the sheet keeps whatever partial changes
            // were already made.
            string msg = "";
            try
            {
                Range Rangefirst = ws.Range[startCode];
                Range Rangelast = ws.Range[endCode];
                // The row just under the start anchor is the body row; only its values are
                // cleared, so its formatting survives for the rows inserted above it.
                Range rangeNow = ws.Rows[Rangefirst.Row + 1];
                rangeNow.Value = null;
                int iSt = Rangefirst.Row;
                int iEd = Rangelast.Row;
                // Deletes iEd - iSt - 2 rows at iSt + 2, keeping one body row so the end anchor
                // ends up directly under it. Example: start A1 and end A5 give i = 2 and 3,
                // removing rows 3 and 4, so the old row 5 becomes row 3; anchors two or fewer rows
                // apart delete nothing.
                for (int i = 2; i < iEd - iSt; i++)
                {
                    rangeNow = ws.Rows[iSt + 2];
                    rangeNow.EntireRow.Delete(XlDeleteShiftDirection.xlShiftUp);
                }
                // Inserts one row fewer than the table has rows, because the kept body row already
                // takes the first record; each insert at iSt + 1 copies formatting from the body
                // row below it, and zero or one data rows insert nothing.
                for (int i = 1; i < dtGrid.Rows.Count; i++)
                {
                    rangeNow = ws.Rows[iSt + 1];
                    rangeNow.EntireRow.Insert(XlDirection.xlUp, XlInsertFormatOrigin.xlFormatFromRightOrBelow);
                }
                // Record i goes to row iSt + i + 1 and data column j to sheet column j + 2, so the
                // first column lands in B and column A is left alone.
                for (int i = 0; i < dtGrid.Rows.Count; i++)
                {
                    for (int j = 0; j < dtGrid.Columns.Count; j++)
                    {
                        rangeNow = ws.Rows[iSt + i + 1].Columns[j + 2];
                        rangeNow.Value = dtGrid.Rows[i][j];
                        rangeNow.WrapText = true;
                    }
                    rangeNow = ws.Rows[iSt + i + 1];
                    // After autofit the height is capped at 400 points; anything under 21 is
                    // raised to 21, otherwise 8 points of padding are added, so an autofit height
                    // of 30 becomes 38 and one of 15 becomes 21.
                    decimal hMin = 21m; //最小2.5单位行高,=2.25字符
                    rangeNow.AutoFit();
                    decimal hya = (decimal)rangeNow.Rows.Height;
                    hMin = hMin > 400 ? 400 : hMin;//最大400单位行高,400rpt约11字符
                    hya = hya > 400 ? 400 : hya;
                    if (hya < hMin)
                    {
                        rangeNow.Rows.RowHeight = hMin;
                    }
                    else
                    {
                        rangeNow.Rows.RowHeight = hya + 8;
                    }
                }
            }
            catch
            {
                msg = string.Format("单元格({0},{1})未知!", startCode, endCode);
            }

            return msg;
        }

        /// <summary>
        /// 公用写入方法
        /// </summary>
        /// <param name="startCode">如"A1"</param>
        /// <param name="endCode">"A3"</param>
        /// <param name="dtGrid">数据集,需要四行三列</param>
        /// <param name="ws">Excel工作表</param>
        /// <param name="multiple">行数为数据数量，列数为数据列数的数组，即dtGrid的行数*列数</param>
        /// <returns>"":成功"*":失败</returns>
        static string WriteFXSBGridValues(string startCode, string endCode, DataTable dtGrid, Worksheet ws, int[] multiple)
        {
            string msg = "";
            try
            {
                Range Rangefirst = ws.Range[startCode];
                Range Rangelast = ws.Range[endCode];
                Range rangeNow = ws.Rows[Rangefirst.Row + 1];
                rangeNow.Value = null;
                int iSt = Rangefirst.Row;
                int iEd = Rangelast.Row;
                for (int i = 2; i < iEd - iSt; i++)
                {
                    rangeNow = ws.Rows[iSt + 2];
                    rangeNow.EntireRow.Delete(XlDeleteShiftDirection.xlShiftUp);
                }
                for (int i = 1; i < dtGrid.Rows.Count; i++)
                {
                    rangeNow = ws.Rows[iSt + 1];
                    rangeNow.EntireRow.Insert(XlDirection.xlUp, XlInsertFormatOrigin.xlFormatFromRightOrBelow);
                    // The merges target the freshly inserted row at iSt + 1 on every pass, so each
                    // inserted row carries the three merged pairs; the kept body row is not merged
                    // here.
                    rangeNow = ws.Range["D"+(iSt+1), "E" + (iSt + 1)];
                    rangeNow.Merge();
                    rangeNow = ws.Range["F" + (iSt + 1), "G" + (iSt + 1)];
                    rangeNow.Merge();
                    rangeNow = ws.Range["H" + (iSt + 1), "I" + (iSt + 1)];
                    rangeNow.Merge();
                }
                for (int i = 0; i < dtGrid.Rows.Count; i++)
                {
                    for (int j = 0; j < dtGrid.Columns.Count; j++)
                    {
                        // Each cell write has its own catch, so a failing cell, including one
                        // where multiple has fewer entries than the table has columns, is skipped
                        // silently and the remaining cells are still written.
                        try
                        {
                            // multiple[j] shifts column j further right past merged cells.
                            // Example: multiple = {0,0,0,1,2} puts five columns in B, C, D, F and
                            // H, the left cells of the merged pairs.
                            rangeNow = ws.Rows[iSt + i + 1].Columns[j + 2 + multiple[j]];
                            rangeNow.Value = dtGrid.Rows[i][j];
                            rangeNow.WrapText = true;
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch
            {
                msg += string.Format("单元格({0},{1})未知!", startCode, endCode);
            }
            return msg;
        }

        /// <summary>
        /// 同步报表
        /// </summary>
        public static string WriteSheetSJBB(Microsoft.Office.Interop.Excel.Worksheet nowSheet)
        {
            return WriteSheetSJBB(nowSheet, null);
        }

        /// <summary>
        /// Fills cells whose comment is a QBBSJ(...) formula with a value looked up for the sheet's
        /// year. Returns null when no project is loaded or the year has no period, and an empty
        /// string otherwise; per-cell lookup errors are written into the cell instead of being
        /// returned.
        /// </summary>
        public static string WriteSheetSJBB(Microsoft.Office.Interop.Excel.Worksheet nowSheet, string wpCode)
        {
            #region 试算表同步报表数据
            string msg = "";
            string com = "";
            string nowid = "";

            if (YSParamer.GetInstance().MainRib == null)
            {
                //项目未登陆
                return null;
            }
            // A year of 0 means the sheet has no usable year, and the method returns quietly.
            int year = YSParamer.GetInstance().MainRib.GetCurrSheetYear(nowSheet, wpCode);
            
            if (year == 0) return "";

            #region 报表数据查询
            // Ordering by dbid descending puts the largest period id first when a year has several
            // periods; year is an int, so concatenating it needs no escaping.
            com = "select dbid from pro_YearMonth A left outer join pro_VsAcctPeriod B on A.id=B.ymid where A.year=" + year + " order by dbid desc";
            nowid = DbHelper.GetDbScalar(com, dbPathAdt);
            if (string.IsNullOrWhiteSpace(nowid))
            {
                YSParamer.GetInstance().ShowMsg("项目期间不包含目标年度：" + year);
                return null;
            }
            int dbid = 0;
            // A non-numeric id only produces a message; dbid stays 0 and the comment loop below is
            // skipped.
            if (!Int32.TryParse(nowid, out dbid))
            {
                YSParamer.GetInstance().ShowMsg("ErrCode:1607201727");
            }

            if (dbid > 0)
            {
                // Excel's Comments collection is 1-based, hence the loop from 1 up to Count
                // inclusive.
                for (int iComment = 1; iComment <= nowSheet.Comments.Count; iComment++)
                {
                    string stsComm = nowSheet.Comments[iComment].Text().Trim();
                    //辅助处理多个批注时的问题
                    string[] sttComm = stsComm.Split('\n');
                    if (sttComm.Length > 1)
                    {
                        stsComm = "";
                        bool s1 = false;
                        foreach (string item in sttComm)
                        {
                            if (s1)
                            {
                                stsComm += item;
                            }
                            else
                            {
                                s1 = true;
                            }
                        }
                    }

                    // Accepts ASCII or full-width opening and closing brackets; requiring more
                    // than 10 characters keeps both Substring calls in range.
                    if (stsComm.Length > 10 && (stsComm.Substring(0, 6) == "QBBSJ(" || stsComm.Substring(0, 6) == "QBBSJ（") && (stsComm.Substring(stsComm.Length - 1, 1) == ")" || stsComm.Substring(stsComm.Length - 1, 1) == "）"))
                    {
                        // Full-width commas become ASCII ones, then the 6-character prefix and the
                        // closing bracket are cut off. Example: QBBSJ(审定,A,资产负债表,B,本年) yields the
                        // five parts 审定, A, 资产负债表, B and 本年.
                        stsComm=stsComm.Replace('，', ',');
                        stsComm = stsComm.Substring(6, stsComm.Length - 7);
                        string[] stsComm2 = stsComm.Split(',');
                        // Part 0 selects 未审 or 审定 figures, part 1 matches pro_SSPHBML.name and
                        // part 2 the adtb_reporttree name under it, part 3 is the item and part 4
                        // picks this year or last year; any other shape leaves the cell untouched.
                        if (stsComm2.Length == 5 && (stsComm2[0] == "未审" || stsComm2[0] == "审定") && (stsComm2[4] == "本年" || stsComm2[4] == "上年"))
                        {
                            string s = null;
                            try
                            {
                                // The cell is cleared first and always overwritten with s
                                // afterwards, so it ends up holding the value, an empty string or
                                // an exception message.
                                nowSheet.Comments[iComment].Parent.Value = "";
                                // The filter catches a failure only for 资产负债表, treating it as
                                // empty; for any other report the exception reaches the outer
                                // catch and its message becomes the cell text.
                                try { s = FindValue(stsComm2, dbid, year); } catch (Exception) when (stsComm2[2] == "资产负债表") { s = ""; }
                                // An empty result for 资产负债表 retries with 资产表 and then 负债表; the
                                // last attempt is not caught locally, so its failure message is
                                // written into the cell.
                                if (s == "" && stsComm2[2] == "资产负债表")
                                {
                                    stsComm2[2] = "资产表";
                                    try { s = FindValue(stsComm2, dbid, year); } catch { s = ""; }
                                    if (s == "")
                                    {
                                        stsComm2[2] = "负债表";
                                        s = FindValue(stsComm2, dbid, year);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                s = ex.Message;
                            }
                            nowSheet.Comments[iComment].Parent.Value = s;
                        }
                    }

                }
            }
            #endregion 报表数据查询
            #endregion 试算表同步报表数据
            return msg;
        }

        /// <summary>
        /// SQL字符串常量转义
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubles single quotes so a value can sit inside a '...' SQL literal; null passes
            // through as null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Finds the item through the 项目名称 column, then reads the nearest collected year column to
        /// the right of the item label, returning an empty string when the item is not found.
        /// </summary>
        private static string FindValue_old(string[] stsComm, int dbid, int year)
        {
            string com = "";
            string tidValue = "";
            com = "select tid_ws tid from adtb_reporttree b left join pro_SSPHBML c on b.parentid=c.id where b.name='{1}' and c.name='{0}'";
            int tidss = 0;
            // For 审定 the tid_ws table id is kept in tidss before the query switches to tid_sd,
            // because the audited column positions below are derived from that table's year
            // headers.
            if (stsComm[0] == "审定")
            {
                tidValue = DbHelper.GetDbScalar(string.Format(com, SqlText(stsComm[1]), SqlText(stsComm[2]), dbid), dbPathAdt);
                // An empty scalar maps to table id 0 instead of failing in Convert.ToInt32.
                tidss = tidValue == "" ? 0 : Convert.ToInt32(tidValue);
                com = "select tid_sd tid from adtb_reporttree b left join pro_SSPHBML c on b.parentid=c.id where b.name='{1}' and c.name='{0}'";
            }
            tidValue = DbHelper.GetDbScalar(string.Format(com, SqlText(stsComm[1]), SqlText(stsComm[2]), dbid), dbPathAdt);
            int tid = tidValue == "" ? 0 : Convert.ToInt32(tidValue);

            com = "select ColIndex from adtb_tableCell where tid={0}  and Value like '%{1}%'\r\n" +
            "and RowIndex=(select RowFixed from adtb_Table where tid={0}) and ColIndex in (select colIndex from adtb_tableColStyle where tid={0} and tag='数据') order by ColIndex";
            // Collects, in column order, the 数据 columns of the header row (RowFixed) whose text
            // contains the target year, which is year - 1 for 上年.
            DataTable dt = DbHelper.GetDbDataTable(string.Format(com, tid, stsComm[4] == "上年" ? year - 1 : year), dbPathAdt);
            // For 审定 these columns are replaced. The ws table's 数据 columns and the sd table's sd
            // columns are paired by position, only when both lists are non-empty and equally long.
            // Where the ws header at position i contains the year, the sd column at position i is
            // taken; otherwise dt stays empty and column 0 is read.
            if (stsComm[0] == "审定")
            {
                dt.Rows.Clear();
                com = "select ColIndex,Value from adtb_tableCell where tid={0}\r\n" +
                "and RowIndex=(select RowFixed from adtb_Table where tid={0}) and ColIndex in (select colIndex from adtb_tableColStyle where tid={0} and tag='{1}')\r\n" +
                "order by ColIndex";

                DataTable dtsd = DbHelper.GetDbDataTable(string.Format(com, tidss, "数据"), dbPathAdt);
                DataTable dts2d = DbHelper.GetDbDataTable(string.Format(com, tid, "sd"), dbPathAdt);

                List<int> idxList = new List<int>();
                if (dtsd != null && dtsd.Rows.Count > 0 && dts2d != null && dts2d.Rows.Count > 0 && dtsd.Rows.Count == dts2d.Rows.Count)
                {
                    for (int i = 0; i < dtsd.Rows.Count; i++)
                    {
                        string stsd = dtsd.Rows[i]["Value"] == DBNull.Value ? "" : dtsd.Rows[i]["Value"].ToString().Trim();
                        string yearText = (stsComm[4] == "上年" ? year - 1 : year).ToString();
                        if (stsd.Contains(yearText))
                        {
                            int idx = dtsd.Rows[i]["ColIndex"] == DBNull.Value ? 0 : Convert.ToInt32(dtsd.Rows[i]["ColIndex"]);
                            DataRow dr = dt.NewRow();
                            dr["ColIndex"] = dts2d.Rows[i]["ColIndex"];
                            dt.Rows.Add(dr);
                        }
                    }
                }
            }
            // The item is matched in the 项目名称 column by exact trimmed text, or by substring for
            // 利润表; only the first matching row is used.
            com = "select RowIndex,ColIndex from adtb_tableCell where tid={0} and Colindex in (select ColIndex from adtb_TableColStyle where tid={0} and tag='项目名称') and trim(Value)='{1}'";
            if (stsComm[2] == "利润表")
            {
                com = "select RowIndex,ColIndex from adtb_tableCell where tid={0} and Colindex in (select ColIndex from adtb_TableColStyle where tid={0} and tag='项目名称') and trim(Value) like '%{1}%'";
            }
            DataTable dt2 = DbHelper.GetDbDataTable(string.Format(com, tid, SqlText(stsComm[3])), dbPathAdt);
            if (dt2 != null && dt2.Rows.Count > 0)
            {
                int rowindex = dt2.Rows[0]["RowIndex"] == DBNull.Value ? 0 : Convert.ToInt32(dt2.Rows[0]["RowIndex"]);
                int colindex = dt2.Rows[0]["ColIndex"] == DBNull.Value ? 0 : Convert.ToInt32(dt2.Rows[0]["ColIndex"]);
                int colindex2 = 0;
                #region 对应数据项数据列数查询
                // colindex2 becomes the first listed year column to the right of the item label,
                // and stays 0 when there is none.
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        int itmpcolindex = dr["ColIndex"] == DBNull.Value ? 0 : Convert.ToInt32(dr["ColIndex"]);
                        if (itmpcolindex > colindex)
                        {
                            colindex2 = itmpcolindex;
                            break;
                        }
                    }
                }
                #endregion
                com = "select Value from adtb_TableCell where tid={0} and RowIndex={1} and ColIndex={2}";
                // Reads the cell at the item row and chosen column and trims it.
                return DbHelper.GetDbScalar(string.Format(com, tid, rowindex, colindex2), dbPathAdt).Trim();
            }
            return "";
        }

        /// <summary>
        /// Resolves the table id from parts 1 and 2, finds the item row through the 索引 column, then
        /// picks the 数据 column whose header mentions the target year. A missing report, item,
        /// header or year column throws with a message that WriteSheetSJBB writes into the cell,
        /// while a missing value returns 0.00.
        /// </summary>
        private static string FindValue(string[] stsComm, int dbid, int year)
        {
            string com = "";
            string tidValue = "";
            com = "select tid_ws tid from adtb_reporttree b left join pro_SSPHBML c on b.parentid=c.id where b.name='{1}' and c.name='{0}'";
            using (System.Data.SQLite.SQLiteConnection connection = LORVALIA.Help_SQLite.GetSQLiteConnection(dbPathAdt))
            {
                connection.Open();
                if (stsComm[0] == "审定")
                {
                    com = "select tid_sd tid from adtb_reporttree b left join pro_SSPHBML c on b.parentid=c.id where b.name='{1}' and c.name='{0}'";
                }
                // The using block disposes the connection, including when one of the throws below
                // leaves early.
                tidValue = Convert.ToString(LORVALIA.Help_SQLite.ExecuteScalar(string.Format(com, SqlText(stsComm[1]), SqlText(stsComm[2]), dbid), connection));

                if (string.IsNullOrWhiteSpace(tidValue))
                {
                    throw new Exception(string.Format("未找到对应报表:{0}-{1}", stsComm[1], stsComm[2]));
                }

                int tid = string.IsNullOrWhiteSpace(tidValue) ? 0 : Convert.ToInt32(tidValue);

                int iTargetYear = year;
                if (stsComm[4] == "上年")
                    iTargetYear -= 1;

                // Matches the item by exact trimmed text in any column tagged 索引; when several
                // cells match, the first returned row fixes both the row and the starting column.
                com = "select value,rowindex,colindex from adtb_TableCell where trim(value)='{1}' and colindex in (select colindex from adtb_TableColStyle where tag='索引' and tid ={0}) and tid={0}";
                DataTable dt = LORVALIA.Help_SQLite.ExecuteDataTable(string.Format(com, tid, SqlText(stsComm[3])), connection);

                if (dt.Rows.Count == 0)
                {
                    throw new Exception("未找到对应项目:" + stsComm[3]);
                }

                int rowindex = Convert.ToInt32(dt.Rows[0]["rowindex"]);
                int colindex = Convert.ToInt32(dt.Rows[0]["colindex"]);

                //查找对应行
                com = "select value,colindex,rowindex from adtb_TableCell where (rowindex={1} or rowindex=(select rowfixed from adtb_Table where tid={0})) and colindex in (select colindex from adtb_TableColStyle where tag='数据' and colindex>{2} and tid ={0}) and tid={0}";
                // One query returns both the item row and the header row (RowFixed), limited to 数据
                // columns right of the index column, and DataTable.Select then separates them in
                // memory.
                dt = LORVALIA.Help_SQLite.ExecuteDataTable(string.Format(com, tid, rowindex, colindex), connection);

                if (dt.Rows.Count == 0)
                {
                    return "0.00";
                }

                // No data cell in the item row is reported as a zero amount rather than an error.
                System.Data.DataRow[] drs = dt.Select(string.Format("rowindex={0}", rowindex));

                if (drs.Length == 0)
                {
                    return "0.00";
                }

                // Rows other than the item row are header cells; if the item sits on the header
                // row itself this set is empty and the format error is thrown.
                System.Data.DataRow[] drsIndex = dt.Select(string.Format("rowindex<>{0}", rowindex));

                if (drsIndex.Length == 0)
                {
                    throw new Exception("无法识别的报表格式：无表头");
                }

                int colindex2 = 0;

                // The first header cell containing the target year wins. Example: year 2023 with
                // 上年 looks for 2022, so headers 2023年末 in column 5 and 2022年末 in column 6 give
                // colindex2 = 6; the query has no ORDER BY, so among several matches the returned
                // order decides.
                foreach (DataRow item in drsIndex)
                {
                    com = Convert.ToString(item["value"]);

                    if (com.Contains(iTargetYear.ToString()))
                    {
                        colindex2 = Convert.ToInt32(item["colindex"]);
                        break;
                    }
                }

                if (colindex2 == 0)
                {
                    throw new Exception("无法识别的报表格式：表头未标识年度或对应列未标记为数据列");
                }

                // The value is returned as stored, without the trimming FindValue_old applies.
                drs = dt.Select(string.Format("rowindex={0} and colindex={1}", rowindex, colindex2));

                if (drs.Length == 0)
                {
                    return "0.00";
                }

                return Convert.ToString(drs[0]["value"]);
            }
        }

        /// <summary>
        /// 判断底稿的锁定状态。底稿锁定状态下无法进行【刷新数据】等操作。
        /// </summary>
        /// <param name="WorkPaperCode">底稿的编号</param>
        /// <returns>如果底稿锁定，则为true;如果底稿未锁定，则为false</returns>
        public static bool WorkPaperLockState(string WorkPaperCode)
        {
            // Only an empty result or 0 counts as unlocked; any other stored value, such as 1, is
            // treated as locked.
            string com = "select lock from adtb_WorkPaper where WorkPaperCode='" + SqlText(WorkPaperCode) + "'";
            string lockValue = DbHelper.GetDbScalar(com, dbPathAdt);
            if (lockValue == "" || lockValue == "0")
            {
                //未锁定
                return false;
            }
            else
            {
                //已锁定
                return true;
            }
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        private void button11_Click(object sender, RibbonControlEventArgs e)
        {
            // The lock is checked before the sheet is touched, so a locked paper is left
            // unchanged.
            if (WorkPaperLockState(GetWorkPaperCode()) == true)
            {
                //底稿已锁定无法进行操作
                MessageBox.Show("本工作底稿已被锁定,无法刷新！如需刷新，请在底稿工作平台中解锁后再刷新！", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            else
            {
                //底稿未锁定可进行操作

                Microsoft.Office.Interop.Excel.Worksheet nowsheet = Globals.ThisAddIn.Application.ActiveSheet;

                // The steps run in a fixed order on the active sheet: title, QBBSJ comment
                // formulas, name-specific writer, 审定表 update, general refresh, then the
                // comment-triggered refresh.
                WriteSheetTitle(nowsheet, GetWorkPaperCode());

                // Called without a work paper code, so the year comes from GetCurrSheetYear(sheet,
                // null); the returned string is not used.
                WriteSheetSJBB(nowsheet);

                // Names are matched after trimming; 底稿目录 and any unlisted name get no extra
                // writer.
                switch (nowsheet.Name.Trim())
                {
                    case "底稿目录":
                        break;

                    case "审计程序":
                        WriteSheetSJCX(nowsheet, GetWorkPaperCode());
                        break;

                    case "风险识别及测试情况":
                        WriteSheetFXSB(nowsheet, GetWorkPaperCode());
                        break;
                }


                #region 审定表数据更新
                if (nowsheet.Name.Trim().Contains("审定表"))
                {
                    // The work paper code is mapped through GetPaperCodeByYear for this sheet
                    // before WriteSheetSD uses it.
                    int curryear = this.GetCurrSheetYear(nowsheet);
                    string workCode = GetWorkPaperCode();
                    workCode = GetPaperCodeByYear(workCode, nowsheet);
                    WriteSheetSD(nowsheet, curryear, workCode);
                }
                #endregion

                #region 刷新数据

                string refreshMsg = "";
                // b_isRefresh is set on the shared GetData_col instance before RefreshData is
                // called.
                LORVALIA.GetData_col.GetInstance().b_isRefresh = true;
                LORVALIA.GetData_col.GetInstance().RefreshData(nowsheet, out refreshMsg);
                #endregion 刷新数据


                #region 碱基序列法
                bool bJZXCS = false;
                // Looks for a comment whose text, after dropping a prefix up to a single colon,
                // starts with jzxcs in any letter case. Text with no colon or with more than one
                // is checked whole, and the first hit stops the scan, so the extra refresh runs at
                // most once.
                for (int i = 1; i <= nowsheet.Comments.Count; i++)
                {
                    string s = nowsheet.Comments[i].Text().Trim();
                    string[] s2 = s.Split(':');
                    if (s2.Length == 2)
                    {
                        s = s2[1].Trim();
                    }
                    s = s.ToLower();
                    if (s.StartsWith("jzxcs"))
                    {
                        bJZXCS = true;
                        break;
                    }
                }
                if (bJZXCS == true)
                {
                    LORVALIA.GetData_col.GetInstance().RefreshData_JZXCS(nowsheet, GetWorkPaperCode());
                }
                #endregion
            }
        }

        /// <summary>
        /// 获取当前工作表的年度期间
        /// </summary>
        /// <returns>yyyy</returns>
        public int GetCurrSheetYear(Microsoft.Office.Interop.Excel.Worksheet sheet)
        {
            // Delegates with the code from GetWorkPaperCode, so the year follows the current work
            // paper.
            return GetCurrSheetYear(sheet, GetWorkPaperCode());
        }
    }
}
