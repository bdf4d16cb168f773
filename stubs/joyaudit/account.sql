-- Stand-in schema of 悦审软件's account database (账套库: line 5 of mirolin.vsi, RibbonMiroLin.dbPathFile /
-- YSParamer.ActDbPath, and the file pro_DBAcct names, GetData_col's _sp.ActPath),
-- holding only the tables and columns the MiroLin add-in reads. Amounts are in fen (分): the add-in divides by 100.

CREATE TABLE bd_params (paramid integer, datavalue varchar(200));

CREATE TABLE BD_Period (periodid integer, year integer, period integer, yearPeriod integer);

CREATE TABLE bd_subject (
    subjectid integer, subcode varchar(50), name varchar(100), allsubname varchar(500), isdebit int,
    isdetail int, sclevels int, isitem int, dsubid integer, tofmoney integer, isglf int, glfType varchar(50));

CREATE TABLE bd_sub_class (subjectid integer, classid integer, selected int);

CREATE TABLE bd_classtype (classid integer, Name varchar(100));

CREATE TABLE bd_classContent (id integer, classid integer, name varchar(200), isglf int, glfType varchar(50));

CREATE TABLE bd_credType (credtypeid integer, name varchar(20));

CREATE TABLE bd_money (moneyid integer, name varchar(20));

CREATE TABLE bd_cred (credid integer, periodid integer, credtypeid integer, credno varchar(50), billdate varchar(50));

CREATE TABLE bd_creditem (
    itemid integer, credid integer, subjectid integer, moneyid integer, brief varchar(500), debit double,
    credit double, rawdebit double, rawcredit double, quantity double, price double, isitem int);

CREATE TABLE bd_creditem_class (itemid integer, subjectid integer, classid integer, datavalue integer);

CREATE TABLE BD_CheckCred (credid integer, subjectid integer);

CREATE VIEW bd_creditems AS
SELECT ci.itemid, ci.credid, ci.subjectid, s.isdebit, c.periodid, ci.debit, ci.credit, ci.rawdebit, ci.rawcredit
FROM bd_creditem ci
LEFT JOIN bd_cred c ON ci.credid = c.credid
LEFT JOIN bd_subject s ON ci.subjectid = s.subjectid;
