/*
 * Checks a typed worksheet name and adds a worksheet with that name after RibbonMiroLin.sltSheet,
 * then refreshes the list through RibbonMiroLin.RefreshSheetsList. A failed check shows a warning
 * and returns without setting DialogResult, so the dialog stays open.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;

namespace MiroLin
{
    /// <summary>
    /// 新建工作表：在RibbonMiroLin.sltSheet之后插入一张以输入名称命名的工作表，并刷新底稿目录
    /// </summary>
    public partial class FormExcelSheet : Form
    {
        public FormExcelSheet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 确定：名称为空、不合规则或已存在时提示并保留窗口
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            string _name = txtSheetName.Text.Trim();
            if (_name == "")
            {
                MessageBox.Show("请输入工作表名称！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Excel limits sheet names to 31 characters and bans these seven characters, so a bad
            // name is caught here with a warning.
            if (_name.Length > 31 || _name.IndexOfAny(new char[] { ':', '\\', '/', '?', '*', '[', ']' }) != -1)
            {
                MessageBox.Show("工作表名称不能超过31个字符，且不能含有 : \\ / ? * [ ]！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Sheets sheets = Globals.ThisAddIn.Application.Worksheets;
            foreach (Worksheet ws in sheets)
            {
                // Excel sheet names ignore case, so an existing "Data" also blocks "DATA".
                if (string.Equals(ws.Name, _name, StringComparison.OrdinalIgnoreCase))
                {
                    MessageBox.Show("工作表“" + _name + "”已存在，请重新输入！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            // The sheet is added first and named next, so the refresh below sees its final name.
            Worksheet sheet = sheets.Add(Type.Missing, RibbonMiroLin.sltSheet, Type.Missing, Type.Missing);
            sheet.Name = _name;
            RibbonMiroLin.RefreshSheetsList(true, Globals.ThisAddIn.Application.Worksheets, RibbonMiroLin.GetWorkPaperCode());
            // Closes the modal dialog with OK.
            this.DialogResult = DialogResult.OK;
        }
    }
}
