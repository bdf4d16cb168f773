// TEMPORARY SHELL: replaced by the real code
namespace MiroLin.LORVALIA
{
    public partial class GetData_col
    {
        public System.Data.DataTable GetYuErBiao_Ast(string subjectid, System.Data.SQLite.SQLiteConnection con, bool b_begin, int BPeriodID_tmp, int EPreiodID_tmp, int _year, int InitYear_tmp, System.Data.DataTable dt_startDate, System.Data.DataTable dt_AstCT, System.Data.DataTable dt_AstInfo) { return null; }
    }
}
