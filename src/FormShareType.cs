/*
 * Fills a checklist with the worksheet names. On OK it sets the font name and size, and the row
 * height when one is given, on each checked sheet. Rows 1 to 4 each take their own style from
 * RibbonMiroLin.SheetStyle, and rows 5 to the last used row take its Sheet style.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;

namespace MiroLin
{
    /// <summary>
    /// 公共样式：勾选工作表，按RibbonMiroLin.SheetStyle设置第1行LOGO、第2行标题、第3行信息、第4行留白及其余各行表格的字体与行高
    /// </summary>
    public partial class FormShareType : Form
    {
        public FormShareType()
        {
            InitializeComponent();
        }

        private void FormShareType_Load(object sender, EventArgs e)
        {
            foreach (Worksheet ws in Globals.ThisAddIn.Application.Worksheets)
            {
                clbSheets.Items.Add(ws.Name);
            }
        }

        /// <summary>
        /// 确定：对勾选的工作表应用公共样式
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            RibbonMiroLin.InitSheetStyle();
            StyleModel style = RibbonMiroLin.SheetStyle;
            foreach (object item in clbSheets.CheckedItems)
            {
                // Each checked item is a sheet name, which is used to look the sheet up again.
                Worksheet ws = Globals.ThisAddIn.Application.Worksheets[item.ToString()];
                SetRowStyle(ws.Rows[1], style.LOGO);
                SetRowStyle(ws.Rows[2], style.Title);
                SetRowStyle(ws.Rows[3], style.Message);
                SetRowStyle(ws.Rows[4], style.Blank);
                // UsedRange may start below row 1, so for B3:F20 the last row is 3 + 18 - 1 = 20.
                int lastRow = ws.UsedRange.Row + ws.UsedRange.Rows.Count - 1;
                // A sheet whose data ends by row 4 gets no table style.
                if (lastRow > 4)
                {
                    SetRowStyle(ws.get_Range(ws.Rows[5], ws.Rows[lastRow]), style.Sheet);
                }
            }
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 设置行的字体，样式有行高时设置行高
        /// </summary>
        private static void SetRowStyle(Range rg, FontStyle fs)
        {
            rg.Font.Name = fs.Name;
            rg.Font.Size = fs.Size;
            // A Height of 0 or less keeps the current row heights.
            if (fs.Height > 0)
            {
                rg.RowHeight = fs.Height;
            }
        }
    }
}
