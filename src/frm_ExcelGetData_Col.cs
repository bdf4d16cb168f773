// TEMPORARY SHELL: replaced by the real code
namespace MiroLin
{
    public class frm_ExcelGetData_Col : System.Windows.Forms.Form
    {
        public frm_ExcelGetData_Col(Microsoft.Office.Interop.Excel.Range r, Microsoft.Office.Interop.Excel.Worksheet s) { }
        public static string[] ary_ColName_ShenDinBiao, ary_ColName_XunZhengHan, ary_slv;
        public static void InitParams() { }
    }
}
