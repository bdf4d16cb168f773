/*
 * Shows the vouchers the caller puts in listCred and, for the current one, its entry lines read
 * from RibbonMiroLin.dbPathFile. The caller must set listCred and _nowId before the form loads. On
 * load, the row whose Id matches becomes current, and each change of selection reloads the lower
 * grid.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Windows.Forms;
using MiroLin;
using MiroLin.LORVALIA;

namespace WinFormBDControl
{
    /// <summary>
    /// 凭证查看：检查表中的凭证列表及所选凭证的分录
    /// </summary>
    public partial class FormShowCred : Form
    {
        /// <summary>检查表中的凭证</summary>
        public List<ModelShowCred> listCred;
        /// <summary>当前行的凭证序号</summary>
        public int _nowId;

        public FormShowCred()
        {
            InitializeComponent();
        }

        private void FormShowCred_Load(object sender, EventArgs e)
        {
            dgvCred.DataSource = listCred;
            foreach (DataGridViewRow row in dgvCred.Rows)
            {
                if (((ModelShowCred)row.DataBoundItem).Id == _nowId)
                {
                    // If no Id matches, the first row stays current; ShowItem after the loop fills
                    // the entries in either case.
                    dgvCred.CurrentCell = row.Cells[0];
                }
            }
            ShowItem();
        }

        private void dgvCred_SelectionChanged(object sender, EventArgs e)
        {
            ShowItem();
        }

        /// <summary>
        /// 显示所选凭证的分录（金额单位：元）
        /// </summary>
        private void ShowItem()
        {
            if (dgvCred.CurrentRow == null) return;
            ModelShowCred mod = (ModelShowCred)dgvCred.CurrentRow.DataBoundItem;
            // Amounts are divided by YSParamer's MoneyTime, which string.Format puts into the SQL
            // text. date(c.billdate) drops any time of day, so the voucher is found by its day,
            // its type name and its number together, with lines in itemid order.
            string sql = "select s.name 科目,ci.brief 摘要,ci.debit/{0} 借方金额,ci.credit/{0} 贷方金额 from bd_cred c "
                + "inner join bd_credType ct on c.credtypeid=ct.credtypeid inner join bd_creditem ci on ci.credid=c.credid "
                + "left join bd_subject s on ci.subjectid=s.subjectid where date(c.billdate)=@date and ct.name=@name and c.credno=@no order by ci.itemid";
            dgvItem.DataSource = Help_SQLite.ExecuteDataTable(string.Format(sql, YSParamer.GetInstance().MoneyTime), RibbonMiroLin.dbPathFile,
                new SQLiteParameter("@date", mod.BillDate), new SQLiteParameter("@name", mod.Name), new SQLiteParameter("@no", mod.CredNo));
        }
    }
}
