// TEMPORARY SHELL: replaced by the real code
namespace MiroLin
{
    public class frm_ExcelGetData_Cell : System.Windows.Forms.Form { }
}
