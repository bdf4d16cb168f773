/*
 * Ribbon click handlers refresh an open work-paper workbook or open related dialogs, with helpers
 * that resolve a sheet's year and build its notes text. The single-workbook refresh, title and
 * notes handlers first check the lock state of the current work-paper code and stop with a warning
 * if it is locked. Otherwise they walk every worksheet and write titles, version info,
 * sheet-specific content and data. Sheets whose trimmed name contains 审定表 also get a year-adjusted
 * code. The data-fetch and subject handlers store the active cell (and sheet) in the shared fields
 * sltRange and sltSheet before showing their modal forms.
 */
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MiroLin.LORVALIA;
using MiroLinPlugIn.Help;

namespace MiroLin
{
    public partial class RibbonMiroLin
    {
        /// <summary>
        /// 当前工作表的年度
        /// --先从单元格A1获取
        /// --未获取到：按底稿编码从adtb_WorkPaper中year字段获取
        ///     --该字段无值：返回项目开始日期的年度
        ///     --该字段无法识别：记录错误，返回0
        /// </summary>
        /// <param name="sheet"></param>
        /// <returns></returns>
        public int GetCurrSheetYear(Worksheet sheet, string wpCode)
        {
            // Convert.ToString turns an empty cell's null Value into an empty string. If A1 parses
            // as an integer, for example "2021", that value is returned at once and the database
            // is not queried.
            string yearValue = Convert.ToString(sheet.get_Range("A1", Type.Missing).Value);
            int _year = 0;
            if (!string.IsNullOrWhiteSpace(yearValue) && Int32.TryParse(yearValue, out _year))
            {
                return _year;
            }
            else
            {
                // An empty code falls back to the current work paper's code.
                if (string.IsNullOrWhiteSpace(wpCode))
                {
                    wpCode = GetWorkPaperCode();
                }

                try
                {
                    // Single quotes are doubled so that a code containing an apostrophe stays
                    // inside the SQL literal, and a null code becomes an empty literal. If the
                    // query fails, the error is logged and yearValue keeps the A1 text, which then
                    // goes through the checks below.
                    yearValue = DbHelper.GetDbScalar("select year from adtb_WorkPaper where WorkPaperCode='" + (wpCode ?? string.Empty).Replace("'", "''") + "'", RibbonMiroLin.dbPathAdt);
                }
                catch (Exception ex)
                {
                    Help_WriteLog.GetInstance().WriteError("获取底稿年度失败！\n详情：" + ex.Message, "adtb_WorkPaper", true);
                }
                // A non-empty value that fails to parse logs an error and returns 0, because a
                // failed TryParse leaves _year at 0. An empty value falls back to the year of the
                // project start date.
                if (!string.IsNullOrWhiteSpace(yearValue))
                {
                    if (Int32.TryParse(yearValue, out _year))
                    {
                        return _year;
                    }
                    else
                    {
                        Help_WriteLog.GetInstance().WriteError("无法识别该底稿年度", "无法转换为Int", true);
                    }
                }
                else
                {
                    _year = GetData_col.GetInstance().GetProBDate().Year;
                }
                return _year;
            }
        }

