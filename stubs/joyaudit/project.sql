-- Stand-in schema of 悦审软件's project database (项目库: line 2 of mirolin.vsi, RibbonMiroLin.dbPathAdt),
-- holding only the tables and columns the MiroLin add-in reads.

CREATE TABLE Pro_auditProject (
    CompanyName varchar(200), proManager varchar(200), BeginDate datetime, EndDate datetime,
    SDB_Refresh_State int);

CREATE TABLE Pro_Parameter (key varchar(50), value varchar(200));

CREATE TABLE adtb_WorkPaper (
    id integer, rid integer, WorkPaperCode varchar(100), WorkPaperName varchar(200), year int,
    status varchar(20), lock int, Editer varchar(50), EditDate varchar(50), checker1 varchar(50),
    CheckDate varchar(50));

CREATE TABLE pro_WorkpaperNote (WorkpaperID integer, dgbz text, plsx text, gzsx text, gjsjsx text, hlxfx text);

CREATE TABLE pro_Appendix (id integer, WorkPaperCode varchar(100), code varchar(50), name varchar(200));

CREATE TABLE adtb_ReportItm (rid integer, Name varchar(100));

CREATE TABLE adtb_ReportAssertion (id integer, name varchar(50));

CREATE TABLE adtb_AuditTarget (id integer, code varchar(50), content text, AssertionId integer);

CREATE TABLE adtb_AuditTarget_ReportItm (rid integer, atid integer);

CREATE TABLE adtb_AuditMethodType (id integer, OrderIndex int);

CREATE TABLE adtb_AuditMethod (id integer, rid integer, AMTId integer, Selected int, content text);

CREATE TABLE adtb_AuditMethod_Target (amid integer, tid integer);

CREATE TABLE adtb_BusinessProcesses (id integer, Parentid integer, auditName varchar(100));

CREATE TABLE pro_Report_FlowRiskEvaluate (
    ReportName varchar(100), RiskEvaluateLevel varchar(50), IsContrltest varchar(10), AuditPlan text);

CREATE TABLE pro_FlowRiskEvaluate (
    id integer, FlowId integer, RiskName text, RiskLevel varchar(50), IsWb varchar(10), Trutlevel varchar(50),
    IsContrl varchar(10));

CREATE TABLE pro_ReportName_FlowRiskEvaluate (id integer, FREId integer, ReportName varchar(100));

CREATE TABLE pro_ReportName_ReportAssertion (ReportNameFlowRiskEvaluateId integer, ReportAssertionName varchar(50));

CREATE TABLE pro_ContrlEvaluate (
    id integer, ContrlTarget text, ContrlName varchar(100), Contrl text, IsEffeCtive varchar(10),
    IsOperate varchar(10), IsTest varchar(10));

CREATE TABLE pro_contrlEvaluate_FlowRiskEvaluate (CEId integer, FREId integer);

CREATE TABLE pro_ControlSampleTake (CEId integer, yxyxx int);

CREATE TABLE pro_ZXAdjust (id integer, actid integer, year int, type varchar(50), Reason text, advise varchar(20));

CREATE TABLE pro_Credititem (
    ZXAdjustID integer, rid integer, Subject integer, asttypeid varchar(50), astid integer, Item varchar(200),
    Debit double, Credit double, year1 double, year2 double, year3 double, year4 double, year5 double,
    year6 double);

CREATE TABLE pro_ZhangLing (
    ZLID integer, actid integer, adtyear int, dtype int, isqm int, subid integer, asttypeid integer,
    astid integer, EBal double, Year1 double, Year2 double, Year3 double, Year4 double, Year5 double,
    Year6 double);

CREATE TABLE pro_AuditBalance (
    year int, subid int, subcode varchar(50), subname varchar(500), isdebit int, levels int, isdetail int,
    isitem int, istz int, ncye double, NCZBTZJF double, NCZBTZDF double, NCWSS double, NCCFLJF double,
    NCCFLDF double, NCZXTZJF double, NCZXTZDF double, NCSDS double, JFZMFSE double, DFZMFSE double,
    JFFSEWS double, DFFSEWS double, JFFSESD double, DFFSESD double, QMZBTZJF double, QMZBTZDF double,
    QMYE double, QMWSS double, QMCFLJF double, QMCFLDF double, QMZXTZJF double, QMZXTZDF double, QMSDS double,
    ZMSQJFFSE double, ZMSQDFFSE double, WSSQJFFSE double, WSSQDFFSE double, SDSQJFFSE double, SDSQDFFSE double);

