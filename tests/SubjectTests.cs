/*
 * Checks the subject lookups against a small account database. `Account` seeds periods, a subject
 * tree and vouchers, with amounts in fen. The insert-subject dialog writes a chosen subject into a
 * cell as `@name`. The sub-data dialog turns such cells in one column into amounts beside them.
 * `GetSubJEByName` is also called directly: a parent subject sums its detail children, and the
 * result is in yuan.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using Xunit;

namespace MiroLin.Tests
{
    public class SubjectTests
    {
        /// <summary>An account in fen: opening entries in period 0 (before the first), entries in 2025-01 and 2025-02.</summary>
        static Case Account()
        {
            Case c = new Case();
            // Period ids 1 and 2 exist; voucher 1 uses period 0, so it counts as opening entries
            // ahead of both.
            c.Act("insert into BD_Period(periodid,year,period,yearPeriod) values(1,2025,1,202501),(2,2025,2,202502)");
            c.Act("insert into bd_subject(subjectid,subcode,name,isdebit,isdetail) values(1,'1001','库存现金',1,1),(2,'1002','银行存款',1,0),"
                + "(3,'100201','工商银行',1,1),(4,'100202','建设银行',1,1),(5,'2202','应付账款',0,1)");
            c.Act("insert into bd_cred(credid,periodid) values(1,0),(2,1),(3,2)");
            // Bank (1002) is not a detail subject, so it sums 100201 and 100202. Opening is
            // 500000+250050=750050. Period 1 adds +120000−20000, giving 850050 before period 2.
            // Period 2 adds −50000+3333, giving 803383 at its close. Payable (a credit subject)
            // closes at 300000+120000−50000=370000.
            c.Act("insert into bd_creditem(itemid,credid,subjectid,debit,credit) values(1,1,1,100000,0),(2,1,3,500000,0),(3,1,4,250050,0),"
                + "(4,1,5,0,300000),(5,2,3,120000,0),(6,2,5,0,120000),(7,2,4,0,20000),(8,2,1,20000,0),(9,3,5,50000,0),(10,3,3,0,50000),(11,3,4,3333,0)");
            return c;
        }

        static T Find<T>(Form f, string name) where T : Control { return (T)f.Controls.Find(name, true).Single(); }

        [Fact]
        public void InsertSubjectWritesTheChosenName()
        {
            using (Case c = Account())
            {
                c.Open(Case.Workpaper("科目表"));
                c.Sheet("科目表").Range["B3"].Select();
                c.Click("btn_InsertSubject", f =>
                {
                    DataGridView dgv = Find<DataGridView>(f, "dgvSubject");
                    // The grid lists subjects in code order, so index 4 is 2202.
                    Assert.Equal(new[] { "1001", "1002", "100201", "100202", "2202" }, dgv.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
                    dgv.CurrentCell = dgv.Rows[4].Cells[0];
                    Find<Button>(f, "btnOK").PerformClick();
                });
                Assert.Equal("@应付账款", c.Saved().Worksheet("科目表").Cell("B3").GetString());
            }
        }

        [Fact]
        public void SubDataFillsTheColumnAndRefusesAMissingPeriod()
        {
            using (Case c = Account())
            {
                XLWorkbook wb = Case.Workpaper("科目表");
                IXLWorksheet s = wb.Worksheet("科目表");
                s.Cell("A2").Value = "@银行存款";
                // The leading space still resolves, since the expected result on row 3 is 3700.
                s.Cell("A3").Value = " @应付账款";
                s.Cell("A4").Value = "@其他科目";
                s.Cell("A5").Value = "合计";
                c.Open(wb);
                c.Sheet("科目表").Range["C1"].Select();
                bool stayed = false;
                c.Click("btn_SubData", f =>
                {
                    Find<NumericUpDown>(f, "nudCol").Value = 1;
                    Find<TextBox>(f, "txtBegin").Text = "202501";
                    Find<TextBox>(f, "txtEnd").Text = "202503";
                    // Index 1 yields closing balances: 803383 fen gives 8033.83 for bank and
                    // 370000 gives 3700 for payable.
                    Find<ComboBox>(f, "cboType").SelectedIndex = 1;
                    f.BeginInvoke((Action)delegate // the message box must open outside the timer's tick to be answered
                    {
                        // The first OK carries a third period that the account lacks, so it raises
                        // the message and the dialog must stay open for a retry.
                        Find<Button>(f, "btnOK").PerformClick();
                        stayed = f.Visible;
                        Find<TextBox>(f, "txtEnd").Text = "202502";
                        Find<Button>(f, "btnOK").PerformClick();
                    });
                });
                Assert.True(stayed);
                Assert.Equal(new[] { "账套不存在的期间：2025年3月" }, c.Messages);
                IXLWorksheet saved = c.Saved().Worksheet("科目表");
                // Results go into column C, where C1 was selected. An unknown subject writes an
                // explanatory text, and cells without `@` (row 5) or empty cells (row 1) stay
                // blank.
                Assert.Equal(new[] { "", "8033.83", "3700", "未找到指定科目：其他科目", "" }, Enumerable.Range(1, 5).Select(r => saved.Cell(r, 3).GetString()));
            }
        }

        [Theory]
        [InlineData("银行存款", FormSubjectData.SubDataType.QC, 2, 2, "8500.50")]
        [InlineData("应付账款", FormSubjectData.SubDataType.QM, 1, 2, "3700.00")]
        [InlineData("银行存款", FormSubjectData.SubDataType.Deb, 1, 2, "1233.33")]
        [InlineData("应付账款", FormSubjectData.SubDataType.Cre, 1, 2, "1200.00")]
        public void GetSubJEByNameSumsTheDetailSubjectsInYuan(string name, FormSubjectData.SubDataType type, int bpid, int epid, string expected)
        {
            using (Case c = Account())
            {
                // `GetSubJEByName` reads the database path from this static field, so the test
                // points it at the seeded account first.
                RibbonMiroLin.dbPathFile = c.ActDb;
                Assert.Equal(decimal.Parse(expected), YSParamer.GetInstance().GetSubJEByName(name, bpid, epid, type));
            }
        }
    }
}
