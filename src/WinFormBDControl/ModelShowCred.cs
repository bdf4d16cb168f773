// TEMPORARY SHELL: replaced by the real code
namespace WinFormBDControl
{
    public class ModelShowCred { public int Id; public string BillDate; public string Name; public string CredNo; }
}
