// TEMPORARY SHELL: replaced by the real code
namespace MiroLin
{
    public class FormSubjectData : System.Windows.Forms.Form
    {
        public enum SubDataType { QC, QM, Deb, Cre }
        public bool IsOK; public int ColIndex, RowIndex, BPID, EPID; public SubDataType DType;
    }
}