        /// <summary>
        /// 单个工作簿的刷新按钮
        /// </summary>
        private void button12_Click(object sender, RibbonControlEventArgs e)
        {
            // A locked work paper refuses the whole refresh, so no sheet is written.
            if (WorkPaperLockState(GetWorkPaperCode()))
            {
                MessageBox.Show("本工作底稿已锁定,无法刷新！", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // The shared flag on the GetData_col singleton is set before any sheet is written.
                GetData_col.GetInstance().b_isRefresh = true;
                Sheets sheets = Globals.ThisAddIn.Application.Worksheets;

                // This runs once against the whole Worksheets collection, before the per-sheet
                // loop.
                RefreshSheetsList(false, sheets, GetWorkPaperCode());
                // Excel collections are 1-based, so the loop runs from 1 to Count inclusive.
                for (int i = 1; i <= sheets.Count; i++)
                {
                    Worksheet sheet = (Worksheet)sheets[i];
                    WriteSheetTitle(sheet, GetWorkPaperCode());
                    WriteSheetSJBB(sheet);
                    switch (sheet.Name)
                    {
                        case "审计程序":
                            WriteSheetSJCX(sheet, GetWorkPaperCode());
                            break;
                        case "风险识别及测试情况":
                            WriteSheetFXSB(sheet, GetWorkPaperCode());
                            break;
                    }
                    // The match is by substring after trimming, so a name such as "应收账款审定表 " also
                    // qualifies. The code passed to WriteSheetSD is derived from this sheet by
                    // GetPaperCodeByYear.
                    if (sheet.Name.Trim().Contains("审定表"))
                    {
                        int curYear = GetCurrSheetYear(sheet);
                        string wpCode_Year = GetWorkPaperCode();
                        wpCode_Year = GetPaperCodeByYear(wpCode_Year, sheet);//wpCode以年度结尾
                        WriteSheetSD(sheet, curYear, wpCode_Year);
                    }
                    WriteSheetSJBB(sheet);//后面会掉数据刷新等方法将此工作表改变，所以重新书写 资料版本号                    
                    // The refresh message is discarded, so RefreshData's report is not shown to
                    // the user here.
                    string refreshMsg; GetData_col.GetInstance().RefreshData(sheet, out refreshMsg);//刷新
                }
                try
                {
                    // Indexing by the exact name 审定表 throws when no sheet has that name. The empty
                    // catch then leaves the currently active sheet in place.
                    Worksheet ws = (Worksheet)sheets["审定表"];
                    ws.Activate();
                }
                catch { }
            }
        }

        /// <summary>
        /// 批量刷新
        /// </summary>
        private void button18_Click(object sender, RibbonControlEventArgs e)
        {
            // Batch refresh sets the same flag but skips the lock check. The dialog is modal, so
            // the click handler returns only when it closes.
            GetData_col.GetInstance().b_isRefresh = true;
            FormRefreshWorkbook f = new FormRefreshWorkbook();
            f.ShowDialog();
        }

        /// <summary>
        /// 单个工作簿的标题
        /// </summary>
        private void button14_Click(object sender, RibbonControlEventArgs e)
        {
            // This is the same lock check as the full refresh, but afterwards only the titles are
            // rewritten on each sheet.
            if (WorkPaperLockState(GetWorkPaperCode()))
            {
                MessageBox.Show("本工作底稿已锁定,无法刷新！", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                Sheets sheets = Globals.ThisAddIn.Application.Worksheets;
                for (int i = 1; i <= sheets.Count; i++)
                {
                    Worksheet sheet = (Worksheet)sheets[i];
                    WriteSheetTitle(sheet, GetWorkPaperCode());
                }
            }
        }

        private void button13_Click(object sender, RibbonControlEventArgs e)
        {
        }

        private void button34_Click(object sender, RibbonControlEventArgs e)
        {
            FormShareType f = new FormShareType();
            f.ShowDialog();
        }

        /// <summary>
        /// 打印按钮
        /// </summary>
        private void button37_Click(object sender, RibbonControlEventArgs e)
        {
            // Printing happens only after the user answers Yes. PrintOutEx with no arguments
            // prints the active workbook using its current settings.
            if (MessageBox.Show("是否需要打印此工作簿?", "打印提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question)==DialogResult.Yes)
            {
                Globals.ThisAddIn.Application.ActiveWorkbook.PrintOutEx();
            }
        }

        /// <summary>
        /// 数据获取功能事件
        /// </summary>
        private void btn_SetData_col_Click(object sender, RibbonControlEventArgs e)
        {
            // Without a server database path, neither the cell lookup nor the dialog runs, and
            // only a message is shown.
            if (!string.IsNullOrEmpty(dbPathServer))
            {
                // The active cell is kept in the shared sltRange field and is also passed to the
                // form together with the active sheet.
                sltRange = Globals.ThisAddIn.Application.ActiveCell;
                int currentCol = sltRange != null ? sltRange.MergeArea.Column : 0;
                if (sltRange != null)
                {
                    frm_ExcelGetData_Col f = new frm_ExcelGetData_Col(sltRange, Globals.ThisAddIn.Application.ActiveSheet);
                    f.ShowDialog();
                }
                else
                {
                    MessageBox.Show("单元格对象未找到");
                }
            }
            else
            {
                MessageBox.Show("系统库未找到");
            }
        }
        private void btn_SetData_cell_Click(object sender, RibbonControlEventArgs e)
        {
            // Unlike the column version, this handler shows no message when the path is empty or
            // no cell is active. The form is built without arguments, and the active cell is left
            // in sltRange.
            if (!string.IsNullOrEmpty(dbPathServer))
            {
                sltRange = Globals.ThisAddIn.Application.ActiveCell;
                int currentCol = sltRange != null ? sltRange.MergeArea.Column : 0;
                if (sltRange != null)
                {
                    frm_ExcelGetData_Cell f = new frm_ExcelGetData_Cell();
                    f.ShowDialog();
                }
            }
        }

        //刷新工作表中底稿须知
        private void btnDgxx_Click(object sender, RibbonControlEventArgs e)
        {
            if (WorkPaperLockState(GetWorkPaperCode()))//判断该底稿的锁定状态
            {
                MessageBox.Show("本工作底稿已锁定,无法刷新！", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                Sheets sheets = Globals.ThisAddIn.Application.Worksheets;
                for (int i = 1; i <= sheets.Count; i++)
                {
                    Worksheet sheet = (Worksheet)sheets[i];
                    // Only sheets whose name contains 审定表 get their notes rewritten. Each one uses
                    // a code adjusted by GetPaperCodeByYear for that sheet.
                    if (sheet.Name.Trim().Contains("审定表"))
                    {
                        string wpCode_Year = GetWorkPaperCode();
                        wpCode_Year = GetPaperCodeByYear(wpCode_Year, sheet);//wpCode以年度结尾
                        RefreshDGXX(wpCode_Year, sheet);
                    }
                }
            }
        }

        /// <summary>
        /// 刷新底稿须知
        /// </summary>
        /// <param name="nowSheet">"字段“审定表”的工作簿</param>
        private void RefreshDGXX(string WorkPaperCode, Worksheet nowSheet)
        {
            // This joins the work paper to its note rows by id. The code is quote-escaped before
            // formatting, and only the first returned row is used.
            string sql = "select b.dgbz,b.plsx,b.gzsx,b.gjsjsx,b.hlxfx from adtb_WorkPaper a,pro_WorkpaperNote b where a.WorkPaperCode='{0}'\r\nand a.id=b.WorkpaperID";
            System.Data.DataTable dt_word = DbHelper.GetDbDataTable(string.Format(sql, (WorkPaperCode ?? string.Empty).Replace("'", "''")), dbPathAdt);
            if (dt_word != null && dt_word.Rows.Count > 0)
            {
                DataRow dr_word = dt_word.Rows[0];
                StringBuilder text = new StringBuilder();
                // Sections are numbered consecutively over the non-empty fields only. For example,
                // with dgbz empty and plsx and gzsx filled, number 1 goes to 建议披露事项 and number 2
                // to 提请关注事项.
                int index = 1;
                if (!string.IsNullOrWhiteSpace(dr_word["dgbz"].ToString()))
                {
                    text.Append(GetSeqNum(index++));
                    text.AppendLine("、底稿备注：");
                    text.AppendLine(dr_word["dgbz"].ToString());
                }
                if (!string.IsNullOrWhiteSpace(dr_word["plsx"].ToString()))
                {
                    text.Append(GetSeqNum(index++));
                    text.AppendLine("、建议披露事项：");
                    text.AppendLine(dr_word["plsx"].ToString());
                }
                if (!string.IsNullOrWhiteSpace(dr_word["gzsx"].ToString()))
                {
                    text.Append(GetSeqNum(index++));
                    text.AppendLine("、提请关注事项：");
                    text.AppendLine(dr_word["gzsx"].ToString());
                }
                if (!string.IsNullOrWhiteSpace(dr_word["gjsjsx"].ToString()))
                {
                    text.Append(GetSeqNum(index++));
                    text.AppendLine("、关键审计事项：");
                    text.AppendLine(dr_word["gjsjsx"].ToString());
                }
                if (!string.IsNullOrWhiteSpace(dr_word["hlxfx"].ToString()))
                {
                    text.Append(GetSeqNum(index++));
                    text.AppendLine("、审计数的合理分析：");
                    text.AppendLine(dr_word["hlxfx"].ToString());
                }
                // The assembled text goes to the "DGSX" target. When no note row exists, nothing
                // is written, so any earlier text stays in the sheet.
                WriteTextValue("DGSX", text.ToString(), nowSheet);
            }
        }


        //插入科目
        private void btn_InsertSubject_Click(object sender, RibbonControlEventArgs e)
        {
            // Both the active cell and the active sheet are stored in shared fields before the
            // modal subject form opens. If no cell is active, nothing is shown.
            sltRange = Globals.ThisAddIn.Application.ActiveCell;
            sltSheet = Globals.ThisAddIn.Application.ActiveSheet;
            int currentCol = sltRange != null ? sltRange.MergeArea.Column : 0;
            if (sltRange != null)
            {
                frmSubject f = new frmSubject();
                f.ShowDialog();
            }
        }
    }
}
