/*
 * Tests the 列取数 comments that button11 reads: Data seeds the account database of a Case, Refresh
 * puts comments on 明细表, clicks the button and returns the saved sheet, and Rows turns a block of
 * cells into strings to compare. Amounts are stored in fen and expected in yuan, so 1000000 comes
 * out as 10000. CheckFormat and GetActSubs_ofCode_SDB are also called directly on the GetData_col
 * instance. Tests run one at a time because they share that instance and the ribbon's static
 * paths.
 */
using System.Linq;
using ClosedXML.Excel;
using MiroLin.LORVALIA;
using Xunit;

namespace MiroLin.Tests
{
    /// <summary>列取数 through button11 on a case with 1002 银行存款 (child 1002.01 工商银行) and 1122 应收账款 (客户 甲公司, 乙公司).</summary>
    public class ColumnDataTests
    {
        /// <summary>
        /// Subject 1 (1002) has child 2 (1002.01); subject 3 (1122) has the 客户 items 甲公司 (1) and
        /// 乙公司 (2); voucher -2 holds the openings and vouchers 1 to 3 fall in periods 1 to 3.
        /// </summary>
        static Case Data()
        {
            Case c = new Case();
            c.Sys("insert into sub_subtype values(1,1); insert into sub_subject values(101,0,1,'1002','银行存款',1,1),(102,0,1,'1122','应收账款',1,1)");
            // The '\acct' folder and act.db match where Case places ActDb.
            c.Adt("insert into pro_DBAcct values(1,'act.db','\\acct','2025')");
            c.Adt("insert into pro_YearMonth values(1,2025,1,'202501'),(2,2025,2,'202502'),(3,2025,3,'202503'); insert into pro_VsAcctPeriod values(1,1,1),(2,1,2),(3,1,3)");
            c.Act("insert into bd_params values(301,'2025'),(302,'1'),(579,'1'); insert into BD_Period values(1,2025,1,202501),(2,2025,2,202502),(3,2025,3,202503)");
            c.Act("insert into bd_subject(subjectid,subcode,name,allsubname,isdebit,isdetail,sclevels,isitem,dsubid,isglf) values(1,'1002','银行存款','银行存款',1,0,1,0,101,0),"
                + "(2,'1002.01','工商银行','银行存款 - 工商银行',1,1,2,0,101,0),(3,'1122','应收账款','应收账款',1,1,1,1,102,0)");
            c.Act("insert into bd_sub_class values(3,1,1); insert into bd_classtype values(1,'客户'); insert into bd_classContent values(1,1,'甲公司',1,'母公司'),(2,1,'乙公司',0,null)");
            c.Act("insert into bd_credType values(1,'记'); insert into bd_money values(1,'人民币'); insert into bd_cred values(-2,0,null,null,null),(1,1,1,'1','2025-01-10'),(2,2,1,'2','2025-02-15'),(3,3,1,'3','2025-03-20')");
            // amounts in fen: openings (credid -2), Jan 借应收/贷银行 2000, Feb 借银行/贷应收 1500, Mar 800
            c.Act("insert into bd_creditem(itemid,credid,subjectid,moneyid,brief,debit,credit,isitem) values(1,-2,2,1,'期初',1000000,0,0),(2,-2,3,1,'期初',300000,0,1),(3,-2,3,1,'期初',200000,0,1),"
                + "(4,1,3,1,'代垫款',200000,0,1),(5,1,2,1,'代垫款',0,200000,0),(6,2,2,1,'收回货款',150000,0,0),(7,2,3,1,'收回货款',0,150000,1),(8,3,2,1,'收回货款',80000,0,0),(9,3,3,1,'收回货款',0,80000,1)");
            // Openings 2 and 3 go to 甲公司 and 乙公司, and entries 4, 7 and 9 to 甲公司.
            c.Act("insert into bd_creditem_class values(2,3,1,1),(3,3,1,2),(4,3,1,1),(7,3,1,1),(9,3,1,1); insert into BD_CheckCred values(2,3),(3,2)");
            return c;
        }

