/*
 * Drives the three set-up windows through their controls: btn_SetData_col edits a 列取数 comment,
 * btn_SetData_cell writes a QBBSJ comment that button11 then fills, and button33 lists each 列取数
 * comment with a verdict. The 列取数 test parses the written comment back with GetData_col to prove a
 * round trip. The QBBSJ test refreshes the cell to prove the comment resolves, and the check test
 * shows that checking writes no values.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using MiroLin.LORVALIA;
using Xunit;

namespace MiroLin.Tests
{
    /// <summary>The windows that set up retrieval: 列取数 (btn_SetData_col), QBBSJ (btn_SetData_cell), the check (button33).</summary>
    public class SetupFormsTests
    {
        /// <summary>
        /// Searches nested containers and takes the first match, so a name must be unique in its
        /// form for the right control to be picked.
        /// </summary>
        static T Ctl<T>(Form f, string name) where T : Control { return (T)f.Controls.Find(name, true)[0]; }

        [Fact]
        public void SetDataColShowsTheOldCommentAndWritesOneThatParsesBackToTheChoices()
        {
            using (Case c = new Case())
            {
                c.Sys("insert into sub_subject(subid,code,name,level) values(1,'1001','库存现金',1),(2,'1002','银行存款',1)");
                XLWorkbook wb = Case.Workpaper("明细表");
                // The existing comment quotes a column list containing a comma, which must come
                // back as two selected columns.
                wb.Worksheet("明细表").Cell("B5").CreateComment().AddText("列取数(表名=余额表,列名=\"科目编号,期末余额借方\",全部科目=是,年度=上一年)");
                c.Open(wb);
                c.Sheet("明细表").Range["B5"].Select();
                string shown = null;
                c.Click("btn_SetData_col", f =>
                {
                    // Captures what the form loaded from the old comment before anything is
                    // changed.
                    shown = Ctl<ComboBox>(f, "cmbTable").Text + "|" + string.Join(",", Ctl<ListBox>(f, "lstSelCols").Items.Cast<object>())
                        + "|" + Ctl<CheckBox>(f, "chkAllSub").Checked + "|" + Ctl<ComboBox>(f, "cmbYear").Text;
                    Ctl<ComboBox>(f, "cmbTable").SelectedItem = "抽凭列表";
                    // 空列 is added like any other column and must survive the round trip.
                    foreach (string col in new[] { "序号", "凭证字号", "空列", "借方" })
                    {
                        Ctl<ListBox>(f, "lstCols").SelectedItem = col;
                        Ctl<Button>(f, "btnAdd").PerformClick();
                    }
                    Ctl<CheckBox>(f, "chkAllSub").Checked = false;
                    CheckedListBox subs = Ctl<CheckedListBox>(f, "clbSubject");
                    subs.SetItemChecked(subs.Items.IndexOf("银行存款"), true);
                    ComboBox jici = Ctl<ComboBox>(f, "cmbJiCi");
                    // The last cmbJiCi item is chosen only when the list has any items; the
                    // expected JiCi below uses the same fallback to empty text.
                    if (jici.Items.Count > 0) jici.SelectedIndex = jici.Items.Count - 1;
                    Ctl<ComboBox>(f, "cmbSMon").SelectedItem = "3";
                    Ctl<ComboBox>(f, "cmbEMon").SelectedItem = "6";
                    // 上二年 is stored relative to the year; parsed with 2025 below, it gives 2023.
                    Ctl<ComboBox>(f, "cmbYear").SelectedItem = "上二年";
                    Ctl<CheckBox>(f, "chkZDCH").Checked = Ctl<CheckBox>(f, "chkCRBT").Checked = true;
                    Ctl<ComboBox>(f, "cmbXZHType").Text = "银行询证函";
                    Ctl<Button>(f, "btnOK").PerformClick();
                });
                Assert.Equal("余额表|科目编号,期末余额借方|True|上一年", shown);
                string msg, text = c.Saved().Worksheet("明细表").Cell("B5").GetComment().Text;
                // GetParamAry_OfComment reports OK through msg when the comment parses.
                model_colGetData_Where p = GetData_col.GetInstance().GetParamAry_OfComment(text, 2025, out msg);
                Assert.Equal("OK", msg);
                Assert.Equal("抽凭列表", p.ZhangBiao);
                Assert.Equal(new[] { "序号", "凭证字号", "空列", "借方" }, p.ColNames);
                Assert.Equal(new[] { "银行存款" }, p.SubNames);
                // AllSub reads 否 once chkAllSub is cleared, and months 3 and 6 come back as
                // numbers. The two ticked boxes give 是, the untouched ones 否, and IncludeFSE stays
                // false.
                Assert.Equal(new object[] { "否", frm_ExcelGetData_Col.ary_slv?.Last() ?? "", 3, 6, 2023, "是", "否", "否", "是", "银行询证函", false },
                    new object[] { p.AllSub, p.JiCi, p.SMon, p.EMon, p.year, p.ZiDonChaHang, p.JHHL, p.NotNullData, p.CRBT, p.XZHType, p.IncludeFSE });
            }
        }

        [Fact]
        public void SetDataColWithoutSystemDatabaseSaysSo()
        {
            using (Case c = new Case())
            {
                // With the system database file gone, the button shows 系统库未找到 instead of its
                // window.
                File.Delete(c.SysDb);
                c.Open(Case.Workpaper("明细表"));
                c.Click("btn_SetData_col");
                Assert.Contains("系统库未找到", c.Messages);
            }
        }

        [Fact]
        public void SetDataCellWritesQBBSJThatButton11Fills()
        {
            using (Case c = new Case())
            {
                // Two report sets: 单体报表 has 资产负债表 and 利润表, while 合并报表 has only 资产负债表. Only table
                // 10 (单体报表's 资产负债表) has cells, with 应收账款 at 50 this year and 40 last year.
                c.Adt("insert into pro_YearMonth values(1,2025,1,'202501'); insert into pro_VsAcctPeriod values(1,1,1);" +
                    "insert into pro_SSPHBML values(1,'单体报表'),(2,'合并报表');" +
                    "insert into adtb_reporttree values(1,'资产负债表',10,11),(1,'利润表',20,21),(2,'资产负债表',30,31);" +
                    "insert into adtb_Table values(10,1); insert into adtb_TableColStyle values(10,1,'索引'),(10,2,'数据'),(10,3,'数据');" +
                    "insert into adtb_TableCell values(10,1,1,'项目'),(10,1,2,'2025年'),(10,1,3,'2024年'),(10,2,1,'货币资金'),(10,2,2,'100'),(10,2,3,'80')," +
                    "(10,3,1,'应收账款'),(10,3,2,'50'),(10,3,3,'40');");
                XLWorkbook wb = Case.Workpaper("明细表");
                // The old comment points at the other type and set, so every choice made below
                // changes it.
                wb.Worksheet("明细表").Cell("C4").CreateComment().AddText("QBBSJ(审定,合并报表,资产负债表,货币资金,本年)");
                c.Open(wb);
                c.Sheet("明细表").Range["C4"].Select();
                List<string> items = null;
                c.Click("btn_SetData_cell", f =>
                {
                    Ctl<ComboBox>(f, "cmbType").SelectedItem = "未审";
                    ComboBox set = Ctl<ComboBox>(f, "cmbSet"), report = Ctl<ComboBox>(f, "cmbReport");
                    ListBox item = Ctl<ListBox>(f, "lstItem");
                    // Set index 1 (合并报表) lists only 资产负债表, and that report list is recorded first.
                    set.SelectedIndex = 1;
                    items = report.Items.Cast<object>().Select(report.GetItemText).ToList();
                    set.SelectedIndex = 0;
                    // Setting index 0 right after 1 changes the selection, so lstItem is filled
                    // for 资产负债表 with 货币资金 and 应收账款.
                    report.SelectedIndex = 1;
                    report.SelectedIndex = 0;
                    items.AddRange(item.Items.Cast<object>().Select(item.GetItemText));
                    item.SelectedIndex = 1;
                    Ctl<ComboBox>(f, "cmbYear").SelectedItem = "上年";
                    Ctl<Button>(f, "btnOK").PerformClick();
                });
                Assert.Equal(new[] { "资产负债表", "货币资金", "应收账款" }, items);
                // The comment is read from the live sheet before any refresh.
                Assert.Equal("QBBSJ(未审,单体报表,资产负债表,应收账款,上年)", c.App.ActiveSheet.Range["C4"].Comment.Text());
                c.Click("button11");
                // 未审, 单体报表, 资产负债表, 应收账款, 上年 resolves to table 10, column 3, giving 40.
                Assert.Equal("40", c.Saved().Worksheet("明细表").Cell("C4").GetString());
            }
        }

        [Fact]
        public void CheckWindowListsEach列取数CommentWithItsVerdictAndLeavesTheSheet()
        {
            using (Case c = new Case())
            {
                // Seeds an accounting database entry and period 202501 so the 抽凭列表 comment can
                // check out as OK.
                c.Adt("insert into pro_DBAcct values(1,'act.db','\\acct','2025'); insert into pro_YearMonth values(1,2025,1,'202501');" +
                    "insert into pro_VsAcctPeriod values(1,1,1);");
                c.Act("insert into bd_params values(579,'1'),(301,'2025'),(302,'1'); insert into BD_Period values(0,2025,0,202500),(1,2025,1,202501);");
                XLWorkbook wb = Case.Workpaper("明细表");
                IXLWorksheet ws = wb.Worksheet("明细表");
                // B5 is well formed, B9 has an unclosed quote, C12 names an unknown table, and D2
                // is an ordinary note that must not be listed.
                ws.Cell("B5").CreateComment().AddText("列取数(表名=抽凭列表,列名=\"凭证字号,借方\",全部科目=是,月份=1-12,年度=本年)");
                ws.Cell("B9").CreateComment().AddText("列取数(表名=余额表,列名=\"科目编号,期末余额借方)");
                ws.Cell("C12").CreateComment().AddText("列取数(表名=资产表,列名=科目编号,年度=本年)");
                ws.Cell("D2").CreateComment().AddText("备注");
                c.Open(wb);
                c.Sheet("明细表");
                List<string> rows = null;
                c.Click("button33", f =>
                {
                    // Column 0 holds the cell address and column 2 the verdict.
                    rows = Ctl<DataGridView>(f, "dgvCheck").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + " " + r.Cells[2].Value).ToList();
                    f.Close();
                });
                Assert.Equal(new[] { "B5 OK", "B9 '\"'不对应", "C12 未找到报表\"资产表\"" }, rows);
                IXLWorksheet saved = c.Saved().Worksheet("明细表");
                // The check only reads comments, so B5, B9 and C12 stay empty.
                Assert.Equal(new[] { "", "", "" }, new[] { "B5", "B9", "C12" }.Select(a => saved.Cell(a).GetString()));
            }
        }
    }
}
