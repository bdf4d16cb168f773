/*
 * Refreshes column-fetch blocks on an Excel worksheet. Each cell comment whose text begins with
 * "列取数" is parsed by CheckFormat into a result grid, and the grid is written starting at the
 * commented cell. When the parsed settings ask for it, the rows between that cell and the nearest
 * column-A comment ending in END are first removed and then re-created to fit the result's row
 * count. Column names equal to "空列" split the write into segments, so those columns keep their own
 * content, which is copied down when their header comment ends in FZ. Each comment's outcome is
 * appended to a semicolon-separated log returned through _msg.
 */
using System;
using System.Linq;
using Microsoft.Office.Tools.Excel;
using Excel = Microsoft.Office.Interop.Excel;
using System.Windows.Forms;
using MiroLin.LORVALIA;

namespace MiroLin.LORVALIA
{
    public partial class GetData_col
    {

        /// <summary>
        /// _msg comes back as "OK" only when no comment matched. Otherwise it holds one entry per
        /// processed comment, whether it succeeded or failed, so a value other than "OK" does not
        /// by itself mean failure.
        /// </summary>
        public void RefreshData(Excel.Worksheet _sheet, string wpCode, out string _msg)
        {
            try
            {
                // The static column-name setup runs lazily, only while its array is still null, so
                // it is in place before any comment is parsed.
                if (frm_ExcelGetData_Col.ary_ColName_ShenDinBiao == null)
                {
                    frm_ExcelGetData_Col.InitParams();
                }             
                string error = "";
                _msg = "OK";
                // The sheet's year is read once and passed to every CheckFormat call in the loop
                // below.
                int currYear = YSParamer.GetInstance().MainRib.GetCurrSheetYear(_sheet, wpCode);
                if (_msg != "OK")
                {
                    error = error + "获取默认年度发生错误:" + _msg + ";";
                }
                // Excel's Comments collection is 1-based, hence the loop from 1 to Count
                // inclusive.
                for (int i = 1; i <= _sheet.Comments.Count; i++)
                {
                    string strText = _sheet.Comments[i].Text(Type.Missing, Type.Missing, Type.Missing).Trim();
                    if (strText.StartsWith("列取数"))
                    {
                        // The sheet is activated because Select, used later in this block, only
                        // works on the active sheet.
                        _sheet.Activate();
                        Excel.Range r = _sheet.Comments[i].Parent;
                        try
                        {
                            // CheckFormat reports through the shared _msg. Any value other than
                            // "OK" goes to the else branch, which writes that message into the
                            // commented cell.
                            model_colGetData_Where formatData = CheckFormat(strText, currYear, _sheet, out _msg);
                            if (_msg == "OK")
                            {
                                // The first dimension of resultData is the number of rows to
                                // write. With 0, rows between the target and END are still
                                // deleted, but nothing is inserted or filled.
                                int rowCount = formatData.resultData.GetLength(0);
                                int aimRowIndex = r.Row;
                                int aimColIndex = r.Column;
                                if (formatData.ZiDonChaHang == "是")//如果是子动插行
                                {
                                    //计算插行结束位置
                                    int colInsertEndRowIndex = -1;
                                    ///将指定表格所有有批注的单元格循环
                                    int colInsertDistance = 0;//插行结束批注与当前行的最近距离
                                    // Looks for a comment in column A below the target row whose
                                    // text, with newlines removed, has END as its last
                                    // colon-separated part. The smallest positive row distance
                                    // wins, and on a tie the first one found is kept.
                                    for (int j = 1; j <= _sheet.Comments.Count; j++)
                                    {
                                        string strText1 = _sheet.Comments[j].Text(Type.Missing, Type.Missing, Type.Missing).Trim().Replace("\n","");
                                        string[] Texts = strText1.Split(new char[] { ':' });
                                        if (Texts[Texts.Length - 1].Trim().ToUpper() == "END")//如果是插行批注再继续
                                        {
                                            if (_sheet.Comments[j].Parent.Column == 1)
                                            {
                                                if (_sheet.Comments[j].Parent.Row > aimRowIndex)
                                                {
                                                    if (colInsertEndRowIndex != -1 && _sheet.Comments[j].Parent.Row - aimRowIndex < colInsertDistance)
                                                    {
                                                        colInsertEndRowIndex = _sheet.Comments[j].Parent.Row;
                                                        colInsertDistance = _sheet.Comments[j].Parent.Row - aimRowIndex;
                                                    }
                                                    else if (colInsertEndRowIndex == -1)
                                                    {
                                                        colInsertEndRowIndex = _sheet.Comments[j].Parent.Row;
                                                        colInsertDistance = _sheet.Comments[j].Parent.Row - aimRowIndex;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    //形成数据行                                       
                                    if (colInsertEndRowIndex != -1)//表明有插行 
                                    {
                                        // Example: a target at row 5 and END at row 10 give 9
                                        // here. Rows 6 to 8 are then deleted, while row 9 and the
                                        // END row stay.
                                        colInsertEndRowIndex = colInsertEndRowIndex - 1;//插行结束位置-1
                                        //删除之间的行数据
                                        if (aimRowIndex + 1 <= colInsertEndRowIndex - 1)
                                        {
                                            // The range covers every column of those rows, so
                                            // whole rows are removed and the rows below move up.
                                            Excel.Range dynRange = _sheet.Range[_sheet.Cells[aimRowIndex + 1, 1], _sheet.Cells[colInsertEndRowIndex - 1, _sheet.Columns.Count]];
                                            dynRange.Delete(Type.Missing);   //先删除现有数据行                                             
                                        }
                                    }
                                    //插行
                                    if (rowCount > 1)
                                    {
                                        // rowCount - 1 rows are inserted because the target row
                                        // itself holds the first result row. With 4 result rows
                                        // after row 5, rows 6 to 8 are inserted. Without an END
                                        // comment, rows are still inserted, but nothing is deleted
                                        // first.
                                        Excel.Range dynRange = _sheet.Range[_sheet.Cells[aimRowIndex + 1, 1], _sheet.Cells[aimRowIndex + rowCount- 1, _sheet.Columns.Count]];
                                        dynRange.Select();
                                        dynRange.Insert(Excel.XlInsertShiftDirection.xlShiftDown, Type.Missing); //后插入行                           
                                    }
                                }
                                if (rowCount> 0 )
                                {
                                    ///按空列分段，每段一次性填充单元格数组值
                                    int tmpStartCol = 0;
                                    int tmpEndCol =  0;
                                    // With JHHL set, the whole grid is assigned in one call and
                                    // "空列" names are not treated specially.
                                    if (formatData.JHHL == "是")//交换行列：列名成行，整块填充
                                        _sheet.Range[_sheet.Cells[aimRowIndex, aimColIndex], _sheet.Cells[aimRowIndex + rowCount - 1, aimColIndex + formatData.resultData.GetLength(1) - 1]].Value = formatData.resultData;
                                    else
                                    for(int k=0; k< formatData.ColNames.Length;k++)
                                    {                                        
                                        // A segment closes at each "空列" or at the last name.
                                        // Ordinary names only move tmpEndCol forward in the else
                                        // branch.
                                        if (formatData.ColNames[k] == "空列" || k ==formatData.ColNames.Length-1)
                                        {
                                            if(formatData.ColNames[k] != "空列")
                                                tmpEndCol = k;
                                            // Example: for names [A, B, 空列, C], k=2 writes columns
                                            // 0..1 and k=3 writes column 3. The k != 0 test stops
                                            // a leading "空列" from being written as a one-column
                                            // segment, because tmpStartCol and tmpEndCol are both
                                            // still 0 at that point.
                                            if ((k != 0 || formatData.ColNames[k] != "空列") && tmpEndCol >= tmpStartCol)
                                            {                                               
                                                int aryColCount = tmpEndCol - tmpStartCol + 1;
                                                //定义值数组
                                                object[,] ary = new object[rowCount, aryColCount];
                                                for (int t = 0; t < rowCount; t++)
                                                {
                                                    for (int v = 0; v < aryColCount; v++)
                                                    {
                                                        // The segment's columns are copied out of resultData
                                                        // so the range can be filled with a single Value
                                                        // assignment.
                                                        ary[t, v] = formatData.resultData[t, v + tmpStartCol];
                                                    }
                                                }
                                                int aimEndCol = aimColIndex + tmpEndCol;
                                                // The A1 address is built from ExcelColIndexToChar
                                                // letters plus the row number. Each segment keeps
                                                // its column offset from the commented cell.
                                                Excel.Range r0 = _sheet.Range[ExcelColIndexToChar(aimColIndex + tmpStartCol) + aimRowIndex,ExcelColIndexToChar(aimEndCol) + (aimRowIndex + rowCount-1)];
                                                r0.Value = ary;
                                            }
                                            if (formatData.ColNames[k] == "空列")
                                            {
                                                // Only the "空列" cell in the target row is checked
                                                // for a comment.
                                                Excel.Range r0 = _sheet.Range[ExcelColIndexToChar(k + aimColIndex) + aimRowIndex ];
                                                if (r0.Comment != null)
                                                {
                                                    string strText1 =r0.Comment.Text(Type.Missing, Type.Missing, Type.Missing).Trim().Replace("\n", "");
                                                    string[] Texts = strText1.Split(new char[] { ':' });
                                                    // A trailing FZ part makes that cell be copied onto
                                                    // the same column for the remaining result rows.
                                                    if (Texts[Texts.Length - 1].Trim().ToUpper() == "FZ")
                                                    {
                                                        Excel.Range r1 = _sheet.Range[ExcelColIndexToChar(k + aimColIndex) + (aimRowIndex + 1), ExcelColIndexToChar(k + aimColIndex) + (aimRowIndex+rowCount-1)];
                                                        r0.Copy(r1);
                                                    }
                                                }
                                              }

                                            if (formatData.ColNames[k] == "空列")
                                            {
                                                // The next segment starts after the blank column.
                                                // With consecutive "空列" names, tmpEndCol stays below
                                                // tmpStartCol, so the guard above skips the empty
                                                // segment.
                                                tmpStartCol = k + 1;
                                            }
                                        }
                                        else
                                        {
                                            tmpEndCol =k;
                                        }
                                        
                                    }
                                }
                                // The commented cell is selected again, because the row inserts
                                // changed the selection.
                                r.Select();
                                error = error + "成功解析单元格" + ExcelColIndexToChar(r.Column) + r.Row + ";";                               
                            }
                            else
                            {
                                // On a parse failure the message overwrites the commented cell's
                                // value, and the loop goes on to the next comment.
                                _sheet.Comments[i].Parent.Value = _msg;
                                error = error + "解析单元格" + ExcelColIndexToChar(r.Column) + r.Row + "的批注发生异常：" + _msg + ";";
                                Help_WriteLog.GetInstance().WriteError(_msg, "", false);
                            }
                        }
                        catch (Exception ex)
                        {
                            // An exception while filling this block is handled the same way, so
                            // one bad comment does not stop the others.
                            _sheet.Comments[i].Parent.Value = ex.Message;
                            error = error + "解析单元格" + ExcelColIndexToChar(r.Column) + r.Row + "的批注发生异常：" + ex.Message + ";";
                            Help_WriteLog.GetInstance().WriteError(ex.Message, "", false);
                        }
                    }
                }
                // error stays empty only when no comment started with "列取数", since every processed
                // comment appends an entry.
                if (error == "")
                {
                    error = "OK";
                }
                _msg = error;
            }
            catch (Exception ex)
            {
               // An exception outside the per-comment handler replaces the whole accumulated log
               // with its own message.
               _msg = ex.Message ;
            }
        }           
    }
}
