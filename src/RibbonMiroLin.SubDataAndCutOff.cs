/*
 * Ribbon button handlers for the active Excel sheet. The first handler scans one column or row for
 * cells whose trimmed text starts with '@', looks up an amount for the rest of that text using the
 * period and type chosen in FormSubjectData, and writes the formatted result beside it. The second
 * handler refuses to run while the workpaper is locked, otherwise refreshing the sheet through
 * GetData_col. Errors are shown to the user through ShowMsg rather than thrown to the host.
 */
using System;

using System.Net.NetworkInformation;

using System.Data.SQLite;

using Microsoft.Office.Tools.Excel;

using System.Windows;

using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;


namespace MiroLin
{
    public partial class RibbonMiroLin : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        /// <summary>
        /// Filled on the first click of btn_SubData and reused by later clicks, so GetInstance is
        /// called at most once per ribbon object.
        /// </summary>
        YSParamer YSP = null;
        private System.ComponentModel.IContainer components = null;
        public static string dbPass = "DB_PASSWORD_PLACEHOLDER";

        public RibbonMiroLin()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void btn_SubData_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            try
            {

            
            if (YSP==null)
            {
                YSP = YSParamer.GetInstance();
            }

            using (FormSubjectData f = new FormSubjectData())
            {
                f.StartPosition = FormStartPosition.CenterScreen;
                f.ShowDialog();
                if (f.IsOK)
                {

                    // The dialog chooses one layout: a positive ColIndex is checked first, so
                    // RowIndex is used only when ColIndex is zero or less.
                    Excel.Worksheet ws = Globals.ThisAddIn.Application.ActiveSheet as Excel.Worksheet;

                    if (f.ColIndex > 0)
                    {
                        int Cl = Globals.ThisAddIn.Application.ActiveCell.Column;
                        string strCl = LORVALIA.GetData_col.GetInstance().ExcelColIndexToChar(Cl);
                        // Takes the last used row as an absolute sheet row number, so reading from
                        // row 1 keeps array index i equal to sheet row i. For example, a used
                        // range that starts at row 3 and spans 10 rows gives 12.
                        int row_Count = ws.UsedRange.Cells[ws.UsedRange.Rows.Count, ws.UsedRange.Column].Row;
                        object[,] arrValue = ws.Range[ws.Cells[1, f.ColIndex], ws.Cells[row_Count, f.ColIndex]].Value as object[,];
                        string valTxt = null;
                        string FillValue = null;
                        for (int i = 1; i <= row_Count; i++)
                        {
                            valTxt = "";
                            FillValue = null;
                            valTxt = Convert.ToString(arrValue[i, 1]);
                            if (string.IsNullOrWhiteSpace(valTxt))
                            {
                                continue;
                            }
                            valTxt = valTxt.Trim();
                            // Indexing the first character is valid here because the whitespace
                            // check above ruled out empty text.
                            if (valTxt[0] == '@')
                            {
                                try
                                {
                                    // Drops the leading '@', so "@Cash" looks up "Cash". The
                                    // amount is formatted as "N2", giving two decimals with group
                                    // separators, such as 1234.5 becoming "1,234.50" under an
                                    // English culture.
                                    FillValue = (YSP.GetSubJEByName(valTxt.Substring(1, valTxt.Length - 1), f.BPID, f.EPID, f.DType)).ToString("N2");
                                }
                                catch (Exception ex)
                                {
                                    // The error text goes into the cell instead of stopping the
                                    // loop, so one bad name leaves the other lookups intact.
                                    FillValue = ex.Message;
                                }
                                // The result lands in the active cell's column, on the same row as
                                // the '@' cell.
                                ws.Range[strCl + i].Value = FillValue;
                            }
                        }
                    }
                    else if (f.RowIndex > 0)
                    {
                        int Rw = Globals.ThisAddIn.Application.ActiveCell.Row;
                        // Mirrors the column case: the last used column as an absolute number, so
                        // array index i matches sheet column i.
                        int col_Count = ws.UsedRange.Cells[ws.UsedRange.Row, ws.UsedRange.Columns.Count].Column;
                        object[,] arrValue = ws.Range[ws.Cells[f.RowIndex, 1], ws.Cells[f.RowIndex, col_Count]].Value as object[,];
                        string valTxt = null;
                        string FillValue = null;
                        for (int i = 1; i <= col_Count; i++)
                        {
                            valTxt = "";
                            FillValue = null;
                            valTxt = Convert.ToString(arrValue[1, i]);
                            if (string.IsNullOrWhiteSpace(valTxt))
                            {
                                continue;
                            }
                            valTxt = valTxt.Trim();
                            if (valTxt[0] == '@')
                            {
                                try
                                {
                                    FillValue = (YSP.GetSubJEByName(valTxt.Substring(1, valTxt.Length - 1), f.BPID, f.EPID, f.DType)).ToString("N2");
                                }
                                catch (Exception ex)
                                {
                                    FillValue = ex.Message;
                                }
                                // The result lands in the active cell's row, under the same column
                                // as the '@' cell.
                                ws.Range[LORVALIA.GetData_col.GetInstance().ExcelColIndexToChar(i) + Rw].Value = FillValue;
                            }
                        }
                    }
                    else
                    {
                        // Reached when the dialog returned neither a positive column nor a
                        // positive row index.
                        ShowMsg("未指定科目名称所在的索引");
                    }
                    
                }
            }
            }
            catch (Exception ex)
            {
               
                // Catches failures outside the per-cell lookups, such as sheet access, and reports
                // them to the user.
                ShowMsg(ex.Message);
            }
        
        }

        private void btn_JZXCS_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // A locked workpaper is not refreshed. The code is read again for the refresh call
            // below.
            if (WorkPaperLockState(GetWorkPaperCode()))
            {
                ShowMsg("本工作底稿已被锁定,无法刷新！如需刷新，请在底稿工作平台中解锁后再刷新！");
                return;
            }
            Excel.Worksheet ws = (Excel.Worksheet)Globals.ThisAddIn.Application.ActiveSheet;
            LORVALIA.GetData_col.GetInstance().RefreshData_JZXCS(ws, GetWorkPaperCode());

        }
        
    }
}
