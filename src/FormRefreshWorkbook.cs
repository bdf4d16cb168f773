/*
 * Lists the active workbook's worksheet names on load and, on OK, refreshes each checked sheet in
 * list order through RibbonMiroLin's writing methods and GetData_col. The work paper code is read
 * once and its lock state is checked before any sheet is touched, so a locked paper leaves every
 * sheet as it was. For each sheet the steps run as title, report data, a step chosen by the exact
 * sheet name, a 审定表 step, report data again, and then the column data refresh. The form returns OK
 * only after every checked sheet is done.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using MiroLin.LORVALIA;

namespace MiroLin
{
    /// <summary>
    /// 批量刷新：勾选工作簿中的工作表，逐个按【刷新底稿】的方式刷新
    /// </summary>
    public partial class FormRefreshWorkbook : Form
    {
        public FormRefreshWorkbook()
        {
            InitializeComponent();
        }

        private void FormRefreshWorkbook_Load(object sender, EventArgs e)
        {
            foreach (Worksheet ws in Globals.ThisAddIn.Application.Worksheets)
            {
                clbSheets.Items.Add(ws.Name);
            }
        }

        /// <summary>
        /// 确定：刷新勾选的工作表（标题、报表数据、审计程序、风险识别、审定表调整、列取数）
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            string wpCode = RibbonMiroLin.GetWorkPaperCode();
            if (RibbonMiroLin.WorkPaperLockState(wpCode))
            {
                MessageBox.Show("本工作底稿已锁定,无法刷新！", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            foreach (object item in clbSheets.CheckedItems)
            {
                // Items hold sheet names, so each one is looked up again by name in the active
                // workbook when OK is pressed.
                Worksheet sheet = Globals.ThisAddIn.Application.Worksheets[item.ToString()];
                RibbonMiroLin.WriteSheetTitle(sheet, wpCode);
                RibbonMiroLin.WriteSheetSJBB(sheet);
                switch (sheet.Name)
                {
                    case "审计程序":
                        RibbonMiroLin.WriteSheetSJCX(sheet, wpCode);
                        break;
                    case "风险识别及测试情况":
                        RibbonMiroLin.WriteSheetFXSB(sheet, wpCode);
                        break;
                }
                // Unlike the switch above, this matches any name that contains 审定表 after trimming;
                // the year comes from the sheet, and GetPaperCodeByYear derives the code passed
                // with it.
                if (sheet.Name.Trim().Contains("审定表"))
                {
                    int curYear = YSParamer.GetInstance().MainRib.GetCurrSheetYear(sheet);
                    RibbonMiroLin.WriteSheetSD(sheet, curYear, RibbonMiroLin.GetPaperCodeByYear(wpCode, sheet));
                }
                RibbonMiroLin.WriteSheetSJBB(sheet);
                string tableNames;
                GetData_col.GetInstance().RefreshData(sheet, out tableNames);
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
