/*
 * Dialog that edits the 列取数 comment of one cell. The chosen table decides which column names can
 * be picked, subjects and confirmation types come from the server and project databases, and the
 * other controls hold the level, month range, year and yes/no switches. When the cell already
 * holds a 列取数 comment, GetData_col parses its text and the controls show it; OK writes them back
 * as one text that replaces the comment. The 审定表 and 询证函汇总表 column lists and the level names are
 * static and built by InitParams, which FormWorkpaperCheck also calls.
 */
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

        public frm_ExcelGetData_Col(Microsoft.Office.Interop.Excel.Range r, Microsoft.Office.Interop.Excel.Worksheet s)
        {
            InitializeComponent();
            // InitParams sets all three static arrays together, so testing ary_slv is enough
            // before the combos below read them.
            if (ary_slv == null) InitParams();
            sltRange = r;
            // The sheet's year is read once here; ShowComment parses and shows stored years
            // relative to it.
            currYear = YSParamer.GetInstance().MainRib.GetCurrSheetYear(s);
            // group by name merges subjects that share a name under different codes, and ordering
            // by each name's smallest code keeps chart order: 银行存款 under both 1002 and 100201
            // appears once, placed by 1002.
            foreach (DataRow dr in DbHelper.GetDbDataTable("select name from sub_subject group by name order by min(code)", RibbonMiroLin.dbPathServer).Rows)
                clbSubject.Items.Add(dr["name"]);
            foreach (DataRow dr in DbHelper.GetDbDataTable("select TypeName from adtb_ConfirmationType", RibbonMiroLin.dbPathAdt).Rows)
                cmbXZHType.Items.Add(dr["TypeName"]);
            cmbJiCi.Items.AddRange(ary_slv);
            cmbJiCi.SelectedIndex = 0;
            cmbTable.SelectedIndex = 0;
            cmbSMon.SelectedIndex = 0;
            cmbEMon.SelectedIndex = 11;
            Choose(cmbYear, "本年");
            // An existing 列取数 comment is loaded last, after every default above, so its values
            // override those defaults; any other comment is left for OK to replace.
            if (r.Comment != null && r.Comment.Text().Trim().StartsWith("列取数")) ShowComment(r.Comment.Text().Trim());
        }

        /// <summary>
        /// 表名改变：列出该表的列，清空已选列
        /// </summary>
        private void cmbTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            // 审定表, 询证函汇总表 and 余额表 pick their own lists, and any other table text falls to the 抽凭列表
            // columns. Every list is framed by 序号 first and 空列 last, and the chosen columns are
            // cleared on each table change.
            string[] cols = cmbTable.Text == "审定表" ? ary_ColName_ShenDinBiao : cmbTable.Text == "询证函汇总表" ? ary_ColName_XunZhengHan
                : cmbTable.Text == "余额表" ? ary_ColName_YuErBiao : ary_ColName_ChouPingLieBiao;
            lstCols.Items.Clear();
            lstCols.Items.Add("序号");
            lstCols.Items.AddRange(cols);
            lstCols.Items.Add("空列");
            lstSelCols.Items.Clear();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Nothing stops the same column from being added twice; it is then written twice in
            // 列名.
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

        /// <summary>
        /// Switches are stored as 是 or 否, the same texts ShowComment compares against.
        /// </summary>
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
            // The text is parsed against the sheet's year; a null result leaves every default in
            // place, whatever the message says.
            model_colGetData_Where p = GetData_col.GetInstance().GetParamAry_OfComment(_comment, currYear, out _msg);
            if (p == null) return;
            // If the stored table is not among cmbTable's items, the default table stays, yet the
            // stored columns are still added below.
            Choose(cmbTable, p.ZhangBiao);
            lstSelCols.Items.AddRange(p.ColNames);
            if (p.SubNames != null)
            {
                foreach (string s in p.SubNames)
                {
                    // A stored subject that is missing from the database list is appended so it
                    // can still be checked and written back.
                    int k = clbSubject.Items.IndexOf(s);
                    if (k < 0) k = clbSubject.Items.Add(s);
                    clbSubject.SetItemChecked(k, true);
                }
            }
            chkAllSub.Checked = p.AllSub == "是";
            Choose(cmbJiCi, p.JiCi);
            Choose(cmbSMon, p.SMon.ToString());
            Choose(cmbEMon, p.EMon.ToString());
            // p.year is turned back into a year text relative to currYear before it is matched
            // against cmbYear's items.
            Choose(cmbYear, GetData_col.GetInstance().GetCurrYearFmt_InCy(currYear, p.year));
            chkZDCH.Checked = p.ZiDonChaHang == "是";
            chkJHHL.Checked = p.JHHL == "是";
            chkNotNull.Checked = p.NotNullData == "是";
            chkCRBT.Checked = p.CRBT == "是";
            // Text is set directly, so a confirmation type that is missing from the list still
            // shows and is written back unchanged.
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
            // For 余额表 with columns 科目名称 and 期末余额借方, subject 银行存款, level 本级, months 1 to 12, 本年 and
            // every switch off, the result is
            // 列取数(表名=余额表,列名="科目名称,期末余额借方",科目="银行存款",全部科目=否,级次=本级,月份=1-12,年度=本年,自动插行=否,交换行列=否,零值过滤=否,插入表头=否,发生额=否).
            StringBuilder sb = new StringBuilder("列取数(表名=" + cmbTable.Text);
            sb.Append(",列名=\"" + string.Join(",", lstSelCols.Items.Cast<object>()) + "\"");
            // 科目, 级次 and 询证函类型 are left out when empty; columns and subjects are quoted because
            // they are themselves joined with commas.
            if (clbSubject.CheckedItems.Count > 0) sb.Append(",科目=\"" + string.Join(",", clbSubject.CheckedItems.Cast<object>()) + "\"");
            sb.Append(",全部科目=" + YesNo(chkAllSub));
            if (cmbJiCi.Text != "") sb.Append(",级次=" + cmbJiCi.Text);
            sb.Append(",月份=" + cmbSMon.Text + "-" + cmbEMon.Text + ",年度=" + cmbYear.Text);
            sb.Append(",自动插行=" + YesNo(chkZDCH) + ",交换行列=" + YesNo(chkJHHL) + ",零值过滤=" + YesNo(chkNotNull) + ",插入表头=" + YesNo(chkCRBT));
            if (cmbXZHType.Text != "") sb.Append(",询证函类型=" + cmbXZHType.Text);
            sb.Append(",发生额=" + YesNo(chkFSE) + ")");
            // The comment is cleared first because AddComment fails on a cell that already has
            // one, so the whole text is rebuilt each time.
            sltRange.ClearComments();
            sltRange.AddComment(sb.ToString());
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 审定表可取的列名，与 GetData_ShenDingBiao 的取数列一一对应（最后为1月发生额至12月发生额）
        /// </summary>
        public static string[] ary_ColName_ShenDinBiao;

        /// <summary>
        /// 询证函汇总表可取的列名，与 GetData_XZHHuiZonBiao 的取数字段一一对应
        /// </summary>
        public static string[] ary_ColName_XunZhengHan;

        /// <summary>
        /// 科目级次：本级、本级及下级、下级、末级
        /// </summary>
        public static string[] ary_slv;

        /// <summary>
        /// 初始化列名及科目级次
        /// </summary>
        public static void InitParams()
        {
            // The 审定表 list is 科目编号, 科目名称 and 方向, then these 19 items for each of 期初, 本期, 期末 and 上期
            // (76 names), then 9 aging and related-party columns, then 1月发生额 to 12月发生额: 3+76+9+12
            // = 100 names.
            string[] items = { "账面借方", "账面贷方", "账面数", "账表调整借方", "账表调整贷方", "账表调整", "未审借方", "未审贷方", "未审数",
                "重分类借方", "重分类贷方", "重分类调整", "账项调整借方", "账项调整贷方", "账项调整", "调整合计", "审定借方", "审定贷方", "审定数" };
            System.Collections.Generic.List<string> sdb = new System.Collections.Generic.List<string> { "科目编号", "科目名称", "方向" };
            // Periods are the outer loop, so 期初 fills positions 4 to 22, 本期 23 to 41 and 期末 42 to
            // 60; for example, 期末审定数 is the 60th name.
            foreach (string period in new[] { "期初", "本期", "期末", "上期" })
            {
                foreach (string item in items)
                {
                    sdb.Add(period + item);
                }
            }
            sdb.AddRange(new[] { "账龄1年以内", "账龄1至2年", "账龄2至3年", "账龄3至4年", "账龄4至5年", "账龄5年以上", "是否关联方", "关联方属性", "上级科目" });
            for (int i = 1; i <= 12; i++)
            {
                sdb.Add(i + "月发生额");
            }
            ary_ColName_ShenDinBiao = sdb.ToArray();
            ary_ColName_XunZhengHan = new[] { "科目名称", "明细核算项目", "询证函模板", "询证函编号", "询证函名称", "被询证单位", "会计师事务所",
                "第一次发函日期", "第二次发函日期", "确认金额", "确认数量", "回函日期", "是否回函", "询证日期", "被询证单位地址", "邮政编码", "联系人",
                "电话", "电子邮箱", "传真", "附件", "备注", "截止日期", "账户名称", "银行账号", "币种", "利率", "账面金额", "函证金额", "起存日期",
                "是否质押担保", "借款人", "借款日期", "还款日期", "借款条件", "抵押担保", "往来单位", "合同号", "本单位", "分期数", "支付方式", "分期款",
                "分期收款期", "分期收款方式", "票据种类", "承兑人", "出票日期", "票据编号", "收票人", "出票人", "背书人", "租赁期", "租金", "每年租金",
                "租金收取方式", "类型", "品名", "数量", "收货状态", "折扣", "资金账户名称", "资金账号", "股东账户名称", "股东账号", "证券名称", "证券代码",
                "面值", "投资成本", "期末市价" };
            // The constructor tests ary_slv and FormWorkpaperCheck tests ary_ColName_ShenDinBiao,
            // and this method sets both, ary_slv last.
            ary_slv = new[] { "本级", "本级及下级", "下级", "末级" };
        }
    }
}
