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

-- 地址 (OparateAddress)
create table pcs_Address (
  mid bigint primary key, cid bigint, orgid bigint, stat varchar(20), csname varchar(100), thjc varchar(100),
  ssjt varchar(100), jglx varchar(50), lxr varchar(50), tmbh varchar(50), huozhubz varchar(20),
  fill_man varchar(50), dept varchar(50), fill_date datetime, upd_date datetime);
create table pcs_AddressChild (midm bigint primary key, mid bigint);
create table pcs_AddressContact (
  palookup_mid bigint primary key, mid bigint, xm varchar(50), mailh varchar(100),
  yddh1 varchar(50), gddh1 varchar(50), rwsj datetime);

-- 库位 (OparateBin)
create table f_Bin (
  BinID bigint primary key, BinNo varchar(50), ZoneID bigint, ZoneNo bigint, OrgID bigint, WHSID bigint,
  BinType bigint, MinQty decimal(18,4), MaxQty decimal(18,4), WaveNo varchar(50), BinOperType varchar(50),
  BinOccupyRate varchar(50), WaveID bigint, Orderno varchar(50), isdelete bigint);
create table f_Wave (WaveID bigint primary key);
create table f_warehouseZone (ZoneID bigint primary key, OrgID bigint, ZoneNo varchar(50));
create table f_otask (locationno varchar(50), status bigint, orgid bigint);
create table F_InvLot (binno varchar(50), qty decimal(18,4), status bigint, orgid bigint);
