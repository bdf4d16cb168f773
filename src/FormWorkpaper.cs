/*
 * Lists every work paper code and name from adtb_WorkPaper in the project database, and writes the
 * chosen code into the ribbon's selected range.
 */
using System;
using System.Data;
using System.Windows.Forms;
using MiroLinPlugIn.Help;

namespace MiroLin
{
    /// <summary>
    /// 引用底稿：列出项目的底稿，选中底稿的编号写入活动单元格
    /// </summary>
    public partial class FormWorkpaper : Form
    {
        public FormWorkpaper()
        {
            InitializeComponent();
        }

        private void FormWorkpaper_Load(object sender, EventArgs e)
        {
            DataTable dt = DbHelper.GetDbDataTable("select WorkPaperCode as 底稿编号,WorkPaperName as 底稿名称 from adtb_WorkPaper", RibbonMiroLin.dbPathAdt);
            dgvWorkpaper.DataSource = dt;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (dgvWorkpaper.CurrentRow != null)
            {
                // Cells[0] is 底稿编号 because the query selects the code first; with no current row,
                // OK still closes without writing.
                RibbonMiroLin.sltRange.Value = dgvWorkpaper.CurrentRow.Cells[0].Value;
            }
            this.DialogResult = DialogResult.OK;
        }

        private void dgvWorkpaper_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for the header, so double-clicking a column title picks nothing.
            if (e.RowIndex >= 0)
            {
                btnOK_Click(sender, e);
            }
        }
    }
}
