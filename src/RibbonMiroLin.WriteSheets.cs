/*
 * Fills the cells of an audit workpaper's Excel sheets from database rows found by a workpaper
 * code. Three public writers each serve one sheet layout. One writes audit targets with their
 * assertions, the workpaper notes and two audit-method grids. One writes the flow-level risk
 * evaluation, assertion ticks and control tests. One writes the approved audit adjustments for a
 * year, either as text in two named cells or, at or above a configured count, on a copied template
 * sheet that the current sheet links to. The writers quote the code through EscapeSqlValue before
 * formatting it into SQL. They write through WriteTextValue and the grid helpers, collect the
 * error text those return, and prefix any non-empty result with the sheet name.
 */
namespace MiroLin
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using Microsoft.Office.Tools.Ribbon;
    using System.Windows.Forms;
    using WinFormBDControl;
    using MiroLinPlugIn.Help;
    using Microsoft.Office.Interop.Excel;
    using System.Text;
    using DataTable = System.Data.DataTable;

    public partial class RibbonMiroLin
    {
        /// <summary>
        /// Anchors on the named cell "sjmb": audit targets go in a header row and a list below it,
        /// then the notes go to DGSX, then up to two method grids are written. Errors are returned
        /// as text.
        /// </summary>
        public static string WriteSheetSJCX(Worksheet nowSheet, string WorkPaperCode)
        {
            string errRet = "";

            string sql = "";
            Range nowRange;
            int sjmbRow, sjmbColumn;
            string curCol;
            DataTable dt;
            int minCol;
            // Any exception in this block, including a workbook without the "sjmb" name, is
            // reduced to one message, and the audit-method part below still runs.
            try
            {
                //取起始行列
                nowRange = nowSheet.get_Range("sjmb");
                sjmbRow = nowRange.Row;
                sjmbColumn = nowRange.Column;

                //多列
                sql = @"select C.code,C.content,D.name from adtb_WorkPaper A
left outer join adtb_AuditTarget_ReportItm B on A.rid=B.rid
left outer join adtb_AuditTarget C on B.atid=C.id
left outer join adtb_ReportAssertion D on C.AssertionId=D.id
where A.WorkPaperCode='{0}' order by C.code limit 6";
                // The query returns at most six targets, ordered by code, so every index used
                // below stays within six rows.
                dt = DbHelper.GetDbDataTable(string.Format(sql, EscapeSqlValue(WorkPaperCode)), dbPathAdt);
                if (dt != null && dt.Rows.Count > 0)
                {
                    //先清空原样式
                    //取审计标识行数，并取最大值：最小5
                    minCol = 5; //最小5行
                    // The number of columns to clear is the row count with a floor of 5. Because
                    // of the limit in the query it is always 5 or 6.
                    if (dt.Rows.Count > 5)
                    {
                        minCol = dt.Rows.Count;
                    }
                    for (int i = 0; i < minCol; i++)
                    {
                        // Turns a 1-based column number into a single letter by adding 64, e.g.
                        // column 4 plus i=1 gives 69, which is 'E'.
                        curCol = ((char)(sjmbColumn + i + 64)).ToString();
                        // Clears this column from the sjmb row down to row 13 inclusive, so values
                        // from an earlier run do not survive.
                        for (int j = sjmbRow; j < 14; j++)
                        {
                            nowRange = nowSheet.get_Range(curCol + j);
                            nowRange.set_Value(Type.Missing, null);
                        }
                        // Also clears the cell two columns left of sjmb in list row sjmbRow+2+i,
                        // where the target code is written below.
                        nowRange = nowSheet.get_Range(((char)(sjmbColumn - 2 + 64)).ToString() + (sjmbRow + 2 + i));
                        nowRange.set_Value(Type.Missing, null);
                    }

                    //写值
                    int minRow = dt.Rows.Count;
                    minRow = minRow > 6 ? 6 : minRow;
                    // Each target i fills a diagonal. With sjmb at D5 and i=0: D5 gets the code,
                    // D6 the assertion name, B7 the code, C7 the content and D7 a tick. With i=1
                    // the cells are E5, E6, B8, C8 and E8.
                    for (int i = 0; i < minRow; i++)
                    {
                        curCol = ((char)(sjmbColumn + i + 64)).ToString();
                        nowRange = nowSheet.get_Range(curCol + sjmbRow);
                        nowRange.set_Value(Type.Missing, dt.Rows[i]["code"]);
                        nowRange = nowSheet.get_Range(curCol + (sjmbRow + 1));
                        nowRange.set_Value(Type.Missing, dt.Rows[i]["name"]);
                        nowRange = nowSheet.get_Range(((char)(sjmbColumn - 2 + 64)).ToString() + (sjmbRow + 2 + i));
                        nowRange.set_Value(Type.Missing, dt.Rows[i]["code"]);
                        nowRange = nowSheet.get_Range(((char)(sjmbColumn - 1 + 64)).ToString() + (sjmbRow + 2 + i));
                        nowRange.set_Value(Type.Missing, dt.Rows[i]["content"]);
                        nowRange = nowSheet.get_Range(curCol + (sjmbRow + 2 + i));
                        nowRange.set_Value(Type.Missing, "√");

                        //调整行高
                        nowRange = nowSheet.Rows[sjmbRow + 2 + i] as Range;
                        // After AutoFit the row gets at least 21 points. Otherwise it gets the
                        // fitted height capped at 400 plus 8. E.g. a fit of 15 gives 21, 30 gives
                        // 38 and 500 gives 408. The 400 cap on maxHeight never applies, because
                        // maxHeight is always 21.
                        decimal maxHeight = 21;
                        nowRange.AutoFit();
                        decimal nowHeight = (decimal)nowRange.Rows.Height;

                        maxHeight = maxHeight > 400 ? 400 : maxHeight;
                        nowHeight = nowHeight > 400 ? 400 : nowHeight;
                        if (nowHeight < maxHeight)
                        {
                            nowRange.Rows.RowHeight = maxHeight;
                        }
                        else
                        {
                            nowRange.Rows.RowHeight = nowHeight + 8;
                        }
                    }
                }

                // Only the first note row for the workpaper is used. The same notes block is built
                // again in WriteSheetSD.
                sql = @"select b.dgbz,b.plsx,b.gzsx,b.gjsjsx,b.hlxfx from adtb_WorkPaper a,pro_WorkpaperNote b where a.WorkPaperCode='{0}'
and a.id=b.WorkpaperID";
                DataTable dt1 = DbHelper.GetDbDataTable(string.Format(sql, EscapeSqlValue(WorkPaperCode)), dbPathAdt);
                if (dt1 != null && dt1.Rows.Count > 0)
                {
                    DataRow dr = dt1.Rows[0];
                    StringBuilder infoStr = new StringBuilder();
                    int nowIndex = 1;
                    // Only non-blank fields are appended, and numbering counts only those. If dgbz
                    // is blank and plsx is set, plsx is headed "一". Each field adds a heading line
                    // and its text line.
                    if (!string.IsNullOrWhiteSpace(dr["dgbz"].ToString()))
                    {
                        infoStr.Append(GetSeqNum(nowIndex++));
                        infoStr.AppendLine("、底稿备注：");
                        infoStr.AppendLine(dr["dgbz"].ToString());
                    }
                    if (!string.IsNullOrWhiteSpace(dr["plsx"].ToString()))
                    {
                        infoStr.Append(GetSeqNum(nowIndex++));
                        infoStr.AppendLine("、建议披露事项：");
                        infoStr.AppendLine(dr["plsx"].ToString());
                    }
                    if (!string.IsNullOrWhiteSpace(dr["gzsx"].ToString()))
                    {
                        infoStr.Append(GetSeqNum(nowIndex++));
                        infoStr.AppendLine("、提请关注事项：");
                        infoStr.AppendLine(dr["gzsx"].ToString());
                    }
                    if (!string.IsNullOrWhiteSpace(dr["gjsjsx"].ToString()))
                    {
                        infoStr.Append(GetSeqNum(nowIndex++));
                        infoStr.AppendLine("、关键审计事项：");
                        infoStr.AppendLine(dr["gjsjsx"].ToString());
                    }
                    if (!string.IsNullOrWhiteSpace(dr["hlxfx"].ToString()))
                    {
                        infoStr.Append(GetSeqNum(nowIndex++));
                        infoStr.AppendLine("、审计数的合理分析：");
                        infoStr.AppendLine(dr["hlxfx"].ToString());
                    }
                    errRet += WriteTextValue("DGSX", infoStr.ToString(), nowSheet);
                }
            }
            catch
            {
                errRet += "sjmb单元格未知!";
            }

            //审计方法：根据AMTID排序，禁用、不相关不用写出

            sql = @"select A.Id,A.AMTId,A.Selected,'' code,A.content,amt.OrderIndex from adtb_AuditMethod A
left outer join adtb_WorkPaper B on A.rid=B.rid left join adtb_AuditMethodType amt on a.amtid=amt.id
where B.WorkPaperCode='{0}'
order by A.AMTId,A.Selected";
            // Lists every audit method of the workpaper with the OrderIndex of its method type.
            // The grids below are chosen by OrderIndex and filtered by Selected.
            DataTable dtMethod = DbHelper.GetDbDataTable(string.Format(sql, EscapeSqlValue(WorkPaperCode)), dbPathAdt);
            if (dtMethod != null && dtMethod.Rows.Count > 0)
            {
                sql = @"select A.id,D.code from adtb_AuditMethod A
left outer join adtb_WorkPaper B on A.rid=B.rid
left outer join adtb_AuditMethod_Target C on A.id=C.amid
left outer join adtb_AuditTarget D on C.tid=D.id
where B.WorkPaperCode='{0}'
order by A.AMTId,A.Selected,A.id";
                // Holds one row per method-to-target link, used to build each method's target
                // codes. A method with several links yields several rows with the same id.
                DataTable dtMethodTarget = DbHelper.GetDbDataTable(string.Format(sql, EscapeSqlValue(WorkPaperCode)), dbPathAdt);

                // Two passes handle OrderIndex 3 and 4. Pass m=0 writes the range Grid001 to
                // Grid002 and m=1 writes Grid003 to Grid004. A type with no methods writes
                // nothing.
                for (int m = 0; m < 2; m++)
                {
                    DataTable dtGrid = new DataTable();
                    dtGrid.Columns.Add("code", typeof(string));
                    dtGrid.Columns.Add("content", typeof(string));

                    DataRow[] drs = dtMethod.Select("OrderIndex=" + (m + 3));
                    if (drs.Length > 0)
                    {
                        //选择了的，并且状态都为1
                        foreach (DataRow dr in drs)
                        {
                            // A null Id or Selected counts as 0, so such a method is never treated
                            // as selected.
                            int id = dr["Id"] == DBNull.Value ? 0 : Convert.ToInt32(dr["Id"]);
                            int Selected = dr["Selected"] == DBNull.Value ? 0 : Convert.ToInt32(dr["Selected"]);
                            if (Selected == 1)
                            {
                                DataRow ndr = dtGrid.NewRow();
                                if (dtMethodTarget != null && dtMethodTarget.Rows.Count > 0)
                                {
                                    string v = "";
                                    // The target codes linked to the method are trimmed and joined
                                    // with no separator, e.g. "A1" and "B2" become "A1B2". A
                                    // method without links gets an empty code.
                                    foreach (DataRow tdr in dtMethodTarget.Select("id=" + id))
                                    {
                                        v += tdr["code"] == DBNull.Value ? "" : tdr["code"].ToString().Trim();
                                    }
                                    ndr["code"] = v;
                                }
                                ndr["content"] = dr["content"];
                                dtGrid.Rows.Add(ndr);
                            }
                        }
                        // If no method of this type has Selected=1, every method of the type is
                        // written instead, so the grid is never left empty while methods exist.
                        if (dtGrid.Rows.Count == 0)
                        {
                            foreach (DataRow dr in drs)
                            {
                                int id = dr["Id"] == DBNull.Value ? 0 : Convert.ToInt32(dr["Id"]);
                                DataRow ndr = dtGrid.NewRow();
                                if (dtMethodTarget != null)
                                {
                                    string v = "";
                                    foreach (DataRow tdr in dtMethodTarget.Select("id=" + id))
                                    {
                                        v += tdr["code"] == DBNull.Value ? "" : tdr["code"].ToString().Trim();
                                    }
                                    ndr["code"] = v;
                                }
                                ndr["content"] = dr["content"];
                                dtGrid.Rows.Add(ndr);
                            }
                        }

                        errRet += WriteGridValues("Grid00" + (m * 2 + 1), "Grid00" + (m * 2 + 2), dtGrid, nowSheet);
                    }
                }
            }

            // Prefixes the sheet name only when some step reported an error, so an empty result
            // means every write succeeded.
            if (errRet != "") errRet = "工作表:" + nowSheet.Name + "," + errRet;

            return errRet;
        }

        /// <summary>
        /// Writes the risk-evaluation summary into four named cells, a grid of risks with assertion
        /// ticks, and a grid of control tests with derived validity columns. Errors are returned as
        /// text.
        /// </summary>
        public static string WriteSheetFXSB(Worksheet nowSheet, string WorkPaperCode)
        {
            string errRet = "";

            //选择流程
            string sql = @"select A.ReportName,A.RiskEvaluateLevel,A.IsContrltest,A.AuditPlan
from pro_Report_FlowRiskEvaluate A
left outer join adtb_ReportItm B on A.ReportName=B.Name
left outer join adtb_WorkPaper C on B.rid=C.rid
where C.WorkPaperCode='{0}'";
            DataTable dt = DbHelper.GetDbDataTable(string.Format(sql, EscapeSqlValue(WorkPaperCode)), dbPathAdt);
            if (dt != null && dt.Rows.Count > 0)
            {
                // Only the first matching evaluation row is written, even if the joins return
                // several.
                errRet += WriteTextValue("TestReportName", dt.Rows[0]["ReportName"], nowSheet);
                errRet += WriteTextValue("TestRiskEvaluateLevel", dt.Rows[0]["RiskEvaluateLevel"], nowSheet);
                errRet += WriteTextValue("TestIsContrltest", dt.Rows[0]["IsContrltest"], nowSheet);
                errRet += WriteTextValue("TestAuditPlan", dt.Rows[0]["AuditPlan"], nowSheet);
            }

            //1.报表项目审计认定风险程度（流程级别）
            //Hold1, 存在/发生   "√"
            //Hold2, 完整性
            //Hold3,权利和义务
            //Hold4,计价和分摊
            //Hold5,准确性
            //Hold6,截止
            //Hold7,分类
            //Hold8,列报和披露
            sql = @"select B.id,A.RiskName,'' Hold1,'' Hold2,'' Hold3,'' Hold4,'' Hold5,'' Hold6,'' Hold7,'' Hold8,
	F.auditName||'-'||E.auditName auditName,A.RiskLevel,A.IsWb,A.Trutlevel,A.IsContrl
from pro_FlowRiskEvaluate A
left outer join pro_ReportName_FlowRiskEvaluate B on A.id=B.FREId
left outer join adtb_ReportItm C on B.ReportName=C.Name
left outer join adtb_WorkPaper D on C.rid=D.rid
left outer join adtb_BusinessProcesses E on A.FlowId=E.id
left outer join adtb_BusinessProcesses F on E.Parentid=F.id
where D.WorkPaperCode='{0}'";
            // Each row is one risk linked to the workpaper's report item. Hold1 to Hold8 start
            // blank and are ticked below according to the assertion list above.
            DataTable dtRisk = DbHelper.GetDbDataTable(string.Format(sql, EscapeSqlValue(WorkPaperCode)), dbPathAdt);
            if (dtRisk != null && dtRisk.Rows.Count > 0)
            {
                sql = @"select ReportNameFlowRiskEvaluateId,ReportAssertionName from pro_ReportName_ReportAssertion";
                // The whole link table is loaded once and filtered in memory for each risk row,
                // instead of being queried per row.
                DataTable dtRAs = DbHelper.GetDbDataTable(string.Format(sql, WorkPaperCode), dbPathAdt);
                foreach (DataRow dr in dtRisk.Rows)
                {
                    int id = dr["Id"] == DBNull.Value ? 0 : Convert.ToInt32(dr["Id"]);
                    // A risk row with a null id is matched as id 0.
                    foreach (DataRow drRA in dtRAs.Select("ReportNameFlowRiskEvaluateId=" + id))
                    {
                        string auditAssertion = drRA["ReportAssertionName"] == DBNull.Value ? "" : drRA["ReportAssertionName"].ToString().Trim();
                        // Names outside the eight listed cases are ignored. A repeated name only
                        // sets the same tick again.
                        switch (auditAssertion)
                        {
                            case "存在/发生":
                                dr["Hold1"] = "√";
                                break;
                            case "完整性":
                                dr["Hold2"] = "√";
                                break;
                            case "权利和义务":
                                dr["Hold3"] = "√";
                                break;
                            case "计价和分摊":
                                dr["Hold4"] = "√";
                                break;
                            case "准确性":
                                dr["Hold5"] = "√";
                                break;
                            case "截止":
                                dr["Hold6"] = "√";
                                break;
                            case "分类":
                                dr["Hold7"] = "√";
                                break;
                            case "列报和披露":
                                dr["Hold8"] = "√";
                                break;
                        }
                    }
                }
                // Drops the leading id column so the grid starts at RiskName. The id is needed
                // only for the matching above.
                dtRisk.Columns.RemoveAt(0);
                errRet += WriteGridValues("Test001", "Test002", dtRisk, nowSheet);
            }

            //2.内部控制审计方法、抽取实际样本、抽取方法及其原因
            //有效性：根据ControlSampleTake表中yxyxx值来确定
            //模板STYLEFXSB.xlsx结构调整为Test003:Test004
            sql = @"select C.RiskName,A.id,A.ContrlTarget,A.ContrlName,A.Contrl,A.IsEffeCtive,A.IsOperate,A.IsTest,'' IsValid,'' IsBack
from pro_ContrlEvaluate A
left outer join pro_contrlEvaluate_FlowRiskEvaluate B on A.id=B.CEId
left outer join pro_FlowRiskEvaluate C on B.FREId=C.Id
left outer join pro_ReportName_FlowRiskEvaluate D on C.id=D.FREId
left outer join adtb_ReportItm E on D.ReportName=E.Name
left outer join adtb_WorkPaper F on E.rid=F.rid
where F.WorkPaperCode='{0}'";
            // IsValid and IsBack start blank and are filled per row below from sample data and
            // IsOperate.
            DataTable dtContrl = DbHelper.GetDbDataTable(string.Format(sql, EscapeSqlValue(WorkPaperCode)), dbPathAdt);
            if (dtContrl != null && dtContrl.Rows.Count > 0)
            {
                //序号
                int seqID = 1;
                foreach (DataRow dr in dtContrl.Rows)
                {
                    int id = dr["id"] == DBNull.Value ? 0 : Convert.ToInt32(dr["id"]);
                    sql = "select max(yxyxx) from pro_ControlSampleTake where CEId={0}";
                    // Runs one scalar query per control. A null or empty maximum gives "", 0 gives
                    // 无效 and any other number gives 有效.
                    object objYXYXX = DbHelper.GetDbScalar(string.Format(sql, id), dbPathAdt);
                    string tempYXYXX = objYXYXX == null ? "" : objYXYXX.ToString() == "" ? "" : Convert.ToInt32(objYXYXX) == 0 ? "无效" : "有效";
                    dr["IsValid"] = tempYXYXX;
                    string tmpStr = dr["IsOperate"] == DBNull.Value ? "" : dr["IsOperate"].ToString().Trim();
                    // IsBack is 是 only when IsOperate is 是 and the samples are 有效. A blank
                    // validity therefore gives 否.
                    dr["IsBack"] = (tmpStr == "是" && tempYXYXX == "有效") ? "是" : "否";
                    // Replaces the database id with a running number 1, 2, 3… in row order. The id
                    // has already been used for the sample query above.
                    dr["id"] = seqID++;
                }

                // Has ten entries, the same as the number of columns in dtContrl. It is passed
                // unchanged to WriteFXSBGridValues.
                int[] RowStyleChanged = { 0, 0, 0, 1, 2, 3, 3, 3, 3, 3 };

                errRet += WriteFXSBGridValues("Test003", "Test004", dtContrl, nowSheet, RowStyleChanged);
            }

            if (errRet != "") errRet = "工作表:" + nowSheet.Name + "," + errRet;

            return errRet;
        }

        /// <summary>
        /// Maps 1 to 9 to Chinese numerals for the note headings. Any other value, e.g. 10 or 0,
        /// falls back to its decimal text.
        /// </summary>
        private static string GetSeqNum(int ID)
        {
            switch (ID)
            {
                case 1:
                    return "一";
                case 2:
                    return "二";
                case 3:
                    return "三";
                case 4:
                    return "四";
                case 5:
                    return "五";
                case 6:
                    return "六";
                case 7:
                    return "七";
                case 8:
                    return "八";
                case 9:
                    return "九";
                default:
                    return ID.ToString();
            }
        }

        /// <summary>
        /// Writes the year's approved adjustments touching this workpaper, plus the notes block.
        /// Below the configured count the entries become text split over AdjustInfo001 and
        /// AdjustInfo002. At or above it, a template sheet is copied, filled and hyperlinked from
        /// AdjustInfo001.
        /// </summary>
        public static string WriteSheetSD(Worksheet nowSheet, int year, string WorkPaperCode)
        {
            string errRet = "";

            //科目
            string sql = @"select SubjectID,subcode,name,allSubName from bd_subject";
            // Subject codes and full names come from a separate database and are looked up per row
            // by SubjectID.
            DataTable dtSubject = DbHelper.GetDbDataTableNotPass(sql, dbPathFile);

            //从工具加载审计调整数据（必须使用文档的年份)
            sql = @"select c.Subject,c.zxadjustid,'' id,'' year,c1.Type,c1.Reason,'' subcode,'' allSubName,c.Item,c.Debit,c.Credit
from pro_Credititem c 
left join pro_ZXAdjust  c1 on c.ZXAdjustID=c1.id 
left join adtb_ReportItm c2 on c.rid=c2.rid 
where c.zxadjustid in (select zxadjustID from pro_Credititem A
left join adtb_WorkPaper B on A.rid=B.rid 
where B.WorkPaperCode='{0}') and c1.year={1} and Advise='同意调整' order by c.zxadjustid,abs(c.Debit) desc";

            // Returns all credit lines of every adjustment that has a line on this workpaper,
            // limited to the year and to 同意调整. Lines of one adjustment are consecutive, largest
            // absolute debit first, which the grouping below depends on. id, year, subcode and
            // allSubName are placeholders filled only in the sheet path.
            DataTable dt = DbHelper.GetDbDataTable(string.Format(sql, EscapeSqlValue(WorkPaperCode), year), dbPathAdt);
            List<string> records = new List<string>();
            // Counts one per adjustment plus one per separator line. It is only tested for being
            // greater than 1, i.e. for more than one adjustment.
            int recordNumber = 0;  //记录前2行的总行数

            // Both cells are blanked first, so text from an earlier run does not remain when there
            // are no rows or when the sheet path writes only AdjustInfo001.
            errRet += WriteTextValue("AdjustInfo001", "", nowSheet);
            errRet += WriteTextValue("AdjustInfo002", "", nowSheet);
            sql = @"select b.dgbz,b.plsx,b.gzsx,b.gjsjsx,b.hlxfx from adtb_WorkPaper a,pro_WorkpaperNote b where a.WorkPaperCode='{0}'
and a.id=b.WorkpaperID";
            DataTable dt1 = DbHelper.GetDbDataTable(string.Format(sql, EscapeSqlValue(WorkPaperCode)), dbPathAdt);
            if (dt1 != null && dt1.Rows.Count > 0)
            {
                DataRow dr = dt1.Rows[0];
                StringBuilder infoStr = new StringBuilder();
                int nowIndex = 1;
                if (!string.IsNullOrWhiteSpace(dr["dgbz"].ToString()))
                {
                    infoStr.Append(GetSeqNum(nowIndex++));
                    infoStr.AppendLine("、底稿备注：");
                    infoStr.AppendLine(dr["dgbz"].ToString());
                }
                if (!string.IsNullOrWhiteSpace(dr["plsx"].ToString()))
                {
                    infoStr.Append(GetSeqNum(nowIndex++));
                    infoStr.AppendLine("、建议披露事项：");
                    infoStr.AppendLine(dr["plsx"].ToString());
                }
                if (!string.IsNullOrWhiteSpace(dr["gzsx"].ToString()))
                {
                    infoStr.Append(GetSeqNum(nowIndex++));
                    infoStr.AppendLine("、提请关注事项：");
                    infoStr.AppendLine(dr["gzsx"].ToString());
                }
                if (!string.IsNullOrWhiteSpace(dr["gjsjsx"].ToString()))
                {
                    infoStr.Append(GetSeqNum(nowIndex++));
                    infoStr.AppendLine("、关键审计事项：");
                    infoStr.AppendLine(dr["gjsjsx"].ToString());
                }
                if (!string.IsNullOrWhiteSpace(dr["hlxfx"].ToString()))
                {
                    infoStr.Append(GetSeqNum(nowIndex++));
                    infoStr.AppendLine("、审计数的合理分析：");
                    infoStr.AppendLine(dr["hlxfx"].ToString());
                }
                errRet += WriteTextValue("DGSX", infoStr.ToString(), nowSheet);
            }

            try
            {
                // The text path needs top-left alignment; the sheet path later switches to centre.
                // Failures here are ignored.
                nowSheet.get_Range("AdjustInfo001").HorizontalAlignment = XlHAlign.xlHAlignLeft;
                nowSheet.get_Range("AdjustInfo001").VerticalAlignment = XlVAlign.xlVAlignTop;
            }
            catch { }

            sql = "select value from sys_params where key='AdjustNum'";
            string adjustNumValue = DbHelper.GetDbScalar(sql,
                RibbonMiroLin.dbPathServer);
            // A missing or zero setting falls back to a threshold of 20.
            int adjustNum = adjustNumValue == "" ? 0 : Convert.ToInt32(adjustNumValue);
            adjustNum = (adjustNum == 0) ? 20 : adjustNum;

            //多年度，删除已经存在的
            foreach (Worksheet tmpWS in Globals.ThisAddIn.Application.Worksheets)
            {
                if (tmpWS.Name == "审计调整(" + year + ")")
                {
                    Globals.ThisAddIn.Application.DisplayAlerts = false;
                    tmpWS.Delete();
                    Globals.ThisAddIn.Application.DisplayAlerts = true;
                    break;
                }
            }

            // With no rows, neither branch runs and the two cells stay blank from the clearing
            // above.
            if (dt != null && dt.Rows.Count > 0 && dt.Rows.Count < adjustNum)
            {
                //数量小于20,原方式，写数据
                int credID = 0;
                // itemNum counts debit lines and creditNum counts credit lines within the current
                // adjustment. Both reset when the adjustment id changes.
                int itemNum = 0;
                int creditNum = 0;
                foreach (DataRow dr in dt.Rows)
                {
                    int subID = (dr["Subject"] == DBNull.Value ||
                        dr["Subject"].ToString() == "") ? 0 : Convert.ToInt32(dr["Subject"]);
                    string subCode = "";
                    string subName = "";
                    if (dtSubject != null && dtSubject.Rows.Count > 0)
                    {
                        DataRow[] drsS = dtSubject.Select("SubjectID=" + subID);
                        if (drsS.Length > 0)
                        {
                            subCode = drsS[0]["subcode"] == DBNull.Value ? "" : drsS[0]["subcode"].ToString().Trim();
                            subName = drsS[0]["allSubName"] == DBNull.Value ? "" : drsS[0]["allSubName"].ToString().Trim();
                        }
                    }
                    string tmpType = dr["Type"] == DBNull.Value ? "" : dr["Type"].ToString().Trim();
                    string tmpReason = dr["Reason"] == DBNull.Value ? "" : dr["Reason"].ToString().Trim();
                    string tmpItem = dr["Item"] == DBNull.Value ? "" : dr["Item"].ToString().Trim();
                    string tmpCode = "";
                    string flag = "";
                    decimal tmpDebit = dr["Debit"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["Debit"]);
                    int nowAdjustID = (dr["zxadjustid"] == DBNull.Value ||
                        dr["zxadjustid"].ToString() == "") ? 0 : Convert.ToInt32(dr["zxadjustid"]);
                    if (credID != nowAdjustID)
                    {
                        if (credID > 0)
                        {
                            itemNum = creditNum = 0;
                        }
                    }
                    // Only the first debit line of an adjustment shows "借：" and later ones get
                    // padding in its place; credits follow the same rule with "贷：". If a row has
                    // both amounts, the credit flag and amount are kept. Amounts use the N2
                    // format, e.g. 1234.5 becomes 1,234.50 under a culture with comma grouping.
                    if (tmpDebit != 0)
                    {
                        itemNum++;
                        flag = "借：";
                        tmpCode = tmpDebit.ToString("N2");
                        if (itemNum > 1)
                        {
                            flag = "         ";
                        }
                    }
                    decimal tmpCredit = dr["Credit"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["Credit"]);
                    if (tmpCredit != 0)
                    {
                        creditNum++;
                        flag = "贷：";
                        tmpCode = tmpCredit.ToString("N2");
                        if (creditNum > 1)
                        {
                            flag = "         ";
                        }
                    }

                    // A blank separator line goes before every adjustment except the first. The
                    // split below relies on these lines.
                    if (credID != nowAdjustID)
                    {
                        if (credID > 0) //不能加空行，验证不一致导致打印空白
                        {
                            records.Add("");
                            recordNumber++;
                        }

                        recordNumber++;

                        credID = nowAdjustID;
                    }

                    // subCode is looked up but not written. Each line holds type, reason, flag,
                    // full subject name, item and amount.
                    string newStr = tmpType + "         调整原因：" + tmpReason + "         " + flag + " " + subName + " "
                        + tmpItem + "         " + tmpCode;

                    records.Add(newStr);
                }

                // Splits at the last blank line at or before the midpoint, or else at the first
                // blank line anywhere, and drops the separator. E.g. [a1, a2, "", b1, "", c1] has
                // div2=3; the scan finds index 2, so record1 gets a1, a2 and record2 gets b1, "",
                // c1.
                int div2 = records.Count / 2;
                int div2Index = 0;//第一个空行
                string record1 = "";
                string record2 = "";
                // The test needs at least two adjustments, which guarantees a blank line to split
                // on.
                if (recordNumber > 1)
                {
                    for (int i = 0; i <= div2; i++)
                    {
                        if (records[i].Trim() == "")
                        {
                            div2Index = i;
                        }
                    }
                    if (div2Index == 0)
                    {
                        for (int i = 0; i < records.Count; i++)
                        {
                            if (records[i].Trim() == "")
                            {
                                div2Index = i;
                                break;
                            }
                        }
                    }
                    for (int i = 0; i < div2Index; i++)
                    {
                        record1 += records[i] + "\r\n";
                    }
                    for (int i = div2Index + 1; i < records.Count; i++)
                    {
                        record2 += records[i] + "\r\n";
                    }
                }
                else
                {
                    // A single adjustment goes wholly into AdjustInfo001, and AdjustInfo002 stays
                    // empty.
                    for (int i = 0; i < records.Count; i++)
                    {
                        record1 += records[i] + "\r\n";
                    }
                }

                errRet += WriteTextValue("AdjustInfo001", record1, nowSheet);
                errRet += WriteTextValue("AdjustInfo002", record2, nowSheet);
            }
            else if (dt != null && dt.Rows.Count >= adjustNum)
            {
                //数量大于等于20,新方式,加链接，原始数据复制sheet
                Workbook wbXls = null;
                try
                {
                    Worksheet newpasteSheet = null;
                    // The template path is built from the folder that holds dbPathServer. Its 审计调整
                    // sheet is copied after nowSheet, and the template is closed without saving.
                    string templateFilePath = RibbonMiroLin.dbPathServer.Substring(0,
                        RibbonMiroLin.dbPathServer.LastIndexOf('\\'))
                     + "\\ModelData\\EXCEL导入模板\\审计调整.xlsx";
                    wbXls = Globals.ThisAddIn.Application.Workbooks.Open(templateFilePath);
                    Worksheet ws = wbXls.Sheets["审计调整"] as Worksheet;
                    ws.Visible = XlSheetVisibility.xlSheetVisible;
                    ws.Copy(Type.Missing, nowSheet);
                    wbXls.Close(false);


                    // The copy keeps the name 审计调整 in the active workbook and is renamed with the
                    // year. Excel rejects duplicate sheet names, which is why any same-year sheet
                    // was deleted above.
                    newpasteSheet = Globals.ThisAddIn.Application.Worksheets["审计调整"] as Worksheet;
                    newpasteSheet.Name = "审计调整(" + year + ")";

                    //重新写数据：要处理6列
                    int credID = 0;
                    string credIDStr = null;
                    // credID numbers the adjustments in order of appearance and is written only on
                    // the first row of each group. E.g. ids 17, 17, 23 become 1, blank, 2. Every
                    // row gets year, subcode and full name.
                    foreach (DataRow dr in dt.Rows)
                    {
                        int subID = (dr["Subject"] == DBNull.Value ||
                            dr["Subject"].ToString() == "") ? 0 : Convert.ToInt32(dr["Subject"]);
                        string subCode = "";
                        string subName = "";
                        if (dtSubject != null && dtSubject.Rows.Count > 0)
                        {
                            DataRow[] drsS = dtSubject.Select("SubjectID=" + subID);
                            if (drsS.Length > 0)
                            {
                                subCode = drsS[0]["subcode"] == DBNull.Value ? "" : drsS[0]["subcode"].ToString().Trim();
                                subName = drsS[0]["allSubName"] == DBNull.Value ? "" : drsS[0]["allSubName"].ToString().Trim();
                            }
                        }

                        string nowIDStr = Convert.ToString(dr["zxadjustid"]);
                        if (credIDStr != nowIDStr)
                        {
                            credID++;//1、2、3...
                            credIDStr = nowIDStr;
                            dr["id"] = credID;
                        }
                        dr["year"] = year;
                        dr["subcode"] = subCode;
                        dr["allSubName"] = subName;
                    }
                    // Removing these two columns leaves id, year, Type, Reason, subcode,
                    // allSubName, Item, Debit and Credit, in that order, for the Adjust001 to
                    // Adjust002 range.
                    dt.Columns.Remove("Subject");
                    dt.Columns.Remove("zxadjustid");
                    errRet += WriteGridValues("Adjust001", "Adjust002", dt, newpasteSheet);
                    errRet += WriteTextValue("AdjustInfo001", "审计调整索引号：" + newpasteSheet.Name, nowSheet);

                    try
                    {
                        // The sheet name is quoted in the link address because it contains
                        // parentheses. A failed link or alignment is ignored.
                        nowSheet.Hyperlinks.Add(nowSheet.get_Range("AdjustInfo001"), "#'" + newpasteSheet.Name + "'!A1");
                        nowSheet.get_Range("AdjustInfo001").HorizontalAlignment = XlHAlign.xlHAlignCenter;
                        nowSheet.get_Range("AdjustInfo001").VerticalAlignment = XlVAlign.xlVAlignCenter;
                    }
                    catch { }
                }
                catch (Exception ex)
                {
                    // Any failure while opening, copying or filling the template is reported
                    // through the exception message. Cells written before the failure are kept.
                    errRet += ex.Message;
                }
            }
            if (errRet != "") errRet = "工作表:" + nowSheet.Name + "," + errRet;

            return errRet;
        }

        /// <summary>
        /// Returns "" on success, or a message naming the range when the write throws, e.g. when
        /// the workbook lacks that name.
        /// </summary>
        private static string WriteTextValue(string rangeName, object rangeValue, Worksheet ws)
        {
            string errRet = "";
            try
            {
                Range nowRange = ws.get_Range(rangeName);
                nowRange.set_Value(Type.Missing, rangeValue);
            }
            catch
            {
                errRet = string.Format("单元格[{0}]未知!", rangeName);
            }
            return errRet;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. a'b
        /// becomes a''b. Null is returned as null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