        /// <summary>Puts each comment on its cell of sheet 明细表, clicks button11 and returns the saved sheet.</summary>
        static IXLWorksheet Refresh(Case c, params string[] cellsAndComments)
        {
            XLWorkbook wb = Case.Workpaper("明细表");
            // Arguments come in pairs, cell then comment text, so their count must be even.
            for (int i = 0; i < cellsAndComments.Length; i += 2)
                wb.Worksheet("明细表").Cell(cellsAndComments[i]).CreateComment().AddText(cellsAndComments[i + 1]);
            c.Open(wb);
            c.Sheet("明细表");
            c.Click("button11");
            return c.Saved().Worksheet("明细表");
        }

        static string[] Rows(IXLWorksheet ws, int row, int rows, int col, int cols)
        {
            // Each row becomes its cells joined by '|', so an empty row is only separators; the
            // last expected row in each test checks that nothing spills below the data.
            return Enumerable.Range(row, rows).Select(r => string.Join("|", Enumerable.Range(col, cols).Select(k => ws.Cell(r, k).GetString()))).ToArray();
        }

        [Fact]
        public void ShenDingBiaoGivesBalancesAdjustmentsAgingRelatedPartyAndMonths()
        {
            using (Case c = Data())
            {
                // 1122 has a credit adjustment of 20000 fen, which the debit subject shows as -200
                // in 期末账项调整.
                c.Adt("insert into pro_AuditBalance(year,subid,subcode,subname,isdebit,levels,isdetail,isitem,istz,NCSDS,QMZXTZJF,QMZXTZDF,QMSDS) values"
                    + "(2025,1,'1002','银行存款',1,1,0,0,0,1000000,0,0,1030000),(2025,2,'1002.01','银行存款 - 工商银行',1,2,1,0,0,1000000,0,0,1030000),(2025,3,'1122','应收账款',1,1,1,1,0,500000,0,20000,450000)");
                c.Adt("insert into pro_AuditBalance_ast(year,subid,asttypeid,astid,asttype,astname,isdebit,NCSDS,QMZXTZJF,QMZXTZDF,QMSDS) values(2025,3,1,1,'客户','甲公司',1,300000,0,20000,250000),(2025,3,1,2,'客户','乙公司',1,200000,0,0,200000)");
                // pro_ZhangLing amounts come out unchanged (Year1 4000 gives 4000), unlike the
                // balance columns that are divided by 100.
                c.Adt("insert into pro_ZhangLing(actid,adtyear,dtype,isqm,subid,asttypeid,astid,EBal,Year1,Year2) values(1,2025,0,1,3,null,null,4500,4000,500),(1,2025,0,1,3,1,1,2500,2500,0)");
                IXLWorksheet ws = Refresh(c, "B5", "列取数(表名=审定表,列名=\"科目编号,科目名称,方向,期初审定数,期末账项调整,期末审定数,账龄1年以内,是否关联方,关联方属性,上级科目,1月发生额,2月发生额\","
                    + "科目=\"银行存款,应收账款\",级次=本级及下级,年度=本年,发生额=是)");
                Assert.Equal(new[] {
                    "1002|银行存款|借|10000|0|10300||非关联方|||0|1500",
                    "1002.01|工商银行|借|10000|0|10300||非关联方||银行存款|0|1500",
                    "1122|应收账款|借|5000|-200|4500|4000|非关联方|||2000|0",
                    "1122|甲公司|借|3000|-200|2500|2500|关联方|母公司|应收账款|2000|0",
                    "1122|乙公司|借|2000|0|2000||非关联方||应收账款||",
                    "|||||||||||" }, Rows(ws, 5, 6, 2, 12));
            }
        }

