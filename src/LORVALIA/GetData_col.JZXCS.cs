/*
 * Fills a worksheet's cutoff-test sections with ledger entries read from a SQLite database. It
 * reads the named cells jzr, bdate, edate, bv and ev, maps the three dates to period IDs from
 * BD_Period, then scans the sheet comments for a jzxcs(account,side) marker. For each marker it
 * clears the rows down to the matching total row (bhj or ahj) and fetches entries through
 * GetCredItem. It keeps the entries on the chosen side of the cutoff whose amount reaches the
 * threshold, resolves their counterpart through PeerSub and writes a six-column block starting at
 * the comment cell.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;



namespace MiroLin.LORVALIA
{
    /// <summary>
    /// 底稿 获取列数据类
    /// </summary>
    public partial class GetData_col
    {
        /// <summary>
        /// 刷新截止性测试数据
        /// </summary>
        /// <param name="_sheet">底稿</param>
        /// <param name="wpCode">索引号</param>
        public void RefreshData_JZXCS(Worksheet _sheet, string wpCode)
        {
            // strFlag and msg are only set inside this method and end as "OK"; neither is
            // returned.
            string strFlag = null;   //执行状态信息
            try
            {
                string msg = "";
                strFlag = "OK";

                //截至日获取
                DateTime cutoffDay;
                string cell_value = string.Empty;
                try
                {
                    // Reading a named range that does not exist throws. The range name is put in
                    // front of the message so the user can tell which cell is missing, and the
                    // other named cells below do the same.
                    cell_value = Convert.ToString(_sheet.get_Range("jzr", Type.Missing).Value);
                }
                catch (Exception ex)
                {
                    throw new Exception("jzr，" + ex.Message);
                }
                if (string.IsNullOrWhiteSpace(cell_value))
                {
                    // An empty cutoff cell is filled from the sheet's end date and written back as
                    // yyyy-MM-dd, so later refreshes read the stored value.
                    cutoffDay = YSParamer.GetInstance().MainRib.GetSheetEndDate(_sheet, wpCode);
                    _sheet.get_Range("jzr", Type.Missing).Value = cutoffDay.ToString("yyyy-MM-dd");
                }
                else
                {
                    cutoffDay = Convert.ToDateTime(cell_value);     //转化为日期格式
                }

                //测试开始日期获取
                DateTime bDate;
                cell_value = string.Empty;
                try
                {
                    cell_value = Convert.ToString(_sheet.get_Range("bdate", Type.Missing).Value);
                }
                catch (Exception ex)
                {
                    throw new Exception("bdate，" + ex.Message);
                }
                // Unlike the cutoff date, the test start and end dates have no fallback, so an
                // empty cell stops the whole refresh.
                if (string.IsNullOrWhiteSpace(cell_value))
                {
                    throw new Exception("未输入测试开始日期");
                }
                else
                {
                    bDate = Convert.ToDateTime(cell_value);     //转化为日期格式
                }

                //测试结束日期获取
                DateTime eDate;
                cell_value = string.Empty;
                try
                {
                    cell_value = Convert.ToString(_sheet.get_Range("edate", Type.Missing).Value);
                }
                catch (Exception ex)
                {
                    throw new Exception("edate，" + ex.Message);
                }
                if (string.IsNullOrWhiteSpace(cell_value))
                {
                    throw new Exception("未输入测试结束日期");
                }
                else
                {
                    eDate = Convert.ToDateTime(cell_value);     //转化为日期格式
                }

                //期间ID获取
                System.Data.DataTable dtPeriod = Help_SQLite.ExecuteDataTable(string.Format("select periodid,year,period from BD_Period where yearPeriod in ({0}{2},{1}{3},{4}{5}) ", bDate.Year, eDate.Year, bDate.Month.ToString("00"), eDate.Month.ToString("00"), cutoffDay.Year, cutoffDay.Month.ToString("00")), RibbonMiroLin.dbPathFile, new object[0]);
                // The query builds yearPeriod values as the year followed by a two-digit month, so
                // 2014-09-15 gives 201409. Rows are then matched on year and the unpadded month
                // (period=9). The IN list accepts two dates in the same month, such as a cutoff in
                // the start month.
                DataRow[] drPeriod = dtPeriod.Select(string.Format("year={0} and period={1}", bDate.Year, bDate.Month));
                if (drPeriod.Length == 0)
                {
                    throw new Exception("未找到对应期间：" + bDate.ToString("yyyy-MM"));
                }
                // If a period appears more than once, only the first matching row is used.
                int bDatePeriodID = Convert.ToInt32(drPeriod[0]["periodid"]);

                drPeriod = dtPeriod.Select(string.Format("year={0} and period={1}", eDate.Year, eDate.Month));
                if (drPeriod.Length == 0)
                {
                    throw new Exception("未找到对应期间：" + eDate.ToString("yyyy-MM"));
                }
                int eDatePeriodID = Convert.ToInt32(drPeriod[0]["periodid"]);

                // The cutoff period ID is the boundary used further down to split entries into
                // before and after the cutoff.
                drPeriod = dtPeriod.Select(string.Format("year={0} and period={1}", cutoffDay.Year, cutoffDay.Month));
                if (drPeriod.Length == 0)
                {
                    throw new Exception("未找到对应期间：" + cutoffDay.ToString("yyyy-MM"));
                }
                int cutoffDayPeriodID = Convert.ToInt32(drPeriod[0]["periodid"]);


                //截止日前测试金额
                decimal bv = 0;
                cell_value = null;
                try
                {
                    cell_value = Convert.ToString(_sheet.get_Range("bv", Type.Missing).Value);
                }
                catch (Exception ex)
                {
                    throw new Exception("bv，" + ex.Message);
                }
                if (string.IsNullOrWhiteSpace(cell_value))
                {
                    throw new Exception("未输入截止日前测试金额");
                }
                else
                {
                    // bv is the minimum absolute amount for entries before the cutoff; ev below is
                    // the minimum for entries after it.
                    if (!decimal.TryParse(cell_value, out bv))
                    {
                        throw new Exception("无法识别的的值:截止日前测试金额");
                    }
                }

                //截止日后测试金额
                decimal ev = 0;
                cell_value = null;
                try
                {
                    cell_value = Convert.ToString(_sheet.get_Range("ev", Type.Missing).Value);
                }
                catch (Exception ex)
                {
                    throw new Exception("ev，" + ex.Message);
                }
                if (string.IsNullOrWhiteSpace(cell_value))
                {
                    throw new Exception("未输入截止日后测试金额");
                }
                else
                {
                    if (!decimal.TryParse(cell_value, out ev))
                    {
                        throw new Exception("无法识别的的值:截止日后测试金额");
                    }
                }


                System.Data.DataTable dtp; //查询结果数据表

                // dt_AllCreditem is shared class state and is cleared here, before any marker is
                // processed.
                dt_AllCreditem = null;
                //遍历批注单元格
                for (int i = 1; i <= _sheet.Comments.Count; i++)
                {
                    // Comments are indexed from 1. When the trimmed text splits on colons into
                    // exactly two parts, only the second part is kept, so "Name: JZXCS(1122,后)"
                    // becomes "jzxcs(1122,后)" after lowercasing. Text with more colons is kept
                    // whole.
                    string range_comment = _sheet.Comments[i].Text(Type.Missing, Type.Missing, Type.Missing).Trim();
                    string[] strArray = range_comment.Split(':');   //分隔符冒号
                    if (strArray.Length == 2)
                    {
                        range_comment = strArray[1].Trim();
                    }
                    range_comment = range_comment.ToLower();    //转化为小写

                    // Lowercasing makes the marker case-insensitive. Comments that do not start
                    // with jzxcs are ignored.
                    if (!range_comment.StartsWith("jzxcs"))
                    {
                        continue;
                    }

                    try
                    {
                        //从批注中获取参数信息
                        string parastr = range_comment.Replace("jzxcs", "").Replace("(", "").Replace(")", "");  //替换取数标志符号
                        // Removing the marker and the parentheses leaves "account,side", for
                        // example "1122,后". Any part count other than two is reported in the
                        // comment's cell by the catch below.
                        string[] parastrary = parastr.Split(',');   //分隔符逗号
                        if (parastrary.Length != 2)
                        {
                            throw new Exception("不支持" + parastrary.Length + "个参数的JZXCS");
                        }
                        // Only the exact text 后 selects the after-cutoff side, which uses the ahj
                        // total row and the ev threshold. Any other text, a blank included,
                        // selects the before side with bhj and bv.
                        bool isAfter = parastrary[1].Trim() == "后";

                        int comment_start_row = _sheet.Comments[i].Parent.Row;    //起始位置,从1开始

                        int xmEnd_Row = 0;  //输入结束

                        // The section ends one row above the total row. For example, a comment on
                        // row 5 with bhj on row 10 gives xmEnd_Row 9.
                        try
                        {
                            //截止性测试结束行
                            xmEnd_Row = (isAfter ? _sheet.get_Range("ahj", Type.Missing).Row : _sheet.get_Range("bhj", Type.Missing).Row) - 1; //行数-1
                        }
                        catch (Exception ex)
                        {
                            throw new Exception((isAfter ? "ahj" : "bhj") + "," + ex.Message);
                        }

                        //最后一列
                        int lastColIndex = _sheet.UsedRange.Cells[1, _sheet.UsedRange.Columns.Count].Column;    //已用区域最后一列的列号

                        //删除旧数据
                        if (comment_start_row + 1 <= xmEnd_Row - 1)
                        {
                            // The rows from just below the comment to xmEnd_Row - 1 are deleted
                            // across all used columns. In the example, rows 6 to 8 go and row 9
                            // stays below the comment row. The delete is skipped when the comment
                            // is within two rows of the total row.
                            _sheet.Range[_sheet.Cells[comment_start_row + 1, 1], _sheet.Cells[xmEnd_Row - 1, lastColIndex]].Delete();
                        }

                        //获取科目的截至性测试数据
                        dtp = GetCredItem(bDate, eDate, bDatePeriodID, eDatePeriodID, parastrary[0]);

                        //筛选数据
                        DataRow[] dra;  //检索结果
                        // This comparison treats larger period IDs as later periods. An entry
                        // counts as after the cutoff if it is in a later period, or in the cutoff
                        // period on a later day. With a cutoff of 2014-10-16, an entry on
                        // 2014-10-30 is after and one on 2014-10-16 is before.
                        if (isAfter)
                        {
                            //2014-10 >2014-9  2014-10-30>2014-10-16
                            dra = dtp.Select(string.Format("periodid>{0} or (periodid={0} and day>{1})", cutoffDayPeriodID, cutoffDay.Day));
                        }
                        else
                        {
                            //2014-9 <2014-10   2014-5-30<2014-5-31
                            dra = dtp.Select(string.Format("periodid<{0} or (periodid={0} and day<={1})", cutoffDayPeriodID, cutoffDay.Day));
                        }


                        //列表保存
                        List<string> lstOrder = new List<string>();

                        // When no entry falls on the chosen side, one placeholder row is written,
                        // with a not-found message as the date and zero amounts. lstOrder gets a
                        // null so that its index still lines up with the rows.
                        if (dra.Length == 0)
                        {
                            lstOrder.Add(null);

                            dra = new DataRow[1];
                            dra[0] = dtp.NewRow();
                            dra[0]["billdate"] = "未找到相关分录";
                            dra[0]["debit"] = 0;
                            dra[0]["credit"] = 0;
                        }
                        else
                        {
                            List<DataRow> lstDataRow = new List<DataRow>();
                            foreach (DataRow dr in dra)
                            {
                                // The amount is the debit, or the credit when the debit is zero,
                                // taken as an absolute value. For example, debit 0 and credit -500
                                // give 500, which passes a threshold of 500, since only smaller
                                // amounts are dropped.
                                decimal amount = Convert.ToDecimal(dr["debit"]);
                                if (amount == 0)
                                {
                                    amount = Convert.ToDecimal(dr["credit"]);
                                }
                                if (amount < 0)
                                {
                                    amount *= -1;
                                }
                                //筛选数据:不小于截至性测试金额
                                if (isAfter)
                                {
                                    if (amount < ev)
                                    {
                                        continue;
                                    }
                                }
                                else
                                {
                                    if (amount < bv)
                                    {
                                        continue;
                                    }
                                }
                                lstDataRow.Add(dr);
                            }
                            // If the threshold leaves no entries, the marker is skipped without
                            // writing anything, so its section stays as it was cleared above.
                            if (lstDataRow.Count == 0)
                            {
                                continue;    //没有数据，继续查找批注
                            }

                            dra = lstDataRow.ToArray();


                            List<DataRow> lstData = new List<DataRow>();
                            foreach (DataRow dr in dra)
                            {
                                // Entries with a blank credid are dropped before the counterpart
                                // lookup.
                                cell_value = Convert.ToString(dr["credid"]);
                                if (string.IsNullOrWhiteSpace(cell_value))
                                {
                                    continue;
                                }
                                // PeerSub turns the entry into counterpart account text. Entries
                                // whose text contains the current-year profit account 本年利润 are
                                // left out.
                                cell_value = PeerSub(cell_value, Convert.ToDecimal(dr["debit"]), Convert.ToDecimal(dr["credit"]), RibbonMiroLin.dbPathFile);

                                //剔除本年利润
                                if (cell_value.Contains("本年利润"))
                                {
                                    continue;
                                }

                                // lstOrder and lstData grow together, so lstOrder[l] below is the
                                // counterpart text for row l.
                                lstOrder.Add(cell_value);
                                lstData.Add(dr);
                            }
                            if (lstData.Count == 0)
                            {
                                continue;    //没有数据，继续查找批注
                            }
                            dra = lstData.ToArray();
                        }

                        // Each row holds the date, "ctName - credno", the brief, the counterpart,
                        // the debit and the credit, in the six columns written from the comment's
                        // column.
                        object[,] ret = new object[dra.Length, 6];
                        int l = 0;
                        foreach (DataRow dr in dra)
                        {
                            ret[l, 0] = dr["billdate"];
                            ret[l, 1] = dr["ctName"] + " - " + dr["credno"];
                            ret[l, 2] = dr["brief"];

                            cell_value = Convert.ToString(dr["credid"]);
                            ret[l, 3] = lstOrder[l];
                            ret[l, 4] = dr["debit"];
                            ret[l, 5] = dr["credit"];
                            l++;
                        }

                        // The block starts on the comment row, so n rows need n - 1 new rows
                        // inserted beneath it. The insert shifts the kept row and the total row
                        // down instead of overwriting them.
                        if (dra.Length > 1)
                        {
                            _sheet.Range[_sheet.Cells[comment_start_row + 1, 1], _sheet.Cells[comment_start_row + dra.Length - 1, lastColIndex]].Select();
                            _sheet.Range[_sheet.Cells[comment_start_row + 1, 1], _sheet.Cells[comment_start_row + dra.Length - 1, lastColIndex]].Insert(Microsoft.Office.Interop.Excel.XlInsertShiftDirection.xlShiftDown);
                        }

                        //comment_start_row   计数(插入范围):不包括标题行
                        //xmEnd_Row           计数(项目结束):包括标题行
                        int commentColIndex = _sheet.Comments[i].Parent.Column;
                        // The whole array is written in one assignment, starting at the comment
                        // cell. For example, 3 rows from a comment in B5 fill B5:G7.
                        _sheet.Range[_sheet.Cells[comment_start_row, commentColIndex], _sheet.Cells[comment_start_row + dra.Length - 1, commentColIndex + 5]].Value = ret;  //2013格式
                    }
                    catch (Exception ex)
                    {
                        // An error for one marker replaces the comment cell's value with the
                        // message, and the loop moves on to the next comment.
                        _sheet.Comments[i].Parent.Value = ex.Message;
                    }
                }
                if (msg == "")
                {
                    msg = "OK";
                }
                strFlag = msg;
            }
            catch (Exception ex)
            {
                // Errors outside the per-marker loop, such as a missing or unparsable date, amount
                // or period, stop the refresh and are shown once.
                ShowMsg("获取截止性测试数据失败！" + "\n详情：" + ex.Message);
            }
        }
    }
}
