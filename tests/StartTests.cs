/*
 * Checks add-in startup and the catalog buttons. On opening, the host must build the ribbon tab
 * even when the settings file or one of its databases is missing; those failures go to `Log`
 * instead. Button1 rebuilds the catalog from every sheet, hidden ones included, and keeps per-row
 * settings across refreshes. Button45 lists visible sheets only.
 */
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using Xunit;

namespace MiroLin.Tests
{
    public class StartTests
    {
        [Fact]
        public void HostStartsAddInAndButton1ListsEverySheet()
        {
            using (Case c = new Case())
            {
                XLWorkbook wb = Case.Workpaper("审定表", "明细表", "备用");
                // A hidden sheet is still listed by button1, with `否` in column 7.
                wb.Worksheet("备用").Visibility = XLWorksheetVisibility.Hidden;
                // the catalog's last used row lists 备用 with a manual code
                wb.Worksheet("底稿目录").Cell("B9").Clear();
                wb.Worksheet("底稿目录").Cell("C8").Value = "备用";
                wb.Worksheet("底稿目录").Cell("F8").Value = "M-3";
                c.Open(wb);
                Assert.Equal("悦审软件", c.Ribbon.Tabs[0].Label);
                c.Click("button1");
                IXLWorksheet dir = c.Saved().Worksheet("底稿目录");
                Assert.Equal(new[] { "审定表", "明细表", "备用" }, Enumerable.Range(6, 3).Select(r => dir.Cell(r, 3).GetString()));
                // `备用` takes the manual code from column F of the row that already listed it, not
                // a generated `ZA01-03`.
                Assert.Equal(new[] { "ZA01-01", "ZA01-02", "M-3" }, Enumerable.Range(6, 3).Select(r => dir.Cell(r, 4).GetString()));
                Assert.Equal(new[] { "是", "是", "否" }, Enumerable.Range(6, 3).Select(r => dir.Cell(r, 7).GetString()));
                // Each listed name links to cell A1 of its sheet, with the sheet name quoted.
                Assert.Equal("'明细表'!A1", dir.Cell(7, 3).GetHyperlink().InternalAddress);
                // the settings of the first listed row (row 6) survive a refresh
                c.App.ActiveWorkbook.Worksheets["底稿目录"].get_Range("E6").Value = "不编号";
                c.App.ActiveWorkbook.Worksheets["底稿目录"].get_Range("F6").Value = "M-1";
                c.Click("button1");
                dir = c.Saved().Worksheet("底稿目录");
                // Row 6 keeps `不编号` and `M-1` after the refresh, and its column D shows the manual
                // code.
                Assert.Equal(new[] { "M-1", "不编号", "M-1" }, new[] { 4, 5, 6 }.Select(col => dir.Cell(6, col).GetString()));
                // Numbering skips the unnumbered row, so `明细表` on row 7 starts the sequence at
                // `ZA01-01`.
                Assert.Equal("ZA01-01", dir.Cell(7, 4).GetString());
                Assert.Equal("", c.Log);
            }
        }

        [Fact]
        public void Button45ListsOnlyTheVisibleSheets()
        {
            using (Case c = new Case())
            {
                XLWorkbook wb = Case.Workpaper("审定表", "备用", "明细表", "草稿");
                wb.Worksheet("备用").Visibility = XLWorksheetVisibility.Hidden;
                wb.Worksheet("草稿").Visibility = XLWorksheetVisibility.Hidden;
                c.Open(wb);
                c.Click("button45");
                IXLWorksheet dir = c.Saved().Worksheet("底稿目录");
                Assert.Equal(new[] { "审定表", "明细表", "" }, Enumerable.Range(6, 3).Select(r => dir.Cell(r, 3).GetString()));
                Assert.Equal(new[] { "是", "是", "" }, Enumerable.Range(6, 3).Select(r => dir.Cell(r, 7).GetString()));
                // Hidden sheets are left out entirely, so `明细表` moves up to row 7 and takes
                // `ZA01-02`.
                Assert.Equal("ZA01-02", dir.Cell(7, 4).GetString());
            }
        }

        [Fact]
        public void LoadWithoutVsiLogsItAndKeepsTheRibbon()
        {
            using (Case c = new Case())
            {
                // Opening with `vsi: false` is expected to log the missing file and still produce
                // a full ribbon with groups.
                c.Open(Case.Workpaper("审定表"), vsi: false);
                Assert.Contains("未找到文件mirolin.vsi", c.Log);
                Assert.Equal("悦审软件", c.Ribbon.Tabs[0].Label);
                Assert.NotEmpty(c.Ribbon.Tabs[0].Groups);
            }
        }

        [Theory]
        [InlineData(0, "未找到系统库")]
        [InlineData(1, "未找到项目库")]
        [InlineData(4, "未找到账套库")]
        public void LoadLogsAMissingDatabase(int line, string message)
        {
            using (Case c = new Case())
            {
                c.Vsi[line] = Case.Win(Path.Combine(c.Dir, "missing.db"));
                c.Open(Case.Workpaper("审定表"));
                Assert.Contains(message, c.Log);
            }
        }
    }
}
