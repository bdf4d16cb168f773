/*
 * Ribbon click handlers that several buttons route through SendToAuditItm, either as a short code
 * such as "8-14" or as a form name followed by extra text after a dot. Other buttons open modal
 * dialogs instead. ShowInsertData and ShowQuoteData store the active cell, and for quotes also the
 * active sheet, in the shared sltRange and sltSheet fields before FormQueryData is created.
 * button24 reads voucher rows from the active check sheet into FormShowCred. GetPaperCodeByYear
 * rewrites a work-paper code using the text in cell A1.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using WinFormBDControl;
using Excel = Microsoft.Office.Interop.Excel;
using MiroLinPlugIn.Help;

namespace MiroLin
{
    public partial class RibbonMiroLin
    {
        #region 抽凭查看
        private void button42_Click(object sender, RibbonControlEventArgs e)
        {
            SendToAuditItm("8-14");
        }

        private void button19_Click(object sender, RibbonControlEventArgs e)
        {
            SendToAuditItm("8-9");
        }
        #endregion
        #region 抽凭审核模块
        private void button20_Click(object sender, RibbonControlEventArgs e)
        {
            // The active workbook's name and folder path are appended after the form name, joined
            // by "|".
            SendToAuditItm("SearchAccount.frm_Cred_AuditSample." + Globals.ThisAddIn.Application.ActiveWorkbook.Name + "|" + Globals.ThisAddIn.Application.ActiveWorkbook.Path);
        }
        #endregion

        #region 查找抽凭日记账
        private void button21_Click(object sender, RibbonControlEventArgs e)
        {
            SendToAuditItm("SearchAccount.frm_search_cred");
        }

        #endregion

        #region 替代测试表
        private void button22_Click(object sender, RibbonControlEventArgs e)
        {
            SendToAuditItm("8-11");
        }
        #endregion

        private void button23_Click(object sender, RibbonControlEventArgs e)
        {
            SendToAuditItm("BraroTec.frm_ReplaceTest." + Globals.ThisAddIn.Application.ActiveWorkbook.Name + "|" + Globals.ThisAddIn.Application.ActiveWorkbook.Path);
        }
        /// <summary>
        /// 显示检查表中的凭证列表
        /// </summary>
        private void button24_Click(object sender, RibbonControlEventArgs e)
        {
            Excel.Worksheet shtNow = (Excel.Worksheet)Globals.ThisAddIn.Application.ActiveSheet;
            // The handler only acts on sheets whose trimmed name contains one of these four
            // markers; any other sheet is ignored.
            if (!(shtNow.Name.Trim().Contains("抽凭-检查表") || shtNow.Name.Trim().Contains("细节测试(续)-检查表") 
                || shtNow.Name.Trim().Contains("替代测试表") || shtNow.Name.Trim().Contains("截止测试")
                ))
            {
                return;
            }

            Excel.Range activeCell = Globals.ThisAddIn.Application.ActiveCell; //当前活动的单元格
            try
            {

                // Columns B and C are the default; the replacement-test sheet shifts both one
                // column right to C and D.
                string dbCol = "B";//探出的单据日期坐标列
                string dbCol1 = "C";//探出的摘要坐标列


                // On each sheet type a pair of named ranges brackets the data, and only rows
                // strictly between them are read.
                Excel.Range Excel_BeginRange = shtNow.Range["A1"];
                Excel.Range Excel_EndRange = shtNow.Range["A1"];
                if (shtNow.Name.Trim().Contains("抽凭-检查表"))
                {
                    Excel_BeginRange = shtNow.Range["Grid005"];
                    Excel_EndRange = shtNow.Range["countDebit2"];

                    //当前单元格小于Grid005，或者大于countDebit 2的即不符合
                    if (activeCell.Row <= Excel_BeginRange.Row || activeCell.Row >= Excel_EndRange.Row || Excel_BeginRange.Row > Excel_EndRange.Row - 2)
                        return;
                }
                else if (shtNow.Name.Trim().Contains("细节测试(续)-检查表"))
                {
                    Excel_BeginRange = shtNow.Range["Grid001"];
                    Excel_EndRange = shtNow.Range["countDebit"];
                    if (activeCell.Row <= Excel_BeginRange.Row || activeCell.Row >= Excel_EndRange.Row || Excel_BeginRange.Row > Excel_EndRange.Row - 2)
                        return;
                }
                else if (shtNow.Name.Trim().Contains("替代测试表"))
                {
                    dbCol = "C";
                    dbCol1 = "D";

                    Excel_BeginRange = shtNow.Range["Replace001"];
                    Excel_EndRange = shtNow.Range["CreTotalMoney"];
                    if (activeCell.Row <= Excel_BeginRange.Row || activeCell.Row >= Excel_EndRange.Row || Excel_BeginRange.Row > Excel_EndRange.Row - 2)
                        return;
                }
                else if (shtNow.Name.Trim().Contains("截止测试"))
                {
                    Excel_BeginRange = shtNow.Range["jzcsbegin"];
                    Excel_EndRange = shtNow.Range["jzcsend"];
                    if (activeCell.Row <= Excel_BeginRange.Row || activeCell.Row >= Excel_EndRange.Row || Excel_BeginRange.Row > Excel_EndRange.Row - 2)
                        return;
                }

                FormShowCred credForm = new FormShowCred();
                credForm.listCred = new List<ModelShowCred>();
                // Id is the 1-based offset from the begin marker, so with begin row 10, row 11
                // becomes Id 1.
                for (int i = Excel_BeginRange.Row + 1; i < Excel_EndRange.Row; i++)
                {
                    // Each row has its own try block, so a failing row is skipped silently and the
                    // rest are still listed. Failures include a date text that Convert.ToDateTime
                    // cannot parse, or a non-empty second column with no "-" in it, where index 1
                    // of Split does not exist.
                    try
                    {
                        Excel.Range range = shtNow.Range[dbCol + i];

                        string dBillDate = range.Value == null ? "" : range.Value.ToString();//单据日期

                        range = shtNow.Range[dbCol1 + i];
                        string dname = range.Value == null ? "" : range.Value.ToString();//凭证编号

                        ModelShowCred mod = new ModelShowCred();
                        mod.Id = i - Excel_BeginRange.Row;
                        mod.BillDate = dBillDate == "" ? "" : Convert.ToDateTime(dBillDate).ToString("yyyy-MM-dd");
                        // Only the first two "-" pieces are used: "AB - 12" gives Name "AB" and
                        // CredNo "12", and "A-B-C" gives "A" and "B".
                        mod.Name = dname == "" ? "" : dname.Split('-')[0].Trim();
                        mod.CredNo =dname == "" ? "" : dname.Split('-')[1].Trim();
                        credForm.listCred.Add(mod);
                        // Records which list entry corresponds to the row the cursor was on.
                        if (activeCell.Row == i)
                        {
                            credForm._nowId = mod.Id;
                        }
                    }
                    catch
                    {
                    }
                }
                credForm.ShowDialog();
            }
            catch
            {

            }
        }

        private void ShowInsertData(string tableName)
        {
            // Nothing happens when no server database path is set.
            if (string.IsNullOrEmpty(dbPathServer))
            {
                return;
            }
            sltRange = Globals.ThisAddIn.Application.ActiveCell;//活动单元格
            if (sltRange != null)
            {
                FormQueryData frm = new FormQueryData(tableName);
                frm.ShowDialog();
            }
        }
        private void button25_Click(object sender, RibbonControlEventArgs e)
        {
            ShowInsertData("adt_AudityNote");
        }

        private void button26_Click(object sender, RibbonControlEventArgs e)
        {
            ShowInsertData("adt_Conclusion");
        }

        private void button27_Click(object sender, RibbonControlEventArgs e)
        {
            ShowInsertData("adt_AuditySign");
        }

        private void button28_Click(object sender, RibbonControlEventArgs e)
        {
            // When A1 is not blank its text is appended to the work-paper code after "|".
            string strCode = GetWorkPaperCode();
            Excel.Worksheet shtNow = (Excel.Worksheet)Globals.ThisAddIn.Application.ActiveSheet;
            string codeText = Convert.ToString(shtNow.Range["A1"].Value);
            if (!string.IsNullOrWhiteSpace(codeText))
            {
                strCode = strCode + "|" + codeText;
            }
            SendToAuditItm("BraroTec.frm_Appendix_Edit." + strCode);
        }

        private void button29_Click(object sender, RibbonControlEventArgs e)
        {
            string strCode = GetWorkPaperCode();
            Excel.Worksheet shtNow = (Excel.Worksheet)Globals.ThisAddIn.Application.ActiveSheet;
            // The code is first rewritten with the A1 year prefix. Single quotes are then doubled
            // so the value stays inside the SQL string literal.
            strCode = GetPaperCodeByYear(strCode, shtNow);
            string sql = "select id,WorkPaperName from adtb_WorkPaper where WorkPaperCode='" + (strCode ?? "").Replace("'", "''") + "'";
            DataTable tblInfo = DbHelper.GetDbDataTable(sql, dbPathAdt);
            // The note editor opens only if adtb_WorkPaper has a row for the rewritten code;
            // otherwise the user gets a message instead.
            if (tblInfo != null && tblInfo.Rows.Count > 0)
            {
                SendToAuditItm("BraroTec.frm_WorkpaperNote_Edit." + strCode);
            }
            else
            {
                MessageBox.Show("此种多年度模式下不能增加底稿信息！", "系统消息", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// 通过sheet中的文本区域
        /// </summary>
        internal static string GetPaperCodeByYear(string strCode, Excel.Worksheet nowSheet)
        {
            // A blank A1 returns the code unchanged. Otherwise any prefix up to the first "}" is
            // replaced with "{A1 text}". For example, "{2020}X-1" with A1 "2021" becomes
            // "{2021}X-1", and "X-1" becomes "{2021}X-1".
            string codeText = Convert.ToString(nowSheet.Range["A1"].Value);
            if (!string.IsNullOrWhiteSpace(codeText))
            {
                int id = strCode.IndexOf(@"}");
                // A "}" at index 0 counts as no prefix, so "}X" becomes "{2021}}X".
                if (id > 0)
                {
                    strCode = "{" + codeText + "}" + strCode.Substring(id + 1);
                }
                else
                {
                    strCode = "{" + codeText + "}" + strCode;
                }
            }
            return strCode;
        }

        private void button30_Click(object sender, RibbonControlEventArgs e)
        {
            SendToAuditItm("BraroTec.frm_AuditMemo_Edit");
        }

        private void ShowQuoteData(string tableName)
        {
            // Unlike ShowInsertData, this checks the audit database path, and it needs both the
            // active cell and the active sheet to be present.
            if (string.IsNullOrEmpty(dbPathAdt))
            {
                return;
            }
            sltRange = Globals.ThisAddIn.Application.ActiveCell;//活动单元格
            sltSheet = (Excel.Worksheet)Globals.ThisAddIn.Application.ActiveSheet;

            if (sltRange != null && sltSheet != null)
            {
                FormQueryData frm = new FormQueryData(tableName);
                frm.ShowDialog();
            }
        }

        private void button31_Click(object sender, RibbonControlEventArgs e)
        {
            ShowQuoteData("pro_Appendix");
        }
    }
}
