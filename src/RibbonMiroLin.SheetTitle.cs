/*
 * Provides ribbon handlers and helpers for work paper headers in the active workbook. Two buttons
 * record the active sheet (and, for one, the active cell) in shared fields. They then open a modal
 * dialog once the project database paths are set. WriteSheetTitle fills a two-line header block at
 * B3. It takes the audited unit, preparer, reviewer and dates from the project database, and the
 * index number from a catalog sheet or from the sheet's position. It pads paired fields to equal
 * GB2312 byte counts so the columns of the two lines line up. GetSheetEndDate supplies the
 * reporting end date it prints.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Interop.Excel;
using System.Windows;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Reflection;
using ExcelRange = Microsoft.Office.Interop.Excel.Range;
using ExcelWorksheet = Microsoft.Office.Interop.Excel.Worksheet;
using MiroLinPlugIn.Help;
namespace MiroLin
{
    public partial class RibbonMiroLin
    {
        private void button32_Click(object sender, RibbonControlEventArgs e)
        {
            // Nothing happens until a project database path is set.
            if (!string.IsNullOrEmpty(dbPathAdt))
            {
                // The active cell and sheet are stored in the shared fields before the dialog
                // opens, so they reflect the selection at the moment of the click.
                sltRange = Globals.ThisAddIn.Application.ActiveCell;
                sltSheet = (ExcelWorksheet)Globals.ThisAddIn.Application.ActiveSheet;
                if (sltRange != null && sltSheet != null)
                {
                    FormWorkpaper frmWp = new FormWorkpaper();
                    frmWp.ShowDialog();
                }
            }
        }

        
        private void button33_Click(object sender, RibbonControlEventArgs e)
        {
            // The active sheet is recorded even when the checks below cause an early return.
            sltSheet = (ExcelWorksheet)Globals.ThisAddIn.Application.ActiveSheet;
            // All three values are needed: both database paths and a work paper code for the
            // current context.
            if (string.IsNullOrEmpty(dbPathServer) || string.IsNullOrEmpty(dbPathAdt) || string.IsNullOrEmpty(GetWorkPaperCode()))
            {
                return;
            }   
            FormWorkpaperCheck frmCheck = new FormWorkpaperCheck();
            frmCheck.ShowDialog();
        }

        public static void WriteSheetTitle(ExcelWorksheet nowSheet, string WorkPaperCode)
        {
            // B3 is the header cell. Only sheets whose B3 comment contains the marker text get a
            // header; any other sheet is left untouched.
            ExcelRange rgTitle = nowSheet.get_Range("B3", Missing.Value);
            if (rgTitle.Comment == null)
            {
                return;
            }
            string comment = rgTitle.Comment.Text(Type.Missing, Type.Missing, Type.Missing);
            if (!comment.Contains("信息栏"))
            {
                return;
            }

            //确定信息栏宽度
            double InfoWidth = 0;
            // Sums the widths of the columns spanned by B3's merge area. Codes 66 to 90 map to
            // letters B to Z. Codes 91 to 116 drop 26 and take an "A" prefix, giving AA to AZ.
            // Wider merges stop at AZ.
            for (int i = 66; i < 66 + rgTitle.MergeArea.Columns.Count; i++)
            {
                int offSet = 0;
                string strPre = "";
                if (i > 90)
                {
                    if (i > 116)
                    {
                        break;
                    }
                    offSet = 26;
                    strPre = "A";
                }
                string tmpStr = ((char)(i - offSet)).ToString();
                ExcelRange rg = nowSheet.get_Range(strPre + tmpStr + "3", Missing.Value);
                InfoWidth += rg.ColumnWidth;
            }

            //设置信息栏格式
            rgTitle.VerticalAlignment = XlVAlign.xlVAlignCenter;
            rgTitle.HorizontalAlignment = XlHAlign.xlHAlignLeft;
            rgTitle.WrapText = true;
            rgTitle.Font.Name = "宋体";
            rgTitle.Font.Size = 9;
            rgTitle.Font.Bold = false;

            //填充信息栏

            //被审计单位
            string unitStr = DbHelper.GetDbScalar("select CompanyName from pro_auditProject", dbPathAdt);

            //报表截止日

            string endDate = "";
            DateTime sheetEndDate = YSParamer.GetInstance().MainRib.GetSheetEndDate(nowSheet, WorkPaperCode);
            endDate = sheetEndDate.ToString("yyyy年MM月dd日");
            // GB2312 counts a Chinese character as two bytes and an ASCII character as one, so the
            // byte count approximates display width. For example, a four-character Chinese unit
            // name is 8 bytes, and the date format gives 14 bytes (8 digits plus 3 Chinese
            // characters). The unit name is therefore padded with 6 spaces.
            int strLenOfUnit = Encoding.GetEncoding("GB2312").GetByteCount(unitStr);
            int strLenOfEndDate = Encoding.GetEncoding("GB2312").GetByteCount(endDate);
            if (strLenOfUnit > strLenOfEndDate)
            {
                for (int i = 0; i < strLenOfUnit - strLenOfEndDate; i++)
                {
                    endDate += " ";
                }
            }
            else
            {
                for (int i = 0; i < strLenOfEndDate - strLenOfUnit; i++)
                {
                    unitStr += " ";
                }
            }

            //编制与复核人
            string safeCode = WorkPaperCode == null ? null : WorkPaperCode.Replace("'", "''");
            string editer = DbHelper.GetDbScalar(string.Format("select Editer from adtb_WorkPaper where WorkPaperCode='{0}'", safeCode), dbPathAdt);
            string checker1 = DbHelper.GetDbScalar(string.Format("select checker1 from adtb_WorkPaper where WorkPaperCode='{0}'", safeCode), dbPathAdt);
            // With no reviewer recorded, the project manager field is used instead, keeping only
            // the text before the first full-width comma.
            if (checker1 == "")
            {
                checker1 = DbHelper.GetDbScalar("select proManager from Pro_auditProject", dbPathAdt);
                checker1 = checker1.Split('，')[0];
            }

            int strLenOfEd = Encoding.GetEncoding("GB2312").GetByteCount(editer);
            int strLenOfCk = Encoding.GetEncoding("GB2312").GetByteCount(checker1);
            if (strLenOfEd > strLenOfCk)
            {
                for (int i = 0; i < strLenOfEd - strLenOfCk; i++)
                {
                    checker1 += " ";
                }
            }
            else
            {
                for (int i = 0; i < strLenOfCk - strLenOfEd; i++)
                {
                    editer += " ";
                }
            }


            //编制与复核日期
            string strEdDate = DbHelper.GetDbScalar(string.Format("select EditDate from adtb_WorkPaper where WorkPaperCode='{0}'", safeCode), dbPathAdt);
            string edDate = strEdDate == "" ? "" : Convert.ToDateTime(strEdDate).ToString("yyyy年MM月dd日");
            string strCkDate = DbHelper.GetDbScalar(string.Format("select CheckDate from adtb_WorkPaper where WorkPaperCode='{0}'", safeCode), dbPathAdt);
            string ckDate = strCkDate == "" ? "" : Convert.ToDateTime(strCkDate).ToString("yyyy年MM月dd日");
            // If there is no check date, it becomes the edit date plus one day. If the edit date
            // is empty or unparsable, the conversion throws, the exception is swallowed, and the
            // check date stays empty.
            if (ckDate == "")
            {
                try
                {
                    DateTime dt = Convert.ToDateTime(strEdDate);
                    dt = dt.AddDays(1);
                    ckDate = dt.ToString("yyyy年MM月dd日");
                }
                catch
                {
                }
            }

            strLenOfEd = Encoding.GetEncoding("GB2312").GetByteCount(edDate);
            strLenOfCk = Encoding.GetEncoding("GB2312").GetByteCount(ckDate);
            if (strLenOfEd > strLenOfCk)
            {
                for (int i = 0; i < strLenOfEd - strLenOfCk; i++)
                {
                    ckDate += " ";
                }
            }
            else
            {
                for (int i = 0; i < strLenOfCk - strLenOfEd; i++)
                {
                    edDate += " ";
                }
            }

            //索引号
            string wpNum = "";
            string wpName = nowSheet.Name;
            ExcelWorksheet sheetDig = null;
            // Indexing Worksheets by a missing name throws, so a failed lookup leaves sheetDig
            // null and selects the fallback below.
            try
            {
                sheetDig = Globals.ThisAddIn.Application.Worksheets["底稿目录"];
            }
            catch
            {

            }
            if (sheetDig != null)
            {
                // The catalog lists sheet names in column C and index numbers in column D,
                // starting at row 6. The first matching name wins; with no match, wpNum stays
                // empty.
                for (int i = 6; i <= sheetDig.UsedRange.Rows.Count; i++)
                {
                    ExcelRange rg = sheetDig.get_Range("C" + i, Missing.Value);
                    string tmpStr = (string)(rg.Value == null ? "" : rg.Value.ToString());
                    if (tmpStr == nowSheet.Name)
                    {
                        wpNum = (string)(sheetDig.get_Range("D" + i, Missing.Value).Value == null ? "" : sheetDig.get_Range("D" + i, Missing.Value).Value.ToString());
                        break;
                    }
                }
            }
            else
            {
                Sheets sheets = Globals.ThisAddIn.Application.Worksheets;
                // Without a catalog, the index is the work paper code plus the sheet's 1-based
                // position in two digits. For example, the third sheet gives "CODE-03". A
                // single-sheet workbook uses the bare code.
                if (sheets.Count > 1)
                {
                    for (int i = 1; i <= sheets.Count; i++)
                    {
                        ExcelWorksheet tmpSheet = (ExcelWorksheet)sheets[i];
                        string name = tmpSheet.Name;
                        if (name == nowSheet.Name)
                        {
                            wpNum = WorkPaperCode + "-" + i.ToString("00");
                            break;
                        }
                    }
                }
                else
                {
                    wpNum = WorkPaperCode;
                }
            }

            strLenOfEd = Encoding.GetEncoding("GB2312").GetByteCount(wpNum);
            strLenOfCk = Encoding.GetEncoding("GB2312").GetByteCount(wpName);
            if (strLenOfEd > strLenOfCk)
            {
                for (int i = 0; i < strLenOfEd - strLenOfCk; i++)
                {
                    wpName += " ";
                }
            }
            else
            {
                for (int i = 0; i < strLenOfCk - strLenOfEd; i++)
                {
                    wpNum += " ";
                }
            }

            string strMerge1 = "被审计单位：{1}{0}编制：{2}{0}日期：{3}{0}索引号：{4}\r\n";
            string tmpMerge1 = string.Format(strMerge1, "  ", unitStr, editer, edDate, wpNum);
            // The first line's byte count, scaled by 0.85, is compared with the summed column
            // width. For example, 122 bytes gives 103.7.
            double lenOfStr1 = Encoding.GetEncoding("GB2312").GetByteCount(tmpMerge1) * 0.85;

            string spaceStr = "";
            if (lenOfStr1 < InfoWidth)
            {
                // The remaining width divided by 3.4 sets how many extra spaces go into each
                // separator. Because the loop runs while i is below a fractional value, it rounds
                // up. For example, a width of 120 against 103.7 gives 16.3 / 3.4 ≈ 4.79, which
                // yields 5 spaces.
                double spaceLen = (InfoWidth - lenOfStr1) / 3.4;
                for (int i = 0; i < spaceLen; i++)
                {
                    spaceStr += " ";
                }
            }

            //信息栏赋值
            tmpMerge1 = string.Format(strMerge1, "  " + spaceStr, unitStr, editer, edDate, wpNum);
            // Both lines use the same separator, so the padded field pairs (unit/end date,
            // preparer/reviewer, the two dates, index/name) start at the same column on each line.
            string strMerge2 = "报表截止日：{1}{0}复核：{2}{0}日期：{3}{0}项  目：{4}";
            string tmpMerge2 = string.Format(strMerge2, "  " + spaceStr, endDate, checker1, ckDate, wpName);
            rgTitle.Value = tmpMerge1 + tmpMerge2;
        }

        /// <summary>
        /// Returns the project's EndDate when its year matches the sheet's year. Otherwise it
        /// returns 31 December of the sheet's year. A null EndDate counts as year 0, so it also
        /// falls to 31 December unless the sheet year is 0.
        /// </summary>
        public DateTime GetSheetEndDate(ExcelWorksheet nowSheet, string wpCode)
        {
            DateTime dtTime = DateTime.Now;
            System.Data.DataTable dt = DbHelper.GetDbDataTable("select EndDate from Pro_auditProject", dbPathAdt);
            // An empty project table is treated as a damaged project and raises an exception
            // rather than returning the default.
            if (dt.Rows.Count == 0)
            {
                throw new Exception("项目已经损坏，错误码:1607181500");
            }
            if (dt != null && dt.Rows.Count > 0)
            {
                int sheetYear = GetCurrSheetYear(nowSheet, wpCode);
                int projectYear = Convert.IsDBNull(dt.Rows[0]["EndDate"]) ? 0 : Convert.ToDateTime(dt.Rows[0]["EndDate"]).Year;
                if (sheetYear != projectYear)
                {
                    dtTime = new DateTime(sheetYear, 12, 31);
                }
                else
                {
                    dtTime = Convert.ToDateTime(dt.Rows[0]["EndDate"]);
                }
            }
            return dtTime;
        }
    }

}
