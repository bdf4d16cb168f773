/*
 * Exercises the workbook-level ribbon buttons from end to end: hiding sheets, writing the B3 info
 * bar, adding a sheet through its name dialog, restyling ticked sheets and printing. Each test
 * builds a workpaper with `Case.Workpaper`, opens it in a `Case`, and clicks a button by control
 * name. Dialog-driven buttons get a callback that fills in the form and presses OK. The test then
 * checks the saved copy from `Saved()` and the message boxes gathered in `Messages`. In every
 * assertion, catalog rows on `底稿目录` start at row 6; column 3 holds the sheet name, column 4 the
 * index code and column 7 the visibility flag.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using Xunit;

namespace MiroLin.Tests
{
    public class SheetJobsTests
    {
        /// <summary>
        /// Reads `n` consecutive cells of column `col` from the catalog, starting at row 6, where
        /// the first listed sheet sits; with n=2 and col=7 it returns the flags of the first two
        /// sheets.
        /// </summary>
        static string[] Listed(XLWorkbook wb, int n, int col)
        {
            return Enumerable.Range(6, n).Select(r => wb.Worksheet("底稿目录").Cell(r, col).GetString()).ToArray();
        }

        /// <summary>
        /// Fills the sheet-name dialog and presses OK, the same two steps a user takes; `Find`
        /// searches child controls, so the controls may sit inside panels.
        /// </summary>
        static void Type(Form form, string name)
        {
            form.Controls.Find("txtSheetName", true)[0].Text = name;
            ((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
        }

        [Fact]
        public void Button10HidesActiveSheetAndListsItAsHidden()
        {
            using (Case c = new Case())
            {
                c.Open(Case.Workpaper("审定表", "明细表"));
                c.Sheet("明细表");
                // Button10 acts on the active sheet, so selecting `明细表` first decides which sheet
                // is hidden.
                c.Click("button10");
                XLWorkbook wb = c.Saved();
                Assert.Equal(XLWorksheetVisibility.Hidden, wb.Worksheet("明细表").Visibility);
                Assert.Equal(new[] { "审定表", "明细表" }, Listed(wb, 2, 3));
                // The catalog is refreshed as part of hiding: the hidden sheet stays listed, and
                // only its flag turns from `是` to `否`.
                Assert.Equal(new[] { "是", "否" }, Listed(wb, 2, 7));
                Assert.Empty(c.Messages);
            }
        }

        [Fact]
        public void Button10RefusesToHideTheLastVisibleSheet()
        {
            using (Case c = new Case())
            {
                XLWorkbook paper = Case.Workpaper("审定表");
                // With the catalog already hidden, `审定表` is the only visible sheet, so hiding the
                // active one would leave none.
                paper.Worksheet("底稿目录").Visibility = XLWorksheetVisibility.Hidden;
                c.Open(paper);
                c.Click("button10");
                Assert.StartsWith("工作薄内至少含有一张可视工作表。", c.Messages.Single());
                // The refusal leaves the sheet untouched; `StartsWith` allows extra text after the
                // fixed part of the message.
                Assert.Equal(XLWorksheetVisibility.Visible, c.Saved().Worksheet("审定表").Visibility);
            }
        }

        static XLWorkbook TitledPaper()
        {
            XLWorkbook wb = Case.Workpaper("审定表", "明细表");
            // A cell comment with this text on B3 is what marks a sheet for the info bar; `明细表`
            // gets none and so must stay blank.
            wb.Worksheet("审定表").Cell("B3").CreateComment().AddText("信息栏");
            return wb;
        }

        [Fact]
        public void Button14WritesTheInfoBarOfSheetsMarkedForIt()
        {
            using (Case c = new Case())
            {
                c.Open(TitledPaper());
                // Button1 is clicked first to fill the catalog, which holds the index code that
                // the info bar shows.
                c.Click("button1");
                c.Click("button14");
                // The value is read from the live workbook before saving, so the `\r\n` line break
                // and the trailing spaces are compared exactly as written.
                string title = c.App.ActiveWorkbook.Worksheets["审定表"].get_Range("B3").Value;
                XLWorkbook wb = c.Saved();
                IXLCell b3 = wb.Worksheet("审定表").Cell("B3");
                // checker1 empty: first name of proManager; CheckDate empty: the day after EditDate; B3 narrower than the text: no spacing
                Assert.Equal("被审计单位：悦审测试有限公司  编制：王会计  日期：2026年01月10日  索引号：ZA01-01\r\n"
                    + "报表截止日：2025年12月31日    复核：张经理  日期：2026年01月11日  项  目：审定表 ", title);
                Assert.Equal("宋体", b3.Style.Font.FontName);
                Assert.Equal(9, b3.Style.Font.FontSize);
                Assert.True(b3.Style.Alignment.WrapText);
                Assert.Equal("", wb.Worksheet("明细表").Cell("B3").GetString());
            }
        }

        [Fact]
        public void Button14UsesCheckerAndDatesOfTheWorkpaperAndRefusesWhenLocked()
        {
            using (Case c = new Case())
            {
                // These columns override the defaults: a non-empty `checker1` and `CheckDate`
                // replace the manager's name and the next-day date.
                c.Adt("update adtb_WorkPaper set checker1='赵复核',CheckDate='2026-02-03'");
                XLWorkbook paper = TitledPaper();
                // the catalog's last used row lists 审定表
                paper.Worksheet("底稿目录").Cell("B9").Clear();
                // Without a button1 refresh, the index code `ZA01-03` can only come from this
                // hand-written catalog row.
                paper.Worksheet("底稿目录").Cell("C8").Value = "审定表";
                paper.Worksheet("底稿目录").Cell("D8").Value = "ZA01-03";
                c.Open(paper);
                c.Click("button14");
                Assert.Contains("索引号：ZA01-03", c.Saved().Worksheet("审定表").Cell("B3").GetString());
                Assert.Contains("复核：赵复核  日期：2026年02月03日", c.Saved().Worksheet("审定表").Cell("B3").GetString());
                // B3 is blanked first, so the final empty check proves that the locked refusal
                // wrote nothing.
                c.App.ActiveWorkbook.Worksheets["审定表"].get_Range("B3").Value = null;
                c.Adt("update adtb_WorkPaper set lock=1");
                c.Click("button14");
                Assert.Equal("本工作底稿已锁定,无法刷新！", c.Messages.Single());
                Assert.Equal("", c.Saved().Worksheet("审定表").Cell("B3").GetString());
            }
        }

        [Fact]
        public void Button2AddsTheTypedSheetAfterTheLastAndListsIt()
        {
            using (Case c = new Case())
            {
                c.Open(Case.Workpaper("审定表", "明细表"));
                c.Click("button2", form => Type(form, "函证表"));
                XLWorkbook wb = c.Saved();
                Assert.Equal(new[] { "底稿目录", "审定表", "明细表", "函证表" }, wb.Worksheets.Select(w => w.Name));
                Assert.Equal(new[] { "审定表", "明细表", "函证表" }, Listed(wb, 3, 3));
                // Codes follow the catalog row: row 6 gives -01, row 7 gives -02, so the new sheet
                // on row 8 gets -03.
                Assert.Equal("ZA01-03", wb.Worksheet("底稿目录").Cell(8, 4).GetString());
                Assert.Empty(c.Messages);
            }
        }

        [Fact]
        public void FormExcelSheetRefusesEmptyTakenAndInvalidNamesAndStaysOpen()
        {
            using (Case c = new Case())
            {
                c.Open(Case.Workpaper("审定表"));
                bool open = false;
                // run after the timer's tick: Mono does not tick again inside it, so the message boxes would stay open
                c.Click("button2", form => form.BeginInvoke(new Action(() =>
                {
                    Type(form, "  ");
                    Type(form, "审定表");
                    // The name with a slash is wrapped in `try` so that its message lands in
                    // `Messages` whether it arrives as a box or as an exception. This keeps all
                    // three refusals in one ordered list.
                    try { Type(form, "审定/表"); } catch (Exception ex) { c.Messages.Add(ex.Message); }
                    // Visibility is sampled before `Close`, so it shows that none of the three
                    // refusals dismissed the dialog.
                    open = form.Visible;
                    form.Close();
                })));
                Assert.Equal(new[] { "请输入工作表名称！", "工作表“审定表”已存在，请重新输入！", "工作表名称不能超过31个字符，且不能含有 : \\ / ? * [ ]！" }, c.Messages);
                Assert.True(open);
                // Only the catalog and `审定表` remain, so none of the rejected names created a
                // sheet.
                Assert.Equal(2, c.Saved().Worksheets.Count);
            }
        }

        [Fact]
        public void Button34AppliesTheCommonStyleToTickedSheets()
        {
            using (Case c = new Case())
            {
                XLWorkbook paper = Case.Workpaper("审定表", "明细表");
                paper.Worksheet("审定表").Cell("C8").Value = 1;
                c.Open(paper);
                object[] listed = null;
                c.Click("button34", form =>
                {
                    CheckedListBox list = (CheckedListBox)form.Controls.Find("clbSheets", true)[0];
                    listed = list.Items.Cast<object>().ToArray();
                    // Index 1 is `审定表`, because the list shows every sheet in workbook order,
                    // catalog included.
                    list.SetItemChecked(1, true);
                    ((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
                });
                Assert.Equal(new object[] { "底稿目录", "审定表", "明细表" }, listed);
                XLWorkbook wb = c.Saved();
                IXLWorksheet ws = wb.Worksheet("审定表");
                // Rows 1–4 of column B are the title area. Rows 1–2 get 14 pt with height 25, row
                // 3 gets 9 pt with height 40, and row 4 gets 9 pt with height 12.
                var expected = new[] { ("宋体", 14, 25), ("宋体", 14, 25), ("宋体", 9, 40), ("宋体", 9, 12) };
                for (int r = 1; r <= 4; r++)
                    Assert.Equal(expected[r - 1], (ws.Cell(r, 2).Style.Font.FontName, (int)ws.Cell(r, 2).Style.Font.FontSize, (int)ws.Row(r).Height));
                // C8 is given a value beforehand so that the body font, Times New Roman 10, has a
                // used cell to land on.
                Assert.Equal(("Times New Roman", 10.0), (ws.Cell("C8").Style.Font.FontName, ws.Cell("C8").Style.Font.FontSize));
                // The unticked sheet keeps its original row height.
                Assert.NotEqual(25, wb.Worksheet("明细表").Row(1).Height);
            }
        }

        [Fact]
        public void Button37PrintsTheWorkbookOnlyWhenTheUserSaysYes()
        {
            using (Case c = new Case())
            {
                c.Open(Case.Workpaper("审定表", "明细表"));
                TextWriter console = Console.Out;
                StringWriter output = new StringWriter();
                Console.SetOut(output);
                try
                {
                    // `MessageAnswer` supplies the reply to the confirmation box; with No, nothing
                    // may reach the captured console.
                    c.MessageAnswer = DialogResult.No;
                    c.Click("button37");
                    Assert.Equal("", output.ToString());
                    c.MessageAnswer = DialogResult.Yes;
                    c.Click("button37");
                }
                finally { Console.SetOut(console); }
                Assert.Equal(new[] { "是否需要打印此工作簿?", "是否需要打印此工作簿?" }, c.Messages);
                // Only the Yes click prints: a single line naming the file and all three sheets in
                // order, while the question was asked both times.
                Assert.Equal("打印: paper.xlsx: 底稿目录, 审定表, 明细表", output.ToString().Trim());
            }
        }
    }
}
