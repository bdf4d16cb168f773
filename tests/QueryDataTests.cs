/*
 * Checks the picker windows that insert or quote a value. Each button opens a form with a grid;
 * the test picks a cell of the second row and confirms, and the chosen value must land in the
 * selected worksheet cell. When the database a button reads is missing, no form may open.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MiroLin.Tests
{
    public class QueryDataTests
    {
        /// <summary>
        /// Controls.Find with true also searches nested containers, and the first match is taken.
        /// </summary>
        static T Get<T>(Form f, string name) where T : Control { return (T)f.Controls.Find(name, true)[0]; }

        [Theory]
        [InlineData("button25", "sys", "adt_AudityNote values(1,'余额已核对'),(2,'已执行监盘程序')", "content", "已执行监盘程序")]
        [InlineData("button26", "sys", "adt_Conclusion values(1,'无需调整'),(2,'余额可以确认')", "content", "余额可以确认")]
        [InlineData("button27", "sys", "adt_AuditySign values(1,'△','已核对'),(2,'√','已核对原始凭证')", "sign", "√")]
        [InlineData("button31", "adt", "pro_Appendix values(1,'ZA01','F1','银行对账单'),(2,'ZA01','F2','盘点表')", "name", "盘点表")]
        public void InsertOrQuoteWritesChosenCellOfSecondRow(string button, string db, string rows, string column, string expected)
        {
            using (Case c = new Case())
            {
                // sys rows go into the system database and adt rows into the audit database. The
                // second inserted row is the one picked below.
                if (db == "sys") c.Sys("insert into " + rows); else c.Adt("insert into " + rows);
                c.Open(Case.Workpaper("审定表"));
                c.Sheet("审定表").Range["C4"].Select();
                c.Click(button, f =>
                {
                    DataGridView dgv = Get<DataGridView>(f, "dgvData");
                    // Row index 1 is the second inserted row; the column name picks the value that
                    // must be written into C4.
                    dgv.CurrentCell = dgv.Rows[1].Cells[column];
                    Get<Button>(f, "btnOK").PerformClick();
                });
                Assert.Equal(expected, c.Saved().Worksheet("审定表").Cell("C4").GetString());
            }
        }

        [Fact]
        public void Button32WritesCodeOfChosenWorkpaper()
        {
            using (Case c = new Case())
            {
                c.Adt("insert into adtb_WorkPaper(id,WorkPaperCode,WorkPaperName) values(2,'ZA02','应收账款')");
                c.Open(Case.Workpaper("审定表"));
                c.Sheet("审定表").Range["B6"].Select();
                c.Click("button32", f =>
                {
                    DataGridView dgv = Get<DataGridView>(f, "dgvWorkpaper");
                    // Column 1 of the second row holds the code, and ZA02 is inserted here.
                    dgv.CurrentCell = dgv.Rows[1].Cells[1];
                    Get<Button>(f, "btnOK").PerformClick();
                });
                Assert.Equal("ZA02", c.Saved().Worksheet("审定表").Cell("B6").GetString());
            }
        }

        [Theory]
        [InlineData("sys", "button25")]
        [InlineData("adt", "button31")]
        [InlineData("adt", "button32")]
        public void WithoutItsDatabaseButtonDoesNothing(string db, string button)
        {
            using (Case c = new Case())
            {
                // The database file is deleted before opening. Any form the button shows is
                // recorded and closed, so the test cannot hang on it.
                File.Delete(db == "sys" ? c.SysDb : c.AdtDb);
                c.Open(Case.Workpaper("审定表"));
                List<string> opened = new List<string>();
                c.Click(button, f => { opened.Add(f.Text); f.Close(); });
                Assert.Empty(opened);
            }
        }
    }
}
