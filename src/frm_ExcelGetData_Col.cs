// TEMPORARY SHELL: replaced by the real code
namespace MiroLin
{
    public class frm_ExcelGetData_Col : System.Windows.Forms.Form
    {
        public frm_ExcelGetData_Col(Microsoft.Office.Interop.Excel.Range r, Microsoft.Office.Interop.Excel.Worksheet s) { }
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
            string[] items = { "账面借方", "账面贷方", "账面数", "账表调整借方", "账表调整贷方", "账表调整", "未审借方", "未审贷方", "未审数",
                "重分类借方", "重分类贷方", "重分类调整", "账项调整借方", "账项调整贷方", "账项调整", "调整合计", "审定借方", "审定贷方", "审定数" };
            System.Collections.Generic.List<string> sdb = new System.Collections.Generic.List<string> { "科目编号", "科目名称", "方向" };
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
            ary_slv = new[] { "本级", "本级及下级", "下级", "末级" };
        }
    }
}
