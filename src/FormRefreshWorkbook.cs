// TEMPORARY SHELL: replaced by the real code
namespace MiroLin
{
    public class FormRefreshWorkbook : System.Windows.Forms.Form { }
}
