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

-- 货运公司 (OparateClient): t_courier 是表，c_cs_ba 和 couriersheet 是它的视图
create table t_courier (
  v00223 bigint primary key, orgid bigint, csno varchar(50), csname varchar(100), linkman varchar(50),
  cshp varchar(50), csaddr varchar(200), csfx varchar(50), fare varchar(50), area varchar(50), ace varchar(50),
  email varchar(100), webaddr varchar(100), d000 varchar(50), bankaccount varchar(50), hostip varchar(50),
  d002 varchar(50), v01765 varchar(50), d003 varchar(50), d006 varchar(50), bank varchar(50),
  d0101 varchar(30), d0100 varchar(30), c_cs_attr datetime, d008 varchar(50), d004 varchar(50),
  cstel varchar(50), d007 varchar(50), d009 varchar(50), d0099 varchar(50), d0102 varchar(50),
  d0103 varchar(50), d0104 varchar(50), d0105 varchar(50), d0106 varchar(50), d0107 varchar(50),
  d0108 varchar(50), d0109 varchar(50), d0110 varchar(50), d0111 varchar(50), mnemonic varchar(50),
  v00223id bigint, isDel varchar(10), csImgfile varchar(200), csImgScrPath varchar(200),
  csImgPath varchar(300), cslogofile varchar(200), cslogoScrpath varchar(200), cslogopath varchar(300));
create view c_cs_ba as select t_courier.*, orgid as d001, 100 as cssubtype from t_courier;
create view couriersheet as select t_courier.*, d004 as isuse from t_courier;
create table c_cs_addr (a002231 bigint primary key, v00223 bigint, isDel varchar(10));
create table c_cs_attr (R00223 bigint primary key, v00223 bigint);
create table c_cs_con (L00223 bigint primary key, v00223 bigint, isDel varchar(10));
create table c_cs_part (F00223 bigint primary key, v00223 bigint);
create table ver_co_track (v00223 bigint, cssubtype bigint);
create table courier_ba (v00223 bigint);
create table t_ge_courier (v00223 bigint);
create table upgindoc (v00223 bigint);

-- 客户费用设定 (OparateCsFee)
create table masterop_receivefee (
  masterRecFeeID bigint primary key, masterOrgID bigint, masterCustomsID bigint, masterCustomsName varchar(100),
  masterFormType varchar(50), masterFormTypeName varchar(100), masterfeeType varchar(50),
  masterComID bigint, masterComName varchar(100), masterEXPComID bigint, masterEXPComName varchar(100),
  masterCustomsFee varchar(50), masterCreateDate datetime, masterCreateBy varchar(50),
  masterStartDate datetime, masterEndDate datetime, masterState varchar(20));
create table masterop_receivefee2 (masterRecFeeID bigint);
create table masterop_recfeetoard (
  masterRFToardID bigint primary key, masterRecFeeID bigint, masterFeeID bigint, masterToardName varchar(100),
  masterToardName_en varchar(100), masterFee decimal(18,4), masterUpLimFee decimal(18,4), masterLowLimFee decimal(18,4),
  masterUnit varchar(50), masterUnitValu varchar(50), masterRemark varchar(200), masterState varchar(20));
create table masterop_bsfee (
  masterFeeID bigint primary key, masterFeeName varchar(100), masterFeeName_en varchar(100),
  masterFeeType varchar(50), masterFee decimal(18,4));
create table masterbd_bscompany (
  masterComID bigint primary key, masterOrgID bigint, masterCompType varchar(10), masterCompany varchar(100),
  masterComName varchar(100), masterComName_EN varchar(100), masterOPType varchar(50), masterUserOPType varchar(50),
  masterManName varchar(50), masterLocalMan varchar(50), masterLocalMan_EN varchar(50), masterManTel varchar(50),
  masterManFax varchar(50), masterManEmail varchar(100), masterMobile varchar(50), masterCity varchar(50),
  masterFax varchar(50), masterOPCity varchar(50), masterOPPlace varchar(100), masterLoadFee varchar(50),
  masterDischargeFee varchar(50), masterCustomsFee varchar(50), masterTruckFee varchar(50), masterCarFee varchar(50),
  masterAddr1 varchar(200), masterAddr1_EN varchar(200));
create table masterbd_bsarea (masterComID bigint);
create table masterop_bssetfee (
  masterSetFeeID bigint primary key, masterOrgID bigint, masterFormType varchar(50),
  masterFormTypeName varchar(100), masterfeeType varchar(50), masterEXPComID bigint, masterEXPComName varchar(100),
  masterCreateDate datetime, masterCreateBy varchar(50), masterStartDate datetime, masterEndDate datetime);
