/*
 * Drives the 截止测试 buttons against a workbook built by CutOffCase: btn_JZXCS lists the 应收账款 entries
 * on each side of the cut-off day, and button11 and a lock refuse it. btnDgxx writes notes into
 * 审定表 sheets, and button24 opens a voucher browser. Each test seeds the databases through the Case
 * before opening the workbook, then reads the saved copy back with ClosedXML.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using Xunit;

namespace MiroLin.Tests
{
    public class CutOffTests
    {
        /// <summary>应收账款 entries around the cut-off day 2025-12-31 (amounts in fen), a 截止测试 sheet with the JZXCS names.</summary>
        static Case CutOffCase(out XLWorkbook wb, string bdate = "2025-12-01")
        {
            // Six vouchers: four in period 12 (2025) and two in period 13 (2026-01). Every voucher
            // moves 应收账款 (subject 1) against one counterpart, and voucher 5 is the one carried to
            // 本年利润.
            Case c = new Case();
            c.Adt("insert into adtb_subject(subid,code,name,isdetail) values(101,'1122','应收账款',1)");
            c.Act("insert into BD_Period values(12,2025,12,202512),(13,2026,1,202601)");
            c.Act("insert into bd_credType values(1,'记')");
            c.Act("insert into bd_subject(subjectid,subcode,name,allsubname,isdetail,dsubid) values(1,'1122','应收账款','应收账款',1,101),(2,'6001','主营业务收入','主营业务收入',1,201),(3,'4103','本年利润','本年利润',1,301),(4,'1002','银行存款','银行存款',1,401)");
            c.Act("insert into bd_cred values(1,12,1,'5','2025-12-28'),(2,12,1,'9','2025-12-31'),(3,13,1,'2','2026-01-05'),(4,12,1,'10','2025-12-30'),(5,12,1,'11','2025-12-31'),(6,13,1,'3','2026-01-06')");
            // Amounts are in fen, so 1130000 shows as 11300. With bv and ev at 1000, the 500
            // (50000) on 12-30 and the 900 (90000) on 01-06 fall below the floor.
            c.Act("insert into bd_creditem(itemid,credid,subjectid,brief,debit,credit) values" +
                "(1,1,1,'销售商品',1130000,0),(2,1,2,'销售商品',0,1130000),(3,2,1,'销售退回',-200000,0),(4,2,2,'销售退回',0,-200000)," +
                "(5,3,4,'收回货款',800000,0),(6,3,1,'收回货款',0,800000),(7,4,1,'零星销售',50000,0),(8,4,2,'零星销售',0,50000)," +
                "(9,5,1,'结转',300000,0),(10,5,3,'结转',0,300000),(11,6,4,'收回尾款',90000,0),(12,6,1,'收回尾款',0,90000)");
            wb = Case.Workpaper("截止测试");
            IXLWorksheet ws = wb.Worksheet("截止测试");
            // jzr is the cut-off day, bdate and edate the window, and bv and ev the floors before
            // and after. Each value goes into B2 to B6 and gets a sheet-scoped name, so an empty
            // bdate leaves that name pointing at an empty cell.
            string[] names = { "jzr", "bdate", "edate", "bv", "ev" }, values = { "2025-12-31", bdate, "2026-01-31", "1000", "1000" };
            for (int i = 0; i < 5; i++)
            {
                ws.Cell(2 + i, 2).Value = values[i];
                ws.Cell(2 + i, 2).AddToNamed(names[i], XLScope.Worksheet);
            }
            // Each section is a comment cell followed by a 小计 row named bhj or ahj. The second
            // comment carries an author prefix before the formula.
            ws.Cell("B8").CreateComment().AddText("jzxcs(应收账款,前)");
            ws.Cell("A10").Value = "小计";
            ws.Cell("A10").AddToNamed("bhj", XLScope.Worksheet);
            ws.Cell("B12").CreateComment().AddText("张三:jzxcs(应收账款,后)");
            ws.Cell("A14").Value = "小计";
            ws.Cell("A14").AddToNamed("ahj", XLScope.Worksheet);
            return c;
        }

        /// <summary>
        /// Reads columns B to G of a row as formatted text: date, voucher word and number, brief,
        /// counterpart subject, debit and credit.
        /// </summary>
        static string[] Row(IXLWorksheet ws, int r) { return Enumerable.Range(2, 6).Select(col => ws.Cell(r, col).GetFormattedString()).ToArray(); }

        [Fact]
        public void BtnJzxcsListsEntriesBeforeAndAfterTheCutOffDayAboveTheFloorWithout本年利润()
        {
            XLWorkbook wb;
            using (Case c = CutOffCase(out wb))
            {
                c.Open(wb).Sheet("截止测试");
                c.Click("btn_JZXCS");
                IXLWorksheet ws = c.Saved().Worksheet("截止测试");
                Assert.Empty(c.Messages);
                // 前: 12-28 and 12-31 (a red-ink -2000 reaches the floor by its size); 12-30 (500 < bv) and the 本年利润 voucher left out
                Assert.Equal(new[] { "2025-12-28", "记 - 5", "销售商品", "6001-主营业务收入;", "11300", "0" }, Row(ws, 8));
                Assert.Equal(new[] { "2025-12-31", "记 - 9", "销售退回", "6001-主营业务收入;", "-2000", "0" }, Row(ws, 9));
                // The two before-entries in rows 8 and 9 push 小计 from A10 to A11. That moves the
                // after section down one row: its comment goes from 12 to 13 and its 小计 from A14
                // to A15.
                Assert.Equal("小计", ws.Cell("A11").GetString());
                Assert.Equal(new[] { "2026-01-05", "记 - 2", "收回货款", "1002-银行存款;", "0", "8000" }, Row(ws, 13));
                // The single after-entry fits at row 13, B14 stays empty, and 小计 does not move
                // again. The 01-06 voucher of 900 is below ev.
                Assert.Equal("", ws.Cell("B14").GetString());
                Assert.Equal(15, ws.Cell("A15").Address.RowNumber);
                Assert.Equal("小计", ws.Cell("A15").GetString());
            }
        }

        [Fact]
        public void MissingBdateIsReportedByButton11AndALockedWorkpaperRefused()
        {
            XLWorkbook wb;
            using (Case c = CutOffCase(out wb, ""))
            {
                c.Open(wb).Sheet("截止测试");
                c.Click("button11");
                // An empty bdate is reported through button11 as a failure message followed by a
                // detail line.
                Assert.Contains("获取截止性测试数据失败！\n详情：未输入测试开始日期", c.Messages);
                c.Adt("update adtb_WorkPaper set lock=1");
                // Messages are cleared so the next assertion sees only what btn_JZXCS says about
                // the lock.
                c.Messages.Clear();
                c.Click("btn_JZXCS");
                Assert.Equal(new[] { "本工作底稿已被锁定,无法刷新！如需刷新，请在底稿工作平台中解锁后再刷新！" }, c.Messages);
            }
        }

        [Fact]
        public void BtnDgxxWritesTheNumberedNotesInto审定表Sheets()
        {
            using (Case c = new Case())
            {
                // Only the second and fourth note columns are filled; they become the 一、 and 二、
                // sections.
                c.Adt("insert into pro_WorkpaperNote values(1,'期末余额已核对','','关注大额回款','','')");
                XLWorkbook wb = Case.Workpaper("审定表", "明细表");
                wb.Worksheet("审定表").Cell("B20").AddToNamed("DGSX", XLScope.Worksheet);
                wb.Worksheet("明细表").Cell("B20").AddToNamed("DGSX", XLScope.Worksheet);
                c.Open(wb).Click("btnDgxx");
                XLWorkbook saved = c.Saved();
                string nl = Environment.NewLine;
                Assert.Equal("一、底稿备注：" + nl + "期末余额已核对" + nl + "二、提请关注事项：" + nl + "关注大额回款" + nl, saved.Worksheet("审定表").Cell("B20").GetString());
                // 明细表 has the same DGSX name but stays empty, so only 审定表 is written. btnDgxx
                // separates lines with Environment.NewLine, while the refresh tests expect \n for
                // the same notes written by button11.
                Assert.Equal("", saved.Worksheet("明细表").Cell("B20").GetString());
            }
        }

        [Fact]
        public void Button24ShowsTheSheetsVouchersAndTheSelectedOnesEntries()
        {
            XLWorkbook wb;
            using (Case c = CutOffCase(out wb))
            {
                IXLWorksheet ws = wb.Worksheet("截止测试");
                // jzcsbegin and jzcsend bracket rows 21 to 23, which list the sheet's vouchers by
                // date and word-number. B21 holds a real date and the others hold text, and both
                // forms must be matched.
                ws.Cell("B20").AddToNamed("jzcsbegin", XLScope.Worksheet);
                ws.Cell("B24").AddToNamed("jzcsend", XLScope.Worksheet);
                ws.Cell("B21").Value = new DateTime(2025, 12, 28);
                ws.Cell("C21").Value = "记 - 5";
                ws.Cell("B22").Value = "2025-12-31";
                ws.Cell("C22").Value = "记 - 9";
                ws.Cell("B23").Value = "2026-01-05";
                ws.Cell("C23").Value = "记 - 2";
                // Selecting D22 puts the cursor on the second listed voucher (记 - 9), which the
                // form must preselect.
                c.Open(wb).Sheet("截止测试").Range["D22"].Select();
                string[] creds = null;
                int selected = -1;
                string items = null, itemsAfter = null;
                // Flattens the entries grid: rows joined by | and cells within a row by commas.
                Func<Form, string> entries = f => string.Join("|", ((DataGridView)f.Controls["dgvItem"]).Rows.Cast<DataGridViewRow>()
                    .Select(r => string.Join(",", r.Cells.Cast<DataGridViewCell>().Select(x => Convert.ToString(x.Value)))));
                c.Click("button24", f =>
                {
                    DataGridView grid = (DataGridView)f.Controls["dgvCred"];
                    creds = grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join(",", r.Cells.Cast<DataGridViewCell>().Select(x => Convert.ToString(x.Value)))).ToArray();
                    selected = grid.CurrentRow.Index;
                    items = entries(f);
                    // Moving the current cell to the first voucher must reload dgvItem with that
                    // voucher's entries.
                    grid.CurrentCell = grid.Rows[0].Cells[1];
                    itemsAfter = entries(f);
                    f.Close();
                });
                // Each voucher row is id, date, word and number. Entry amounts are shown in yuan,
                // so -200000 fen appears as -2000.
                Assert.Equal(new[] { "1,2025-12-28,记,5", "2,2025-12-31,记,9", "3,2026-01-05,记,2" }, creds);
                Assert.Equal(1, selected);
                Assert.Equal("应收账款,销售退回,-2000,0|主营业务收入,销售退回,0,-2000", items);
                Assert.Equal("应收账款,销售商品,11300,0|主营业务收入,销售商品,0,11300", itemsAfter);
            }
        }
    }
}
