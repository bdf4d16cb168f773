using System.Collections.Generic;
using System.Windows.Forms;
namespace WinFormBDControl
{
    public class ModelShowCred { public int Id; public string BillDate; public string Name; public string CredNo; }
    public class FormShowCred : Form { public List<ModelShowCred> listCred; public int _nowId; }
    public class FormQueryData : Form { public FormQueryData(string t) { } }
}
namespace MiroLin
{
    public class FormExcelSheet : Form { }
    public class FormWorkpaper : Form { }
    public class FormWorkpaperCheck : Form { }
    public class FormRefreshWorkbook : Form { }
    public class FormShareType : Form { }
    public class frm_ExcelGetData_Cell : Form { }
    public class frmSubject : Form { }
    public class frm_ExcelGetData_Col : Form
    {
        public frm_ExcelGetData_Col(Microsoft.Office.Interop.Excel.Range r, Microsoft.Office.Interop.Excel.Worksheet s) { }
        public static string[] ary_ColName_ShenDinBiao, ary_ColName_XunZhengHan, ary_slv;
        public static void InitParams() { }
    }
    public class FormSubjectData : Form
    {
        public enum SubDataType { QC, QM, Deb, Cre }
        public bool IsOK; public int ColIndex, RowIndex, BPID, EPID; public SubDataType DType;
    }
}
namespace MiroLin.LORVALIA
{
    public partial class GetData_col
    {
        public System.Data.DataTable GetYuErBiao_Ast(string subjectid, System.Data.SQLite.SQLiteConnection con, bool b_begin, int BPeriodID_tmp, int EPreiodID_tmp, int _year, int InitYear_tmp, System.Data.DataTable dt_startDate, System.Data.DataTable dt_AstCT, System.Data.DataTable dt_AstInfo) { return null; }
    }
}
