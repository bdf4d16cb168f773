// TEMPORARY SHELL: replaced by the real code
namespace MiroLin
{
    public class FormWorkpaperCheck : System.Windows.Forms.Form { }
}
