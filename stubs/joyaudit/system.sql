-- Stand-in schema of 悦审软件's system database (系统库: line 1 of mirolin.vsi, RibbonMiroLin.dbPathServer),
-- holding only the tables and columns the MiroLin add-in reads.

CREATE TABLE sys_params (key varchar(50), value varchar(200));

CREATE TABLE Registration (employeeid integer);

CREATE TABLE employee (employeeid integer, name varchar(50));

CREATE TABLE sub_subtype (typeid integer, acctcriterionid integer);

CREATE TABLE sub_subject (
    subid integer, parentid integer, subtypeid integer, code varchar(50), name varchar(100), isdetail int,
    level int);

CREATE TABLE adt_AudityNote (id integer, content text);

CREATE TABLE adt_Conclusion (id integer, content text);

CREATE TABLE adt_AuditySign (id integer, sign varchar(20), content text);
