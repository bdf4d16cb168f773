// TEMPORARY SHELL: replaced by the real code
namespace MiroLin
{
    public class frmSubject : System.Windows.Forms.Form { }
}
