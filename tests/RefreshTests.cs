/*
 * Exercises the refresh buttons against a fully seeded case and a workpaper holding the named
 * cells each writer fills. Prepared seeds the audit and accounting databases, Paper builds the
 * sheets and sheet-scoped names, and each test clicks a button (or only opens the workbook) and
 * reads back the saved copy. Assertions cover the B3 title bar, QBBSJ report cells, the 审计程序 and
 * risk grids, adjustment text or sheets, which sheets a button touches, and the lock and period
 * refusals.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using Xunit;

namespace MiroLin.Tests
{
    /// <summary>刷新数据: button11 (active sheet), button12 (every sheet), button18 (ticked sheets), Load's auto-refresh.</summary>
    public class RefreshTests
    {
        /// <summary>A case with rows for every writer (report cells, 审计程序, 风险识别, 审定表 adjustments).</summary>
        static Case Prepared()
        {
            Case c = new Case();
            // Report set 报表集A: 资产表 owns tables 10 and 11, and 负债表 owns table 20. The tests read 未审
            // from table 10 or 20 and 审定 from table 11, using column 2 for this year and column 3
            // for last year. For 货币资金 that gives 1234.56, 1000, and audited 1200.
            c.Adt(@"insert into pro_YearMonth values(1,2025,12,'202512'); insert into pro_VsAcctPeriod values(1,1,12);
insert into pro_SSPHBML values(1,'报表集A'); insert into adtb_reporttree values(1,'资产表',10,11),(1,'负债表',20,21);
insert into adtb_Table values(10,1),(11,1),(20,1);
insert into adtb_TableColStyle values(10,1,'索引'),(10,2,'数据'),(10,3,'数据'),(11,1,'索引'),(11,2,'数据'),(20,1,'索引'),(20,2,'数据');
insert into adtb_TableCell values(10,1,2,'2025年12月31日'),(10,1,3,'2024年12月31日'),(10,2,1,'货币资金'),(10,2,2,'1234.56'),
(10,2,3,'1000'),(11,1,2,'2025审定'),(11,2,1,'货币资金'),(11,2,2,'1200'),(20,1,2,'2025年末'),(20,2,1,'短期借款'),(20,2,2,'300');
insert into adtb_ReportItm values(1,'货币资金'); insert into adtb_ReportAssertion values(1,'存在'),(2,'完整性');
insert into adtb_AuditTarget values(1,'A','货币资金是存在的',1),(2,'B','收支完整记录',2);
insert into adtb_AuditTarget_ReportItm values(1,1),(1,2); insert into pro_WorkpaperNote values(1,'备注甲','','关注乙','','');
insert into adtb_AuditMethodType values(1,3),(2,4); insert into adtb_AuditMethod_Target values(1,1),(3,1),(3,2),(4,2);
insert into adtb_AuditMethod values(1,1,1,1,'监盘库存现金'),(2,1,1,0,'未选程序'),(3,1,2,1,'函证银行存款'),(4,1,2,1,'检查截止');
insert into pro_Report_FlowRiskEvaluate values('货币资金','高','是','实质性程序为主');
insert into adtb_BusinessProcesses values(1,0,'资金循环'),(2,1,'付款');
insert into pro_FlowRiskEvaluate values(1,2,'资金被挪用','高','否','中','是'); insert into pro_ReportName_FlowRiskEvaluate values(5,1,'货币资金');
insert into pro_ReportName_ReportAssertion values(5,'存在/发生'),(5,'截止');
insert into pro_ContrlEvaluate values(7,'防止挪用','授权审批','大额付款需审批','是','是','是'),(8,'准确记账','复核','月末复核','是','否','是');
insert into pro_contrlEvaluate_FlowRiskEvaluate values(7,1),(8,1); insert into pro_ControlSampleTake values(7,1),(8,0);
insert into pro_ZXAdjust values(1,1,2025,'重分类调整','列报重分类','同意调整'),(2,1,2024,'审计调整','上年','同意调整');
insert into pro_Credititem(ZXAdjustID,rid,Subject,Item,Debit,Credit) values(1,1,1001,'',500,0),(1,1,2202,'',0,500),(2,1,1001,'',9,0)");
            // Subjects 1001 and 2202 give the names shown with the adjustment entries. Adjustment
            // 1 (2025) has two entries of 500; adjustment 2 (2024) has a single 9 that never
            // appears.
            c.Act("insert into bd_subject(subjectid,subcode,name,allsubname) values(1001,'1001','库存现金','库存现金'),(2202,'2202','应付账款','应付账款')");
            return c;
        }

        /// <summary>A workpaper with the sheets and the names the writers fill (sheet-scoped, as the templates have them).</summary>
        static XLWorkbook Paper(params string[] more)
        {
            // The first sheet Workpaper creates (底稿目录 in the sheet list asserted below) is
            // skipped. Only the content sheets get a merged B3:H3 info bar with a comment.
            XLWorkbook wb = Case.Workpaper(new[] { "审定表", "审计程序", "风险识别及测试情况" }.Concat(more).ToArray());
            foreach (IXLWorksheet ws in wb.Worksheets.Skip(1))
            {
                ws.Range("B3:H3").Merge();
                ws.Cell("B3").CreateComment().AddText("信息栏");
            }
            // AdjustInfo001 and AdjustInfo002 take adjustment text, DGSX takes the numbered notes,
            // and B10 gets a QBBSJ comment for this year's audited 货币资金.
            Names(wb.Worksheet("审定表"), "AdjustInfo001 B20", "AdjustInfo002 B21", "DGSX B22");
            wb.Worksheet("审定表").Cell("B10").CreateComment().AddText("QBBSJ(审定,报表集A,资产表,货币资金,本年)");
            Names(wb.Worksheet("审计程序"), "sjmb D5", "DGSX B14", "Grid001 B16", "Grid002 B20", "Grid003 B22", "Grid004 B24");
            // A stale procedure in B18, inside the Grid001 block, which the refresh must remove.
            wb.Worksheet("审计程序").Cell("B18").Value = "旧程序";
            Names(wb.Worksheet("风险识别及测试情况"), "TestReportName C5", "TestRiskEvaluateLevel C6", "TestIsContrltest C7",
                "TestAuditPlan C8", "Test001 B10", "Test002 B12", "Test003 B14", "Test004 B16");
            return wb;
        }

        static void Names(IXLWorksheet ws, params string[] names)
        {
            // Each entry is "name address"; the name is added to the sheet's own names with a
            // quoted sheet reference such as '审定表'!B20.
            foreach (string n in names) ws.DefinedNames.Add(n.Split(' ')[0], "'" + ws.Name + "'!" + n.Split(' ')[1]);
        }

        static string Row(IXLWorksheet ws, int row, string from, string to)
        {
            // Joins the cells of one row from column from to column to with |, so empty cells show
            // as adjacent bars.
            return string.Join("|", ws.Range(from + row + ":" + to + row).Cells().Select(x => x.GetString()));
        }

        [Fact]
        public void Button11WritesTitleAndReportCellsOfTheActiveSheetOnly()
        {
            using (Case c = Prepared())
            {
                c.Open(Paper());
                c.Sheet("审定表");
                c.Click("button11");
                XLWorkbook wb = c.Saved();
                string title = wb.Worksheet("审定表").Cell("B3").GetString();
                // The title is one text with labelled parts: unit, preparer and date, report
                // cut-off day, reviewer and date, and the sheet name after 项  目.
                foreach (string part in new[] { "被审计单位：悦审测试有限公司", "编制：王会计", "日期：2026年01月10日", "报表截止日：2025年12月31日",
                    "复核：张经理", "日期：2026年01月11日", "项  目：审定表" })
                    Assert.Contains(part, title);
                // QBBSJ(审定,报表集A,资产表,货币资金,本年) reads table 11, row 货币资金, column 2, giving 1200.
                Assert.Equal(1200, wb.Worksheet("审定表").Cell("B10").GetDouble());
                // Only the active sheet is touched, so 审计程序's info bar stays empty.
                Assert.Equal("", wb.Worksheet("审计程序").Cell("B3").GetString());
                Assert.Equal("", c.Log);
            }
        }

        [Fact]
        public void Button11OnAuditProcedureSheetWritesTargetsNotesAndMethodGrids()
        {
            using (Case c = Prepared())
            {
                c.Open(Paper());
                c.Sheet("审计程序");
                c.Click("button11");
                IXLWorksheet ws = c.Saved().Worksheet("审计程序");
                // sjmb at D5 spreads targets across D to F: codes on row 5 and their assertions on
                // row 6. Below that comes one row per target with its description and a tick under
                // each linked assertion (A under 存在, B under 完整性).
                Assert.Equal("A|B|", Row(ws, 5, "D", "F"));
                Assert.Equal("存在|完整性|", Row(ws, 6, "D", "F"));
                Assert.Equal("A|货币资金是存在的|√||", Row(ws, 7, "B", "F"));
                Assert.Equal("B|收支完整记录||√|", Row(ws, 8, "B", "F"));
                Assert.Equal("一、底稿备注：\n备注甲\n二、提请关注事项：\n关注乙\n", ws.Cell("B14").GetString());
                // Selected method 1 lands under Grid001 at row 17. Method 2, whose fourth value is
                // 0, is left out.
                Assert.Equal("A|监盘库存现金", Row(ws, 17, "B", "C"));
                // After the rewrite the grids sit back to back. Grid002 moves from 20 to 18,
                // Grid003 from 22 to 20, and Grid004 from 24 to 23, because Grid003 gets two
                // method rows.
                Assert.Equal(new[] { 18, 20, 23 }, new[] { "Grid002", "Grid003", "Grid004" }.Select(n => ws.DefinedName(n).Ranges.Single().FirstRow().RowNumber()));
                // A method linked to several targets lists their codes together: method 3 links
                // targets 1 and 2, giving AB.
                Assert.Equal("AB|函证银行存款", Row(ws, 21, "B", "C"));
                Assert.Equal("B|检查截止", Row(ws, 22, "B", "C"));
                // 旧程序 must be gone from the whole sheet, not only from row 18.
                Assert.DoesNotContain(ws.CellsUsed(), x => x.GetString() == "旧程序");
            }
        }

        [Fact]
        public void Button11OnRiskSheetWritesTestCellsAndGrids()
        {
            using (Case c = Prepared())
            {
                c.Open(Paper());
                c.Sheet("风险识别及测试情况");
                c.Click("button11");
                IXLWorksheet ws = c.Saved().Worksheet("风险识别及测试情况");
                // C5 to C8 come straight from the single pro_Report_FlowRiskEvaluate row.
                Assert.Equal("货币资金|高|是|实质性程序为主", string.Join("|", Enumerable.Range(5, 4).Select(r => ws.Cell(r, 3).GetString())));
                // The risk row under Test001 holds the risk text and a tick under each assertion
                // of report 5 (存在/发生 in C, 截止 in H). It also holds the process as parent-child
                // names (资金循环-付款) and the four risk values.
                Assert.Equal("资金被挪用|√|||||√|||资金循环-付款|高|否|中|是", Row(ws, 11, "B", "O"));
                // One row per control of the risk, numbered from 1. Control 7, with all three
                // flags 是, reads 有效; control 8, with a 否, reads 无效. The last column matches
                // pro_ControlSampleTake (1 gives 是, 0 gives 否).
                Assert.Equal("资金被挪用|1|防止挪用||授权审批||大额付款需审批||是|是|是|有效|是", Row(ws, 15, "B", "N"));
                Assert.Equal("资金被挪用|2|准确记账||复核||月末复核||是|否|是|无效|否", Row(ws, 16, "B", "N"));
                // Control text cells are merged with their blank neighbour, so D15 is merged.
                Assert.True(ws.Cell("D15").IsMerged());
                // The two control rows after Test003 at 14 push Test004 from 16 to 17.
                Assert.Equal(17, ws.DefinedName("Test004").Ranges.Single().FirstRow().RowNumber());
            }
        }

        [Fact]
        public void Button11OnAuditedSheetWritesFewAdjustmentsIntoAdjustInfo()
        {
            using (Case c = Prepared())
            {
                c.Open(Paper());
                c.Sheet("审定表");
                c.Click("button11");
                IXLWorksheet ws = c.Saved().Worksheet("审定表");
                // Here the 2025 adjustment is written as text, one line per entry with 借 or 贷, the
                // subject name and the amount to two decimals. The 2024 adjustment is left out.
                Assert.Equal("重分类调整         调整原因：列报重分类         借： 库存现金          500.00\n"
                    + "重分类调整         调整原因：列报重分类         贷： 应付账款          500.00\n", ws.Cell("B20").GetString());
                // Both entries fit in AdjustInfo001, so AdjustInfo002 stays empty.
                Assert.Equal("", ws.Cell("B21").GetString());
                Assert.Equal("一、底稿备注：\n备注甲\n二、提请关注事项：\n关注乙\n", ws.Cell("B22").GetString());
            }
        }

        [Fact]
        public void AdjustmentsAtAdjustNumGoIntoACopiedAdjustSheetReplacingAnOlderOne()
        {
            using (Case c = Prepared())
            {
                // With AdjustNum set to 2, the two 2025 entries go to a sheet copied from the
                // 审计调整.xlsx template under ModelData instead of into text.
                c.Sys("insert into sys_params values('AdjustNum','2')");
                Directory.CreateDirectory(Path.Combine(c.Dir, "ModelData", "EXCEL导入模板"));
                XLWorkbook tpl = new XLWorkbook();
                IXLWorksheet t = tpl.AddWorksheet("审计调整");
                t.Cell("A1").Value = "审计调整分录";
                Names(t, "Adjust001 B3", "Adjust002 B5");
                tpl.SaveAs(Path.Combine(c.Dir, "ModelData", "EXCEL导入模板", "审计调整.xlsx"));
                XLWorkbook paper = Paper("审计调整(2025)");
                // An older 审计调整(2025) sheet, marked 旧, must be replaced rather than kept alongside
                // the copy.
                paper.Worksheet("审计调整(2025)").Cell("A1").Value = "旧";
                c.Open(paper);
                c.Sheet("审定表");
                c.Click("button11");
                XLWorkbook wb = c.Saved();
                // The copy sits right after 审定表, although the old sheet had been added last.
                Assert.Equal(new[] { "底稿目录", "审定表", "审计调整(2025)", "审计程序", "风险识别及测试情况" }, wb.Worksheets.Select(w => w.Name));
                IXLWorksheet adj = wb.Worksheet("审计调整(2025)");
                Assert.Equal("审计调整分录", adj.Cell("A1").GetString());
                // One row per entry from Adjust001: the adjustment number on its first row only,
                // then year, type, reason, subject code and name, a blank, debit and credit.
                Assert.Equal("1|2025|重分类调整|列报重分类|1001|库存现金||500|0", Row(adj, 4, "B", "J"));
                Assert.Equal("|2025|重分类调整|列报重分类|2202|应付账款||0|500", Row(adj, 5, "B", "J"));
                // The two entry rows at 4 and 5 push Adjust002 from 5 to 6.
                Assert.Equal(6, adj.DefinedName("Adjust002").Ranges.Single().FirstRow().RowNumber());
                IXLCell info = wb.Worksheet("审定表").Cell("B20");
                // AdjustInfo001 then holds only the sheet name, as a link to that sheet's A1.
                Assert.Equal("审计调整索引号：审计调整(2025)", info.GetString());
                Assert.Equal("'审计调整(2025)'!A1", info.GetHyperlink().InternalAddress);
            }
        }

        [Fact]
        public void Button12RefreshesEverySheetAndActivatesTheAuditedSheet()
        {
            using (Case c = Prepared())
            {
                c.Open(Paper());
                c.Sheet("审计程序");
                c.Click("button12");
                XLWorkbook wb = c.Saved();
                // button12 leaves 审定表 active even though 审计程序 was active when it was clicked.
                Assert.Equal("审定表", wb.Worksheets.Single(w => w.TabActive).Name);
                // Index numbers differ by sheet: 审定表 shows ZA01-01, and the risk sheet shows ZA01
                // followed by a space.
                Assert.Contains("索引号：ZA01-01", wb.Worksheet("审定表").Cell("B3").GetString());
                Assert.Contains("索引号：ZA01 ", wb.Worksheet("风险识别及测试情况").Cell("B3").GetString());
                Assert.Equal(1200, wb.Worksheet("审定表").Cell("B10").GetDouble());
                Assert.StartsWith("重分类调整", wb.Worksheet("审定表").Cell("B20").GetString());
                Assert.Equal("A|监盘库存现金", Row(wb.Worksheet("审计程序"), 17, "B", "C"));
                Assert.Equal("货币资金", wb.Worksheet("风险识别及测试情况").Cell("C5").GetString());
                Assert.Equal("", c.Log);
            }
        }

        [Fact]
        public void Button18RefreshesTheTickedSheet()
        {
            using (Case c = Prepared())
            {
                c.Open(Paper());
                c.Click("button18", f =>
                {
                    // The window has one CheckedListBox of sheet names and one 确定 button; only
                    // 审计程序 is ticked.
                    CheckedListBox list = f.Controls.OfType<CheckedListBox>().Single();
                    list.SetItemChecked(list.Items.IndexOf("审计程序"), true);
                    f.Controls.OfType<Button>().Single(b => b.Text == "确定").PerformClick();
                });
                XLWorkbook wb = c.Saved();
                Assert.Equal("A|监盘库存现金", Row(wb.Worksheet("审计程序"), 17, "B", "C"));
                Assert.Contains("项  目：审计程序", wb.Worksheet("审计程序").Cell("B3").GetString());
                // The unticked 审定表 keeps an empty info bar.
                Assert.Equal("", wb.Worksheet("审定表").Cell("B3").GetString());
            }
        }

        [Fact]
        public void LoadRefreshesAnUnrefreshedWorkpaperWhenAutoRefreshIsOn()
        {
            using (Case c = Prepared())
            {
                // With AutoRefresh at 1, Open alone must refresh the workpaper; no button is
                // clicked before B10 is checked.
                c.Sys("update sys_params set value='1' where key='AutoRefresh'");
                c.Open(Paper());
                Assert.Equal(1200, c.Saved().Worksheet("审定表").Cell("B10").GetDouble());
            }
        }

        [Fact]
        public void ALockedWorkpaperIsNotRefreshed()
        {
            using (Case c = Prepared())
            {
                c.Adt("update adtb_WorkPaper set lock=1");
                c.Open(Paper());
                c.Sheet("审定表");
                c.Click("button11");
                c.Click("button12");
                // button11 and button12 refuse a locked workpaper with different texts, and
                // neither writes the info bar.
                Assert.Equal(new[] { "本工作底稿已被锁定,无法刷新！如需刷新，请在底稿工作平台中解锁后再刷新！", "本工作底稿已锁定,无法刷新！" }, c.Messages);
                Assert.Equal("", c.Saved().Worksheet("审定表").Cell("B3").GetString());
            }
        }

        [Fact]
        public void ReportCellCommentsAreParsedAndMissingReportsOrItemsShowTheirMessage()
        {
            using (Case c = Prepared())
            {
                XLWorkbook paper = Case.Workpaper("报表", "上年报表");
                // Six comments: one with an author prefix before a line break, one with full-width
                // brackets and commas asking for 上年, and one naming 资产负债表 for 短期借款. Then a missing
                // report, a missing item, and one without the period argument.
                string[] comments =
                {
                    "张三:\nQBBSJ(未审,报表集A,资产负债表,货币资金,本年)", "QBBSJ（未审，报表集A，资产表，货币资金，上年）",
                    "QBBSJ(未审,报表集A,资产负债表,短期借款,本年)", "QBBSJ(未审,报表集A,利润表,营业收入,本年)",
                    "QBBSJ(未审,报表集A,资产表,应收账款,本年)", "QBBSJ(未审,报表集A,资产表,货币资金)",
                };
                for (int i = 0; i < comments.Length; i++) paper.Worksheet("报表").Cell(5 + i, 2).CreateComment().AddText(comments[i]);
                // A1 holding 2023 sets this sheet's year, but the project period covers 2025 only.
                // Its comment is therefore refused with one message, and B5 is left empty.
                paper.Worksheet("上年报表").Cell("A1").Value = 2023;
                paper.Worksheet("上年报表").Cell("B5").CreateComment().AddText("QBBSJ(未审,报表集A,资产表,货币资金,本年)");
                c.Open(paper);
                c.Sheet("报表");
                c.Click("button11");
                c.Sheet("上年报表");
                c.Click("button11");
                XLWorkbook wb = c.Saved();
                // Expected values in comment order: 1234.56 and 300 via 资产负债表 (answered from 资产表
                // and 负债表), 1000 for 上年, the two not-found texts written into their cells, and
                // nothing for the comment lacking its period.
                Assert.Equal(new[] { "1234.56", "1000", "300", "未找到对应报表:报表集A-利润表", "未找到对应项目:应收账款", "" },
                    Enumerable.Range(5, 6).Select(r => wb.Worksheet("报表").Cell(r, 2).GetString()));
                Assert.Equal(new[] { "项目期间不包含目标年度：2023" }, c.Messages);
                Assert.Equal("", wb.Worksheet("上年报表").Cell("B5").GetString());
            }
        }
    }
}