create table masterop_bssetgd (
  masterSetFeeID bigint, masterFeeID bigint, masterToardName varchar(100), masterToardName_en varchar(100),
  masterFee decimal(18,4), masterUpLimFee decimal(18,4), masterLowLimFee decimal(18,4), masterUnit varchar(50),
  masterUnitValu varchar(50), masterRemark varchar(200));

-- 费用 (OparateFee)
create table tb_Fee (FeeId bigint primary key, FeeName varchar(100), Remark varchar(200), FromType bigint, Orgid bigint);
create table tb_PrjFeeM (PrjFeeId bigint primary key);

-- PD权单 (OparatePd)
create table tb_Pd (
  PdId bigint primary key, Orgid bigint, Status varchar(20), Grosswt decimal(18,4), IsForeign decimal(18,4),
  Net decimal(18,4), Volume decimal(18,4), InsuranceValue decimal(18,4), IssueDate datetime, MaturityDate datetime,
  DespatchID datetime, ReceiptTime datetime, CompletingTime datetime, KPEndTime datetime, DepartureDate datetime,
  DeclareDate datetime, DynCode varchar(50), No varchar(50), TotalBoxNumber varchar(50), CompareInd decimal(18,4),
  Pkgs varchar(50), Mark varchar(200), IsNeedKP varchar(10), TradeType varchar(50), IsBonded varchar(10),
  IsForeignStock varchar(10), IOType varchar(10), JyCustType varchar(50), IssuingBank varchar(100), IsSend varchar(10),
  SentBirdInd varchar(10), FinanceInd varchar(10), FinanceName varchar(100), FinanceVoucherInd varchar(10),
  FinanceVoucher varchar(100), CertifyClsInd varchar(10), WaybillID varchar(50), FreightCode varchar(50),
  InsuranceCode varchar(50), InsuranceDocletter varchar(100), ShippingID varchar(50), EntryID varchar(50),
  EntryName varchar(100));
create table tb_PdPic (
  PdPicId bigint primary key, PdId bigint, Status varchar(20), Type varchar(50), Path varchar(200),
  PicName varchar(100), Pic longblob, IsLocked varchar(10), IsSend varchar(10), Remark varchar(200));

-- 收汇核销 (OparateRevExchage)
create table tb_RevExchange (RevExchageId bigint primary key, Orgid bigint, TradeNo varchar(50), Status varchar(20));

-- 报关清单 (OparateTrade)
create table F_DeclareHeader (
  ID bigint primary key, OrgID bigint, Status bigint, TradeDate datetime, RegisterDate datetime, WhsID varchar(50),
  VenderID varchar(50), vendorid bigint, BuyerID varchar(50), DecBookNo varchar(50), HandBookNo varchar(50),
  DecType varchar(50), PortNoD varchar(50), PortNoE varchar(50), ShipNode varchar(50), TradeMode varchar(50),
  MoveType varchar(50), MoveCode varchar(50), ExportState varchar(50), Remark varchar(200), Creator varchar(50),
  Modifier varchar(50), OrgVenderType varchar(50), Lvl bigint);
create table F_DeclareItem (
  ID bigint primary key, MID bigint, orgid bigint, lineno bigint, skuid bigint, sku varchar(50), checkno varchar(50),
  declareqty decimal(18,4), decltotal decimal(18,4), currentcode varchar(20), unit varchar(20), totalamt decimal(18,4));
create table F_DeclareLog (ID bigint primary key, MID bigint);
create table f_vendor (vendorid bigint, orgid bigint, VendorNo varchar(50));
create table F_declarecolumn (columnno bigint, OrgVenderType varchar(50), orgid bigint);
create table F_SKU (skuid bigint, orgid bigint, ShopSku varchar(50));

-- 车辆 (OparateVoiture)
create table Voiture (
  VoitureID bigint primary key, Orgid bigint, Carno varchar(50), BiaoTH varchar(50), LastModified datetime,
  OprState varchar(20), AirBagNum bigint, HuoID varchar(50), SeatNo bigint, InTime datetime, OutTime datetime,
  CurWhs varchar(50), EgnieNo varchar(50), Ownedby bigint, Type varchar(20), Voitype varchar(50), OwnName varchar(50),
  Remark varchar(200), QYearD varchar(10), QMonth varchar(10), CheckDY varchar(50), Inluo varchar(50), Diao varchar(50),
  Cre varchar(50), Bao varchar(50), baoxianF decimal(18,4), Bzhong varchar(50), bxxian varchar(50), SYdate datetime);
create table Voiture_Att (ID bigint primary key, Voitureid bigint);
create table depandrule (
  menuid varchar(50), rule varchar(50), name varchar(50), prefix varchar(20), code varchar(50),
  valD datetime, valI bigint, value varchar(50));
create table AuthTable (UserID bigint, TableName varchar(50), TableID bigint);