        [Fact]
        public void ShenDingBiaoZeroFilterJudgesEachAuxiliaryAndAdjustmentRowByItsOwnValues()
        {
            using (Case c = Data())
            {
                // The subject row is kept although the filter is on; each auxiliary and adjustment
                // row below is judged by its own amounts.
                c.Adt("insert into pro_AuditBalance(year,subid,subcode,subname,isdebit,levels,isdetail,isitem,istz,NCSDS,QMSDS) values(2025,3,'1122','应收账款',1,1,1,1,1,500000,450000)");
                c.Adt("insert into pro_AuditBalance_ast(year,subid,asttypeid,astid,asttype,astname,isdebit,NCSDS,QMSDS) values(2025,3,1,1,'客户','甲公司',1,300000,250000),(2025,3,1,2,'客户','乙公司',1,0,0)");
                c.Adt("insert into pro_AuditBalance_tz(year,subid,asttypeid,astid,astname,isdebit,NCSDS,QMSDS) values(2025,3,1,3,'丙公司',1,0,10000),(2025,3,1,4,'丁公司',1,0,0)");
                IXLWorksheet ws = Refresh(c, "B5", "列取数(表名=审定表,列名=\"科目编号,科目名称,期初审定数,期末审定数\",科目=应收账款,级次=本级及下级,年度=本年,零值过滤=是)");
                // 乙公司 and 丁公司 are 0 at both ends and dropped; 丙公司 stays because it closes at 10000
                // fen, shown as 100.
                Assert.Equal(new[] { "1122|应收账款|5000|4500", "1122|甲公司|3000|2500", "1122|丙公司|0|100", "|||" }, Rows(ws, 5, 4, 2, 4));
            }
        }

        [Fact]
        public void YuErBiaoGivesPeriodBalancesPerSubjectAndAuxItemAndInsertsRowsDownToEnd()
        {
            using (Case c = Data())
            {
                // H2 traces as 5000 opening plus 2000 debit in period 1, minus 1500 and 800
                // credits in periods 2 and 3, giving 4700.
                IXLWorksheet ws = Refresh(c, "H2", "列取数(表名=余额表,列名=期末余额借方,科目=应收账款,级次=本级,月份=1-3,年度=本年)",
                    "B5", "列取数(表名=余额表,列名=\"科目编号,科目名称,方向,期初余额借方,本期发生借方,本期发生贷方,本年累计借方,本年累计贷方,期末余额借方\","
                    + "科目=\"银行存款,应收账款\",级次=本级及下级,月份=2-3,年度=本年,自动插行=是)", "A9", "END");
                Assert.Equal("4700", ws.Cell("H2").GetString());
                // For periods 2 to 3 the bank opens at 10000 - 2000 = 8000 and takes 1500 + 800 =
                // 2300 in debits; the year totals still include the period 1 credit of 2000.
                Assert.Equal(new[] {
                    "1002|银行存款|借|8000|2300|0|2300|2000|10300",
                    "1002.01|工商银行|借|8000|2300|0|2300|2000|10300",
                    "1122|应收账款|借|7000|0|2300|2000|2300|4700",
                    "1122|甲公司|借|5000|0|2300|2000|2300|2700",
                    "1122|乙公司|借|2000|0|0|0|0|2000",
                    "||||||||" }, Rows(ws, 5, 6, 2, 9));
                // The END comment that marked A9 ends up on A11, showing rows were inserted above
                // it as the data grew.
                Assert.Equal("END", ws.Cell("A11").GetComment().Text);
            }
        }

