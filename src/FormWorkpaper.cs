// TEMPORARY SHELL: replaced by the real code
namespace MiroLin
{
    public class FormWorkpaper : System.Windows.Forms.Form { }
}
