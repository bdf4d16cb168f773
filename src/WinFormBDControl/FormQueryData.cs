/*
 * Shows every row of one table, named by the caller, in a grid and writes the value of the chosen
 * cell into the ribbon's selected range.
 */
using System;
using System.Data;
using System.Windows.Forms;
using MiroLin;
using MiroLinPlugIn.Help;

namespace WinFormBDControl
{
    /// <summary>
    /// 插入/引用数据：列出数据表的内容，选中的单元格的值写入活动单元格
    /// </summary>
    public partial class FormQueryData : Form
    {
        /// <summary>
        /// 数据表名：adt_开头的在系统库，pro_开头的在项目库
        /// </summary>
        private string _tableName;

        public FormQueryData(string tableName)
        {
            InitializeComponent();
            _tableName = tableName;
        }

        private void FormQueryData_Load(object sender, EventArgs e)
        {
            // Only the pro_ prefix is tested: pro_ tables are read from dbPathAdt, and every other
            // name, adt_ or not, from dbPathServer.
            string dbPath = _tableName.StartsWith("pro_") ? RibbonMiroLin.dbPathAdt : RibbonMiroLin.dbPathServer;
            DataTable dt = DbHelper.GetDbDataTable("select * from " + _tableName, dbPath);
            dgvData.DataSource = dt;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (dgvData.CurrentCell != null)
            {
                // The current cell, not the row, decides what is written, so any column can be
                // picked; with no current cell, OK closes without writing.
                RibbonMiroLin.sltRange.Value = dgvData.CurrentCell.Value;
            }
            this.DialogResult = DialogResult.OK;
        }

        private void dgvData_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                btnOK_Click(sender, e);
            }
        }
    }
}
