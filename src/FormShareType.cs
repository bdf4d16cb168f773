// TEMPORARY SHELL: replaced by the real code
namespace MiroLin
{
    public class FormShareType : System.Windows.Forms.Form { }
}
