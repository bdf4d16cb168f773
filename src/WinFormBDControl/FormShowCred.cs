// TEMPORARY SHELL: replaced by the real code
namespace WinFormBDControl
{
    public class FormShowCred : System.Windows.Forms.Form { public System.Collections.Generic.List<ModelShowCred> listCred; public int _nowId; }
}