CREATE TABLE pro_AuditBalance_ast (
    year int, subid int, asttypeid int, astid int, asttype varchar(100), astname varchar(200), isdebit int,
    ncye double, NCZBTZJF double, NCZBTZDF double, NCWSS double, NCCFLJF double, NCCFLDF double,
    NCZXTZJF double, NCZXTZDF double, NCSDS double, JFZMFSE double, DFZMFSE double, JFFSEWS double,
    DFFSEWS double, JFFSESD double, DFFSESD double, QMZBTZJF double, QMZBTZDF double, QMYE double,
    QMWSS double, QMCFLJF double, QMCFLDF double, QMZXTZJF double, QMZXTZDF double, QMSDS double,
    ZMSQJFFSE double, ZMSQDFFSE double, WSSQJFFSE double, WSSQDFFSE double, SDSQJFFSE double, SDSQDFFSE double);

CREATE TABLE pro_AuditBalance_tz (
    year int, subid int, asttypeid int, astid int, astname varchar(200), isdebit int, ncye double,
    NCZBTZJF double, NCZBTZDF double, NCWSS double, NCCFLJF double, NCCFLDF double, NCZXTZJF double,
    NCZXTZDF double, NCSDS double, JFZMFSE double, DFZMFSE double, JFFSEWS double, DFFSEWS double,
    JFFSESD double, DFFSESD double, QMZBTZJF double, QMZBTZDF double, QMYE double, QMWSS double,
    QMCFLJF double, QMCFLDF double, QMZXTZJF double, QMZXTZDF double, QMSDS double, ZMSQJFFSE double,
    ZMSQDFFSE double, WSSQJFFSE double, WSSQDFFSE double, SDSQJFFSE double, SDSQDFFSE double);

CREATE TABLE pro_DBAcct (id integer, filename varchar(200), path varchar(500), adtyear varchar(100));

CREATE TABLE pro_YearMonth (id integer, year int, month int, yearmon varchar(10));

CREATE TABLE pro_VsAcctPeriod (ymid integer, dbid int, pid int);

CREATE TABLE pro_SSPHBML (id integer, name varchar(100));

CREATE TABLE adtb_reporttree (parentid integer, name varchar(100), tid_ws integer, tid_sd integer);

CREATE TABLE adtb_Table (tid integer, RowFixed int);

CREATE TABLE adtb_TableColStyle (tid integer, ColIndex int, tag varchar(50));

CREATE TABLE adtb_TableCell (tid integer, RowIndex int, ColIndex int, Value varchar(500));

CREATE TABLE adtb_subject (subid integer, code varchar(50), name varchar(100), isdetail int);

CREATE TABLE adtb_ConfirmationType (id integer, TypeName varchar(100));

CREATE TABLE adtb_file (fid integer, path varchar(500), name varchar(200));

CREATE TABLE pro_XZHdetail (
    CfmTypeID integer, FileID integer, shxz varchar(10), Kmmc varchar(200), mxhsxm varchar(200),
    Xzhmb varchar(200), Xzhbh varchar(200), Xzhmc varchar(200), Bxzdw varchar(200), AuditCompany varchar(200),
    Firstdate varchar(200), Seconddate varchar(200), Qrje double, Qrsl double, Hhrj varchar(200),
    Shhf varchar(200), Xzrj varchar(200), Bxzdwdc varchar(200), Yzbm varchar(200), Lzr varchar(200),
    Telphone varchar(200), Email varchar(200), Fax varchar(200), Remark text, Jcrq varchar(200),
    Zhmc varchar(200), Yhzh varchar(200), Bz varchar(200), Yhll varchar(200), Zmje double, Xzje double,
    Qcrj varchar(200), Rhdy varchar(200), Jkr varchar(200), Jhrq varchar(200), Hkrj varchar(200),
    Jktj varchar(200), Dydb varchar(200), Hbdw varchar(200), Hth varchar(200), Bdw varchar(200),
    Fqs varchar(200), Zffs varchar(200), Fqk varchar(200), Fqskq varchar(200), Fqskfs varchar(200),
    Pjzl varchar(200), Cdr varchar(200), Cmrj varchar(200), Bjbh varchar(200), Spr varchar(200),
    Cpr varchar(200), Bsr varchar(200), Zlq varchar(200), Zj double, Mnzj double, Zjsqfs varchar(200),
    Lx varchar(200), Pm varchar(200), Sl double, Shlz varchar(200), Zk varchar(200), Zjzhmc varchar(200),
    Zjzh varchar(200), Gdzhmc varchar(200), Gdzh varchar(200), Zqmc varchar(200), Zqdm varchar(200), Mz double,
    Tzcb double, Qmsj double);
