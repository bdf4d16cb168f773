/*
 * Three cascading lists build a report cell reference. The constructor fills the report sets,
 * choosing a set lists its reports, and choosing a report lists its items. OK replaces any comment
 * on the ribbon's selected range with a QBBSJ text joined from the five displayed choices.
 */
using System;
using System.Data.SQLite;
using System.Windows.Forms;
using MiroLin.LORVALIA;
using MiroLinPlugIn.Help;

namespace MiroLin
{
    /// <summary>
    /// 报表取数设置：选择未审/审定、报表集、报表、项目、本年/上年，在选区写入“QBBSJ(...)”批注
    /// </summary>
    public partial class frm_ExcelGetData_Cell : Form
    {
        public frm_ExcelGetData_Cell()
        {
            InitializeComponent();
            cmbType.SelectedIndex = 0;
            cmbYear.SelectedIndex = 0;
            cmbSet.DataSource = DbHelper.GetDbDataTable("select id,name from pro_SSPHBML order by id", RibbonMiroLin.dbPathAdt);
        }

        /// <summary>
        /// 报表集改变：列出其下的报表
        /// </summary>
        private void cmbSet_SelectedIndexChanged(object sender, EventArgs e)
        {
            cmbReport.DataSource = Help_SQLite.ExecuteDataTable("select name,tid_ws from adtb_reporttree where parentid=@id",
                RibbonMiroLin.dbPathAdt, new SQLiteParameter("@id", cmbSet.SelectedValue));
        }

        /// <summary>
        /// 报表改变：列出报表“索引”列中表头以下的项目
        /// </summary>
        private void cmbReport_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An item is a trimmed, non-empty value in one of the report's 索引 columns, in a row
            // below the report's RowFixed rows. Items run row by row and left to right.
            lstItem.DataSource = Help_SQLite.ExecuteDataTable("select trim(Value) Value from adtb_TableCell where tid=@tid and trim(Value)<>''" +
                " and RowIndex>(select RowFixed from adtb_Table where tid=@tid)" +
                " and ColIndex in (select ColIndex from adtb_TableColStyle where tid=@tid and tag='索引') order by RowIndex,ColIndex",
                RibbonMiroLin.dbPathAdt, new SQLiteParameter("@tid", cmbReport.SelectedValue));
        }

        /// <summary>
        /// 确定：在选区写入 QBBSJ(未审或审定,报表集,报表,项目,本年或上年)（替换原有批注）
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (lstItem.SelectedItem == null)
            {
                MessageBox.Show("请选择项目！");
                return;
            }
            RibbonMiroLin.sltRange.ClearComments();
            // ClearComments comes first because AddComment fails on a cell that already has a
            // comment. The result reads like QBBSJ(审定,set,report,item,本年), with the texts joined
            // by bare commas.
            RibbonMiroLin.sltRange.AddComment("QBBSJ(" + cmbType.Text + "," + cmbSet.Text + "," + cmbReport.Text + "," + lstItem.Text + "," + cmbYear.Text + ")");
            DialogResult = DialogResult.OK;
        }
    }
}
