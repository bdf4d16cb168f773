using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MiroLin.LORVALIA;
using MiroLinPlugIn.Help;

namespace MiroLin
{
    /// <summary>
    /// 列取数设置：选择表名、列、科目等，在单元格上写入“列取数(...)”批注
    /// </summary>
    public partial class frm_ExcelGetData_Col : Form
    {
        /// <summary>
        /// 余额表的导入列（GetData_YuErBiao）
        /// </summary>
        private static readonly string[] ary_ColName_YuErBiao = { "科目编号", "科目名称", "方向", "期初余额借方", "期初余额贷方",
            "本期发生借方", "本期发生贷方", "本年累计借方", "本年累计贷方", "期末余额借方", "期末余额贷方" };

        /// <summary>
        /// 抽凭列表的导入列（GetData_ChouPingLieBiao）
        /// </summary>
        private static readonly string[] ary_ColName_ChouPingLieBiao = { "日期", "会计期间", "凭证字号", "摘要", "科目编码", "科目名称",
            "币别", "原币金额", "借方", "贷方", "对方科目", "数量", "单价" };

        /// <summary>
        /// 批注所在的单元格
        /// </summary>
        private Microsoft.Office.Interop.Excel.Range sltRange;

        /// <summary>
        /// 工作表的当前年度，年度（本年、上一年……）以它为准
        /// </summary>
        private int currYear;

        /// <summary>
        /// 表名改变：列出该表的列，清空已选列
        /// </summary>
        private void cmbTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            string[] cols = cmbTable.Text == "审定表" ? ary_ColName_ShenDinBiao : cmbTable.Text == "询证函汇总表" ? ary_ColName_XunZhengHan
                : cmbTable.Text == "余额表" ? ary_ColName_YuErBiao : ary_ColName_ChouPingLieBiao;
            lstCols.Items.Clear();
            lstCols.Items.Add("序号");
            if (cols != null) lstCols.Items.AddRange(cols);
            lstCols.Items.Add("空列");
            lstSelCols.Items.Clear();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (lstCols.SelectedItem != null) lstSelCols.Items.Add(lstCols.SelectedItem);
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (lstSelCols.SelectedIndex >= 0) lstSelCols.Items.RemoveAt(lstSelCols.SelectedIndex);
        }

        /// <summary>
        /// 选中下拉框中的值（没有该值时不变）
        /// </summary>
        private static void Choose(ComboBox cmb, string value)
        {
            if (cmb.Items.Contains(value)) cmb.SelectedItem = value;
        }

        private static string YesNo(CheckBox chk)
        {
            return chk.Checked ? "是" : "否";
        }

        /// <summary>
        /// 显示单元格已有的列取数批注中的设置
        /// </summary>
        private void ShowComment(string _comment)
        {
            string _msg;
            model_colGetData_Where p = GetData_col.GetInstance().GetParamAry_OfComment(_comment, currYear, out _msg);
            if (p == null) return;
            Choose(cmbTable, p.ZhangBiao);
            lstSelCols.Items.AddRange(p.ColNames);
            if (p.SubNames != null)
            {
                foreach (string s in p.SubNames)
                {
                    int k = clbSubject.Items.IndexOf(s);
                    if (k < 0) k = clbSubject.Items.Add(s);
                    clbSubject.SetItemChecked(k, true);
                }
            }
            chkAllSub.Checked = p.AllSub == "是";
            Choose(cmbJiCi, p.JiCi);
            Choose(cmbSMon, p.SMon.ToString());
            Choose(cmbEMon, p.EMon.ToString());
            Choose(cmbYear, GetData_col.GetInstance().GetCurrYearFmt_InCy(currYear, p.year));
            chkZDCH.Checked = p.ZiDonChaHang == "是";
            chkJHHL.Checked = p.JHHL == "是";
            chkNotNull.Checked = p.NotNullData == "是";
            chkCRBT.Checked = p.CRBT == "是";
            cmbXZHType.Text = p.XZHType;
            chkFSE.Checked = p.IncludeFSE;
        }

        /// <summary>
        /// 确定：按 GetParamAry_OfComment 的格式写入批注（替换原有批注）
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (lstSelCols.Items.Count == 0)
            {
                MessageBox.Show("请选择列名！");
                return;
            }
            StringBuilder sb = new StringBuilder("列取数(表名=" + cmbTable.Text);
            sb.Append(",列名=\"" + string.Join(",", lstSelCols.Items.Cast<object>()) + "\"");
            if (clbSubject.CheckedItems.Count > 0) sb.Append(",科目=\"" + string.Join(",", clbSubject.CheckedItems.Cast<object>()) + "\"");
            sb.Append(",全部科目=" + YesNo(chkAllSub));
            if (cmbJiCi.Text != "") sb.Append(",级次=" + cmbJiCi.Text);
            sb.Append(",月份=" + cmbSMon.Text + "-" + cmbEMon.Text + ",年度=" + cmbYear.Text);
            sb.Append(",自动插行=" + YesNo(chkZDCH) + ",交换行列=" + YesNo(chkJHHL) + ",零值过滤=" + YesNo(chkNotNull) + ",插入表头=" + YesNo(chkCRBT));
            if (cmbXZHType.Text != "") sb.Append(",询证函类型=" + cmbXZHType.Text);
            sb.Append(",发生额=" + YesNo(chkFSE) + ")");
            sltRange.ClearComments();
            sltRange.AddComment(sb.ToString());
            DialogResult = DialogResult.OK;
        }

        public frm_ExcelGetData_Col(Microsoft.Office.Interop.Excel.Range r, Microsoft.Office.Interop.Excel.Worksheet s)
        {
            InitializeComponent();
            if (ary_slv == null) InitParams();
            sltRange = r;
            currYear = YSParamer.GetInstance().MainRib.GetCurrSheetYear(s);
            foreach (DataRow dr in DbHelper.GetDbDataTable("select name from sub_subject group by name order by min(code)", RibbonMiroLin.dbPathServer).Rows)
                clbSubject.Items.Add(dr["name"]);
            foreach (DataRow dr in DbHelper.GetDbDataTable("select TypeName from adtb_ConfirmationType", RibbonMiroLin.dbPathAdt).Rows)
                cmbXZHType.Items.Add(dr["TypeName"]);
            if (ary_slv != null) cmbJiCi.Items.AddRange(ary_slv);
            if (cmbJiCi.Items.Count > 0) cmbJiCi.SelectedIndex = 0;
            cmbTable.SelectedIndex = 0;
            cmbSMon.SelectedIndex = 0;
            cmbEMon.SelectedIndex = 11;
            Choose(cmbYear, "本年");
            if (r.Comment != null && r.Comment.Text().Trim().StartsWith("列取数")) ShowComment(r.Comment.Text().Trim());
        }
        public static string[] ary_ColName_ShenDinBiao, ary_ColName_XunZhengHan, ary_slv;
        public static void InitParams() { }
    }
}
