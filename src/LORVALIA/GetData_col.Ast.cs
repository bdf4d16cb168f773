/*
 * Runs one SQLite aggregate query for a subject and returns one row per classid/datavalue pair in
 * bd_creditem_class. Each row has an opening balance, period debit and credit, and year-to-date
 * debit and credit. Three CASE conditions are built as SQL text first and then placed inside the
 * sums.
 */
using System.Data;
using System.Data.SQLite;

namespace MiroLin.LORVALIA
{
    public partial class GetData_col
    {
        /// <summary>
        /// 取得科目的辅助核算余额：每个辅助项目（bd_creditem_class 的 classid+datavalue，名称取自 bd_classContent）一行，
        /// 期间口径及金额单位同 GetYuErBiao_Detail
        /// </summary>
        /// <param name="subjectid">科目ID</param>
        /// <param name="con">帐套库连接</param>
        /// <param name="b_begin">是否早于本年首个期间</param>
        /// <param name="BPeriodID_tmp">开始期间ID</param>
        /// <param name="EPeriodID_tmp">结束期间ID</param>
        /// <param name="_year">年度</param>
        /// <param name="InitYear_tmp">帐套启用年度</param>
        /// <param name="dt_startDate">期间表(periodid,year,period)</param>
        /// <param name="dt_AstCT">各科目的辅助核算类别(classid,cName,subjectid)</param>
        /// <param name="dt_AstInfo">分录的辅助核算(itemid,classid,datavalue)</param>
        /// <returns>astname,bbala(期初余额，按科目方向),sumdebit,sumcredit(本期发生),ysumdebit,ysumcredit(本年累计)；科目无辅助核算时为null</returns>
        public DataTable GetYuErBiao_Ast(string subjectid, SQLiteConnection con, bool b_begin, int BPeriodID_tmp, int EPeriodID_tmp, int _year, int InitYear_tmp, DataTable dt_startDate, DataTable dt_AstCT, DataTable dt_AstInfo)
        {
            // The subject must have a category row in dt_AstCT, otherwise no query runs. subjectid
            // is inserted into the filter unquoted.
            if (dt_AstCT.Select("subjectid=" + subjectid).Length == 0)
            {
                return null;
            }
            // The opening balance covers entries before the start period. When b_begin is set, the
            // extra credid condition also applies.
            string bWhere = "ci.periodid<" + BPeriodID_tmp + (b_begin ? " and (ci.credid%2=0 or ci.credid>0)" : "");
            string sWhere = "ci.periodid between " + BPeriodID_tmp + " and " + EPeriodID_tmp + (b_begin ? " or (ci.periodid%2!=0 and ci.periodid<0)" : "");
            // If _year is the start year, this covers every period up to the end period. Otherwise
            // it starts at the year's period 1, and [0] throws if dt_startDate has no such row.
            string yWhere = _year == InitYear_tmp ? "(ci.credid%2!=0 or ci.credid>0) and ci.periodid<=" + EPeriodID_tmp
                : "ci.periodid between " + dt_startDate.Select("year=" + _year + " and period=1")[0]["periodid"] + " and " + EPeriodID_tmp;
            // The sign follows isdebit. For example, debit 10000 and credit 2500 with isdebit=1
            // gives 75.0 after dividing by 100. astname is null when bd_classContent has no
            // matching id.
            string sql = "select cn.name astname"
                + ",sum(case when " + bWhere + " then (case when ci.isdebit=1 then 1 else -1 end)*(ifnull(ci.debit,0)-ifnull(ci.credit,0)) else 0 end)/100.0 bbala"
                + ",sum(case when " + sWhere + " then ci.debit else 0 end)/100.0 sumdebit,sum(case when " + sWhere + " then ci.credit else 0 end)/100.0 sumcredit"
                + ",sum(case when " + yWhere + " then ci.debit else 0 end)/100.0 ysumdebit,sum(case when " + yWhere + " then ci.credit else 0 end)/100.0 ysumcredit"
                + " from bd_creditem_class cc inner join bd_creditems ci on cc.itemid=ci.itemid left join bd_classContent cn on cc.datavalue=cn.id"
                + " where cc.subjectid=" + subjectid + " group by cc.classid,cc.datavalue order by cc.classid,cc.datavalue";
            // The table is empty when the subject has no entry lines.
            return Help_SQLite.ExecuteDataTable(sql, con);
        }
    }
}
