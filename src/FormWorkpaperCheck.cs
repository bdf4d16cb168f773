/*
 * Builds a read-only report in the constructor from the ribbon's selected sheet. Each row gives
 * the address of a cell whose comment starts with 列取数, the comment text and the message from
 * GetData_col.CheckFormat.
 */
using System.Windows.Forms;
using MiroLin.LORVALIA;
using Excel = Microsoft.Office.Interop.Excel;

namespace MiroLin
{
    /// <summary>
    /// 底稿检查：列出当前工作表每个列取数批注的单元格及其格式检查结果，不改动工作表
    /// </summary>
    public partial class FormWorkpaperCheck : Form
    {
        public FormWorkpaperCheck()
        {
            InitializeComponent();
            // The static column lists are built on first need, either here or in the column form's
            // constructor, before any comment is checked.
            if (frm_ExcelGetData_Col.ary_ColName_ShenDinBiao == null)
            {
                frm_ExcelGetData_Col.InitParams();
            }
            Excel.Worksheet sheet = RibbonMiroLin.sltSheet;
            int currYear = YSParamer.GetInstance().MainRib.GetCurrSheetYear(sheet);
            GetData_col gdc = GetData_col.GetInstance();
            foreach (Excel.Comment cm in sheet.Comments)
            {
                string strText = cm.Text().Trim();
                if (!strText.StartsWith("列取数")) continue;
                string _msg;
                gdc.CheckFormat(strText, currYear, sheet, out _msg);
                dgvCheck.Rows.Add(gdc.ExcelColIndexToChar(cm.Parent.Column) + cm.Parent.Row, strText, _msg);
            }
        }
    }
}
