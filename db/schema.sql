-- 表编号计数器 (BaseOp.GetTableId)
create table sys_tableid (tablename varchar(100) primary key, lastid bigint not null);

-- 货运单报表定义 (BaseOp.CourierReport)
create table billreport (billreportid bigint primary key, cssubtype bigint, sqltext varchar(4000));

-- 网点/仓库 (OparateWhs)
create table Warehouse (
  Whsid bigint primary key, Whsno varchar(50), OprState varchar(20), Orgid bigint,
  SaleD datetime, ExpiryD datetime, ExpiryNumD datetime, BreakD datetime,
  WName varchar(100), BehiND varchar(50), BehindText varchar(100), LinkPh varchar(50), LinkMan varchar(50),
  Contant varchar(100), FilmOpe varchar(50), Fax varchar(50), Address varchar(200), Remark varchar(200));
create table acct (Whsid bigint);
