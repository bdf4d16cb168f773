/*
 * Dialog that collects a period range, the row and column that hold the subject name, and one of
 * four data types. The caller reads the results from the properties after the form closes, and
 * IsOK stays false unless OK gets through.
 */
using System;
using System.Windows.Forms;

namespace MiroLin
{
    /// <summary>
    /// 科目数据：按“@科目名称”所在的列（行）、期间和数据类型取科目数据
    /// </summary>
    public partial class FormSubjectData : Form
    {
        /// <summary>
        /// 科目数据类型：期初余额、期末余额、借方发生额、贷方发生额
        /// </summary>
        public enum SubDataType { QC, QM, Deb, Cre }

        /// <summary>是否确定</summary>
        public bool IsOK { get; private set; }
        /// <summary>科目名称所在的列号</summary>
        public int ColIndex { get; private set; }
        /// <summary>科目名称所在的行号</summary>
        public int RowIndex { get; private set; }
        /// <summary>开始期间ID</summary>
        public int BPID { get; private set; }
        /// <summary>结束期间ID</summary>
        public int EPID { get; private set; }
        /// <summary>数据类型</summary>
        public SubDataType DType { get; private set; }

        public FormSubjectData()
        {
            InitializeComponent();
            cboType.SelectedIndex = 0;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Both period texts go through GetPeriodID_act; if either throws, its message is
                // shown and the form stays open with IsOK still false.
                BPID = YSParamer.GetInstance().GetPeriodID_act(txtBegin.Text.Trim());
                EPID = YSParamer.GetInstance().GetPeriodID_act(txtEnd.Text.Trim());
            }
            catch (Exception ex)
            {
                YSParamer.GetInstance().ShowMsg(ex.Message);
                return;
            }
            ColIndex = (int)nudCol.Value;
            RowIndex = (int)nudRow.Value;
            // The combo's item order must match the enum: index 0 gives QC and index 3 gives Cre.
            DType = (SubDataType)cboType.SelectedIndex;
            IsOK = true;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
