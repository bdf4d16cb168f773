// TEMPORARY SHELL: replaced by the real code
namespace MiroLin
{
    public class FormExcelSheet : System.Windows.Forms.Form { }
}