        [Fact]
        public void ChouPingLieBiaoGivesEntriesOfCheckedVouchersWithPeerSubjectAndBadCommentWritesItsReason()
        {
            using (Case c = Data())
            {
                // Sets the singleton's private dt_AllCreditem field to null before the click,
                // dropping whatever an earlier test in this process left in it.
                typeof(GetData_col).GetField("dt_AllCreditem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(GetData_col.GetInstance(), null);
                IXLWorksheet ws = Refresh(c, "B2", "列取数(表名=余额,列名=科目编号)", "B5", "列取数(表名=抽凭列表,列名=\"日期,会计期间,凭证字号,摘要,科目编码,科目名称,借方,贷方,对方科目\","
                    + "科目=应收账款,级次=本级及下级,月份=1-3,年度=本年)");
                // The bad comment in B2 leaves its reason in the cell while the B5 comment still
                // fills its rows.
                Assert.Equal("未找到报表\"余额\"", ws.Cell("B2").GetString());
                // Only the 应收账款 entry of voucher 2 comes back, with its peer bank subject written
                // as code-name followed by ';'.
                Assert.Equal(new[] { "2025-02-15|2025-2|记-2|收回货款|1122|应收账款|0|1500|1002.01-银行存款 - 工商银行;", "||||||||" }, Rows(ws, 5, 2, 2, 9));
            }
        }

        [Fact]
        public void XunZhengHanGivesConfirmationsOfTheYearAndTypeSwappedWithHeader()
        {
            using (Case c = Data())
            {
                c.Adt("insert into adtb_ConfirmationType values(1,'银行询证函'),(2,'往来询证函')");
                c.Adt("insert into pro_XZHdetail(CfmTypeID,shxz,Kmmc,Xzhbh,Bxzdw,Jcrq,Zmje) values(1,'是','工商银行','YH-002','工商银行北京分行','2025-12-31',10300),"
                    + "(1,'是','银行存款','YH-001','建设银行','2025-12-31',0),(1,'是','银行存款','YH-000','建设银行','2024-12-31',0),(1,'否','银行存款','YH-003','农业银行','2025-12-31',0),"
                    + "(2,'是','应收账款','WL-001','甲公司','2025-12-31',4500)");
                IXLWorksheet ws = Refresh(c, "B5", "列取数(表名=询证函汇总表,列名=\"序号,询证函编号,被询证单位,账面金额\",科目=银行存款,级次=本级及下级,年度=本年,"
                    + "询证函类型=银行询证函,交换行列=是,插入表头=是)");
                // YH-000 is of another year, YH-003 is marked 否 and WL-001 is of the other type,
                // so two bank letters remain; with swapping the column names run down column B and
                // each letter fills a column.
                Assert.Equal(new[] { "序号|1|2|", "询证函编号|YH-001|YH-002|", "被询证单位|建设银行|工商银行北京分行|", "账面金额|0|10300|", "|||" }, Rows(ws, 5, 5, 2, 4));
            }
        }

        [Theory]
        [InlineData("列取数(表名=审定表,列名=\"科目编号)", "'\"'不对应")]
        [InlineData("列取数(表名=审定表,科目=银行存款)", "请指定列名！")]
        [InlineData("列取数(表名=余额表,列名=科目编号,月份=一-3)", "无法识别的\"月份\"格式:一")]
        [InlineData("列取数(表名=余额,列名=科目编号)", "未找到报表\"余额\"")]
        [InlineData("列取数(表名=审定表,列名=科目编号,年度=明年)", "无法识别\"明年\"")]
        public void CheckFormatGivesTheReasonACommentCannotBeRead(string comment, string reason)
        {
            string msg;
            // Called with no Case and no click: msg alone carries the reason a comment is
            // rejected.
            GetData_col.GetInstance().CheckFormat(comment, 2025, null, out msg);
            Assert.Equal(reason, msg);
        }

        [Theory]
        [InlineData("本级", "1002,1122", "")]
        [InlineData("本级及下级", "1002,1002.01,1122", "1122")]
        [InlineData("下级", "1002.01", "1122")]
        [InlineData("末级", "1002.01", "1122")]
        public void JiCiSelectsTheSubjectsOfTheAuditedBalance(string jici, string subjects, string astSubjects)
        {
            using (Case c = Data())
            {
                // No ribbon is loaded here, so the static database paths and InitParams are set
                // before querying directly.
                RibbonMiroLin.dbPathAdt = Case.Win(c.AdtDb);
                RibbonMiroLin.dbPathServer = Case.Win(c.SysDb);
                frm_ExcelGetData_Col.InitParams();
                model_colGetData_Where sp = new model_colGetData_Where { year = 2025, SubNames = new[] { "银行存款", "应收账款" }, JiCi = jici };
                string msg;
                Assert.Equal(subjects, string.Join(",", GetData_col.GetInstance().GetActSubs_ofCode_SDB(sp, out msg).Select(s => s.Subcode)));
                Assert.Equal("OK", msg);
                // list_SelSub_ast gets 1122 for every level except 本级, where it stays empty.
                Assert.Equal(astSubjects, string.Join(",", sp.list_SelSub_ast.Select(s => s.Subcode)));
            }
        }
    }
}
