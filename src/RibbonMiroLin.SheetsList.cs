/*
 * Rebuilds the sheet-index page named "底稿目录" in the active workbook. It lists the other worksheets
 * there with a sequence number, a name that links to the sheet, a work-paper code, a numbering
 * mode and a visibility flag, and handles the ribbon buttons that drive it. RefreshSheetsList
 * first reads the numbering settings already typed into columns C, E and F and clears the old
 * rows. It then sizes the table from template rows 6 and 7 and writes one row per listed sheet,
 * reusing the saved settings wherever a sheet name matches. The other handlers either run the
 * refresh with or without hidden sheets, or hand a fixed key to SendToAuditItm.
 */
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Interop.Excel;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;


namespace MiroLin
{
    public partial class RibbonMiroLin
    {     
       /// <summary>
       /// Returns an empty string on success, or a warning text when the index page is missing or
       /// has more than 1000 used rows. blAll also lists hidden and very hidden sheets, while false
       /// lists only visible ones. Any part of WorkPaperCode after a '}' becomes the prefix of
       /// generated codes.
       /// </summary>
       public static String RefreshSheetsList(bool blAll, Sheets sheets, String WorkPaperCode)
        {
            Worksheet sheetHomePage = null;
            for (int Sheetsi = 1; Sheetsi <= sheets.Count; Sheetsi++)
            {
                // The search stops at the first sheet whose trimmed name matches, so any later
                // duplicate is ignored.
                Worksheet sheetElement = Globals.ThisAddIn.Application.Worksheets[Sheetsi];
                if (sheetElement.Name.Trim() == "底稿目录")
                {
                    sheetHomePage = sheetElement;
                    break;
                }
            }
            if (sheetHomePage == null || sheetHomePage.UsedRange.Rows.Count > 1000)
            {
                return "底稿目录工作表不存在在,底稿目录刷新失败!";
            }
            List<clsSheetModel> lstSheetModelsInfo = new List<clsSheetModel>();

            // Row 6 is the first data row, so fewer than 8 used rows means at most the two
            // template rows and nothing worth saving.
            if (sheetHomePage.UsedRange.Rows.Count >= 8)
            {

                for (int rowi = 6; rowi <= sheetHomePage.UsedRange.Rows.Count; rowi++)
                {
                    clsSheetModel sheetModel = new clsSheetModel();

                    // Blank names are skipped, so settings are only kept for rows that named a
                    // sheet.
                    String m_strSheetName = sheetHomePage.get_Range("C" + rowi).Value != null ? sheetHomePage.get_Range("C" + rowi).Value.ToString() : "";            //工作薄名称

                    if (string.IsNullOrEmpty(m_strSheetName))
                    {
                        continue;                                  
                    }

                    String m_strIsCode = sheetHomePage.get_Range("E" + rowi).Value != null ? sheetHomePage.get_Range("E" + rowi).Value.ToString() : "";
                    String m_strCodebySg = sheetHomePage.get_Range("F" + rowi).Value != null ? sheetHomePage.get_Range("F" + rowi).Value.ToString() : "";
                    sheetModel.m_strSheetName = m_strSheetName.Trim();
                    sheetModel.m_strIsCode = m_strIsCode;
                    sheetModel.m_strCodebySg = m_strCodebySg;
                    lstSheetModelsInfo.Add(sheetModel);
                }

                // Deleting everything from row 8 down leaves only the header and template rows 6
                // and 7, which keep their formatting for the inserts below.
                sheetHomePage.Range["B8", "G" + sheetHomePage.UsedRange.Rows.Count].EntireRow.Delete(XlDeleteShiftDirection.xlShiftUp);
             
            }

            // Clearing the two template rows keeps stale values out when fewer than two sheets are
            // listed.
            sheetHomePage.get_Range("B6", "G7").Value = null;


            // Resets the fill to white from the last used row through eight rows below it.
            Range deleteRange = sheetHomePage.Range["B" + sheetHomePage.UsedRange.Rows.Count,
                                                    "G" + (sheetHomePage.UsedRange.Rows.Count + 8)];
            deleteRange.Interior.Color = ColorTranslator.ToOle(Color.White);

            //判断工作表数量
            int iSheetCount = 0;
            // This count must use the same filter as the write loop, so the table has exactly one
            // row per written sheet.
            for (int Sheetsi = 1; Sheetsi <= sheets.Count; Sheetsi++)
            {
                Worksheet sheetElement = sheets[Sheetsi];
               if (sheetElement.Visible == XlSheetVisibility.xlSheetVisible || blAll)
                {
                    if (sheetElement.Name != "底稿目录")
                    {
                        iSheetCount++;
                    } 
                }
            }
            //产生底稿目录模板的行数
            for (int i = 1; i <= iSheetCount - 2; i++)
            { 
                Range lastRow = sheetHomePage.Rows[7] as Range;
                lastRow.EntireRow.Insert(XlDirection.xlDown, XlInsertFormatOrigin.xlFormatFromLeftOrAbove);
            }
          

            // Reused as the 1-based position in the table, so each sheet goes to row iSheetCount +
            // 5, starting at row 6.
            iSheetCount = 1;
            //满足条件的工作薄写入底稿目录
            string strIsVisible = "是";
            // Shared counter for generated codes. It only advances on "编号" rows, so "同上编号" rows
            // and rows with a saved code do not use up a number.
            int iCodeNum = 0;
            for (int Sheetsi = 1; Sheetsi <= sheets.Count; Sheetsi++)
            {
                Worksheet sheetElement = sheets[Sheetsi];

                if (sheetElement.Name != "底稿目录")
                {
                    // When only visible sheets are listed, strIsVisible keeps its initial "是",
                    // which is correct because hidden sheets are never written.
                    if (blAll)
                    {
                        switch (sheetElement.Visible)
                        {
                            case XlSheetVisibility.xlSheetHidden:
                                strIsVisible = "否";
                                break;
                            case XlSheetVisibility.xlSheetVeryHidden:
                                strIsVisible = "否";
                                break;
                            default:
                                strIsVisible = "是";
                                break;
                        }
                    }                 

                    // Split takes the segment between the first and second '}', so "X}Y" gives "Y"
                    // and "X}Y}Z" gives "Y".
                    WorkPaperCode = WorkPaperCode.Contains('}') ? WorkPaperCode.Split(new char[] { '}' })[1] : WorkPaperCode;

                    if (sheetElement.Visible == XlSheetVisibility.xlSheetVisible || blAll)
                    {
                        sheetHomePage.get_Range("G" + (iSheetCount + 5)).Value = strIsVisible;
                        sheetHomePage.get_Range("B" + (iSheetCount + 5)).Value = iSheetCount;
                        sheetHomePage.get_Range("C" + (iSheetCount + 5)).Value = sheetElement.Name;
                        sheetHomePage.get_Range("D" + (iSheetCount + 5)).NumberFormatLocal = "@";


                        // The first saved row with the exact same name wins. A sheet that is new
                        // to the index gets no saved settings.
                        clsSheetModel sheetModel = null;
                        for (int i = 0; i < lstSheetModelsInfo.Count; i++)
                        {
                            if (lstSheetModelsInfo[i].m_strSheetName == sheetElement.Name)
                            {
                                sheetModel = lstSheetModelsInfo[i];
                                break;
                            }
                        }

                        // These two sheet names always take the bare WorkPaperCode with no suffix,
                        // and they ignore any saved settings.
                        if (sheetElement.Name == "审计程序" || sheetElement.Name == "风险识别及测试情况")
                        {
                            sheetHomePage.get_Range("D" + (iSheetCount + 5)).Value = WorkPaperCode;
                            sheetHomePage.get_Range("E" + (iSheetCount + 5)).Value = "编号";
                        }
                        else
                        {
                            if (sheetModel != null)
                            {
                                string m_strIsCode = sheetModel.m_strIsCode;
                                // An empty saved mode defaults to numbered. Names containing "披露表"
                                // are forced to "不编号" even if the saved mode said otherwise.
                                if (string.IsNullOrEmpty(m_strIsCode))
                                {
                                    m_strIsCode = "编号";
                                }

                                if (sheetElement.Name.Contains("披露表"))
                                {
                                    m_strIsCode = "不编号";
                                }

                                sheetHomePage.get_Range("E" + (iSheetCount + 5)).Value = m_strIsCode;
                                sheetHomePage.get_Range("F" + (iSheetCount + 5)).Value = sheetModel.m_strCodebySg;

                                // The code is read back from the cell just written, so column D
                                // shows what Excel stored in F.
                                object tHomePageCode = sheetHomePage.get_Range("F" + (iSheetCount + 5)).Value;  //当前工作表编号

                                // A manually entered code in column F takes priority over any
                                // generated numbering.
                                if (!string.IsNullOrEmpty(sheetModel.m_strCodebySg))
                                {
                                    sheetHomePage.get_Range("D" + (iSheetCount + 5)).Value = tHomePageCode.ToString();

                                }
                                else
                                {
                                    if (m_strIsCode.Trim() == "编号")
                                    {
                                        iCodeNum++;
                                        // Codes are the prefix plus a two-digit counter, such as
                                        // "A1-01" for the first numbered sheet with prefix "A1".
                                        // From 100 on, the number simply grows to three digits.
                                        sheetHomePage.get_Range("D" + (iSheetCount + 5)).Value = WorkPaperCode + "-" + iCodeNum.ToString("00");
                                    }
                                    else if (m_strIsCode == "同上编号")
                                    {
                                        // Repeats the previous numbered sheet's code. If no sheet
                                        // has been numbered yet, this yields "-00".
                                        sheetHomePage.get_Range("D" + (iSheetCount + 5)).Value = WorkPaperCode + "-" + iCodeNum.ToString("00");
                                    }
                                }
                            }
                            else
                            {
                                string m_strIsCode = "编号";
                                if (sheetElement.Name.Contains("披露表"))
                                {
                                    m_strIsCode = "不编号";
                                }
                                sheetHomePage.get_Range("E" + (iSheetCount + 5)).Value = m_strIsCode;
                                if (m_strIsCode.Trim() == "编号")
                                {
                                    iCodeNum++;
                                    sheetHomePage.get_Range("D" + (iSheetCount + 5)).Value = WorkPaperCode + "-" + iCodeNum.ToString("00");
                                }
                            }
                        }


                        // Links to cell A1 of the sheet. Single quotes in the name are doubled so
                        // that names with apostrophes still resolve inside the quoted reference.
                        sheetHomePage.Hyperlinks.Add(sheetHomePage.get_Range("C" + (iSheetCount + 5)), "#'" + sheetElement.Name.Replace("'", "''") + "'!A1",
                                         Type.Missing, Type.Missing, Type.Missing);
                        sheetHomePage.get_Range("C" + (iSheetCount + 5)).Font.Size = 10;
                        iSheetCount++;
                    }
                }
            }
            return "";
        }
      

