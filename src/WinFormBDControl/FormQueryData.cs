// TEMPORARY SHELL: replaced by the real code
namespace WinFormBDControl
{
    public class FormQueryData : System.Windows.Forms.Form { public FormQueryData(string t) { } }
}
