/*
 * Lists the subjects of the current account set in subject code order, and writes the chosen name,
 * prefixed with @, into the ribbon's selected range.
 */
using System;
using System.Data;
using System.Windows.Forms;
using MiroLin.LORVALIA;

namespace MiroLin
{
    /// <summary>
    /// 插入科目：从账套的科目表中选择科目，以“@科目名称”写入选中的单元格
    /// </summary>
    public partial class frmSubject : Form
    {
        public frmSubject()
        {
            InitializeComponent();
        }

        private void frmSubject_Load(object sender, EventArgs e)
        {
            DataTable dt = Help_SQLite.ExecuteDataTable("select subcode 科目编号,name 科目名称 from bd_subject order by subcode", YSParamer.GetInstance().ActDbPath);
            dgvSubject.DataSource = dt;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With no current row, OK does nothing and the form stays open.
            if (dgvSubject.CurrentRow == null) return;
            // The column is found by its alias 科目名称 from the query, so a subject named 银行存款
            // becomes "@银行存款" in the cell.
            RibbonMiroLin.sltRange.Value = "@" + Convert.ToString(dgvSubject.CurrentRow.Cells["科目名称"].Value);
            DialogResult = DialogResult.OK;
            Close();
        }

        private void dgvSubject_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0) btnOK_Click(sender, e);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