        private void button1_Click(object sender, RibbonControlEventArgs e)
        {
              // Lists every sheet, hidden ones included, and shows any failure text as a warning.
              string msg = RefreshSheetsList(true, Globals.ThisAddIn.Application.Worksheets, GetWorkPaperCode());
              if (msg != "") MessageBox.Show(msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void button45_Click(object sender, RibbonControlEventArgs e)
        {
            // Lists only the visible sheets.
            string msg = RefreshSheetsList(false, Globals.ThisAddIn.Application.Worksheets, GetWorkPaperCode());
            if (msg != "") MessageBox.Show(msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void button2_Click(object sender, RibbonControlEventArgs e)
        {
            // Remembers the workbook's last worksheet in the shared sltSheet field before opening
            // FormExcelSheet as a modal dialog.
            sltSheet = Globals.ThisAddIn.Application.Worksheets[Globals.ThisAddIn.Application.Worksheets.Count];
            FormExcelSheet formExcelSheet = new FormExcelSheet();
            formExcelSheet.ShowDialog();
        }

        private void button10_Click(object sender, RibbonControlEventArgs e)
        {
            // Hides the active sheet, then refreshes the index with hidden sheets included so that
            // the sheet stays listed with "否".
            try
            {
                sltSheet = Globals.ThisAddIn.Application.ActiveSheet;
                sltSheet.Visible = Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetHidden;
                try
                {
                    // The text returned by the refresh is discarded here. Only thrown exceptions
                    // are reported, by the inner catch.
                    RefreshSheetsList(true, Globals.ThisAddIn.Application.Worksheets, GetWorkPaperCode());
                }
                catch (Exception ex)
                {
                    MessageBox.Show("底稿目录刷新失败：" + ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("工作薄内至少含有一张可视工作表。\r\n如果要隐藏选定的工作表，必须先插入一张新的工作表或重新显示一张已被隐藏的工作表。", "Microsoft Excel",
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

        }

        private void button5_Click(object sender, RibbonControlEventArgs e)
        {
         
            // button5 and button6 both send the same key "8-4".
            SendToAuditItm("8-4");
        }
     

        private void button6_Click(object sender, RibbonControlEventArgs e)
        {
            SendToAuditItm("8-4");
        }

        private void button7_Click(object sender, RibbonControlEventArgs e)
        {

            SendToAuditItm("8-5");
        }

        private void button8_Click(object sender, RibbonControlEventArgs e)
        {
           
            SendToAuditItm("8-1");
        }

        private void button3_Click(object sender, RibbonControlEventArgs e)
        {
             // The handlers from here down pass either a short code or a dotted form name to
             // SendToAuditItm.
             SendToAuditItm("BraroTec.frm_Controldeficiencies_Edit");
        }

        private void button4_Click(object sender, RibbonControlEventArgs e)
        {
            SendToAuditItm("BraroTec.frm_ContrlExceptions_Edit");
        }

        private void button9_Click(object sender, RibbonControlEventArgs e)
        {
            SendToAuditItm("BraroTec.frm_ImportentItem_Edit");
        }

        private void button16_Click(object sender, RibbonControlEventArgs e)
        {
            SendToAuditItm("3-4");
        }

        private void button43_Click(object sender, RibbonControlEventArgs e)
        {

             SendToAuditItm("4-1");
       
        }

        private void button44_Click(object sender, RibbonControlEventArgs e)
        {

            SendToAuditItm("4-2");
        }

        private void button17_Click(object sender, RibbonControlEventArgs e)
        {
              SendToAuditItm("4-3");
        }

        private void button40_Click(object sender, RibbonControlEventArgs e)
        {
            SendToAuditItm("8-14");
        }

        private void button41_Click(object sender, RibbonControlEventArgs e)
        {
            SendToAuditItm("8-13");
        }

       

    }
}
