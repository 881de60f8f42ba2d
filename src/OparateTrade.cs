/*
 * Manages declaration documents, each stored as a header row in F_DeclareHeader with child rows in
 * F_DeclareItem and F_DeclareLog linked by MID. InsertTrade and RetrieveTrade return a DataSet
 * whose tables 0, 1 and 2 are header, items and log. SaveData expects that same layout: it asks
 * BaseOp.ReturnSaveSql for each table's statements and runs them as one batch. DelTrade removes a
 * header and then its children in a single statement list. The list methods append a SQL fragment
 * built by the caller to their query.
 */
using System;
using System.Text;
using System.Data;
using BaseClient;

namespace MasterLogic
{
    public class OparateTrade
    {
        /// <summary>
        /// Doubles single quotes so text can be placed inside a quoted SQL literal; null is
        /// returned unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 验证制单号是否已经存在
        /// </summary>
        /// <param name="Arg_csno"></param>
        /// <returns></returns>
        public int IsExistTradeno(string Arg_csno)
        {
            // Counts headers in this organisation with the given DecBookNo, so zero means the
            // number is unused. The text result is parsed with Int32.Parse.
            StringBuilder SQLstr = new StringBuilder();

            SQLstr.Append(" select count(1)  from F_DeclareHeader where DecBookNo  = '");
            SQLstr.Append(EscapeSql(Arg_csno));
            SQLstr.Append("' and orgid =");
            SQLstr.Append(BaseOp.Orgid);
            SQLstr.Append(" ");

            return Int32.Parse(BaseOp.ReturnValu(SQLstr.ToString()));

        }

        /// <summary>
        /// Same check as above, against HandBookNo.
        /// </summary>
        public int IsExistHandno(string Arg_csno)
        {
            StringBuilder SQLstr = new StringBuilder();

            SQLstr.Append(" select count(1)  from F_DeclareHeader where handbookno  = '");
            SQLstr.Append(EscapeSql(Arg_csno));
            SQLstr.Append("' and orgid =");
            SQLstr.Append(BaseOp.Orgid);
            SQLstr.Append(" ");
            return Int32.Parse(BaseOp.ReturnValu(SQLstr.ToString()));
        }


        #region 数据集初始化表
        /// <summary>
        /// 初始化表结构
        /// </summary>
        /// <param name="arg_table"></param>
        public void IniTrade(DataTable arg_table)
        {
            //表头
            arg_table.Columns.Add("ID", System.Type.GetType("System.String"));
            // Each column is added to the caller's table. Columns.Add throws
            // DuplicateNameException for a name already present, so the table must not have these
            // columns yet.
            arg_table.Columns.Add("TradeDate", System.Type.GetType("System.DateTime"));
            arg_table.Columns.Add("RegisterDate", System.Type.GetType("System.DateTime"));
            arg_table.Columns.Add("OrgID", System.Type.GetType("System.Int64"));
            arg_table.Columns.Add("Status", System.Type.GetType("System.Int64"));
            arg_table.Columns.Add("WhsID", System.Type.GetType("System.String"));
            arg_table.Columns.Add("VenderID", System.Type.GetType("System.String"));
            arg_table.Columns.Add("BuyerID", System.Type.GetType("System.String"));
            arg_table.Columns.Add("DecBookNo", System.Type.GetType("System.String"));
            arg_table.Columns.Add("HandBookNo", System.Type.GetType("System.String"));
            arg_table.Columns.Add("DecType", System.Type.GetType("System.String"));
            arg_table.Columns.Add("PortNoD", System.Type.GetType("System.String"));
            arg_table.Columns.Add("PortNoE", System.Type.GetType("System.String"));
            arg_table.Columns.Add("ShipNode", System.Type.GetType("System.String"));
            arg_table.Columns.Add("TradeMode", System.Type.GetType("System.String"));
            arg_table.Columns.Add("MoveType", System.Type.GetType("System.String"));
            arg_table.Columns.Add("MoveCode", System.Type.GetType("System.String"));
            arg_table.Columns.Add("ExportState", System.Type.GetType("System.String"));
            arg_table.Columns.Add("Remark", System.Type.GetType("System.String"));
            arg_table.Columns.Add("Creator", System.Type.GetType("System.String"));
            arg_table.Columns.Add("Modifier", System.Type.GetType("System.String"));

        }
        #endregion

        #region 新增清单
        /// <summary>
        /// 新增
        /// </summary>
        /// <returns></returns>
        public DataSet InsertTrade()
        {
            // The always-false condition 1<>1 returns no rows but still gives each of the three
            // tables its real column schema. This makes the set's tables 0, 1 and 2 match the
            // header, item and log tables that SaveData writes.
            StringBuilder SQLstr = new StringBuilder(" select * from F_DeclareHeader where 1<>1");
            SQLstr.Append(";");
            SQLstr.Append(" select * from F_DeclareItem where 1<>1;");
            SQLstr.Append(" select * from F_DeclareLog where 1<>1");
            DataSet retSet = BaseOp.ReturnDataSet(SQLstr.ToString());
            // Only the header gets a new row: ID comes from BaseOp.GetTableId, Status starts at 0
            // and OrgID is the current organisation. The item and log tables stay empty until the
            // caller adds rows.
            DataRow myRow = retSet.Tables[0].NewRow();
            long ID = BaseOp.GetTableId("F_DeclareHeader");
            myRow["ID"] = ID;
            myRow["Status"] = "0";
            myRow["OrgID"] = BaseOp.Orgid;
            retSet.Tables[0].Rows.Add(myRow);
            return retSet;
        }
        #endregion

        #region 返回结果集
        /// <summary>
        /// 返回交易清单列表
        /// </summary>
        /// <returns></returns>
        public DataTable RetrieveTradeList(string arg_where)
        {
            StringBuilder SQLStr = new StringBuilder();
            // arg_where is appended right after "h.orgid =N", so it must be empty or begin with "
            // and". For example, Orgid 5 with " and h.status=0" gives "where h.orgid =5 and
            // h.status=0 order by h.decbookno desc". VendorNo comes from a left join, so headers
            // without a matching vendor still appear, with a null VendorNo.
            SQLStr.Append("select v.VendorNo ,h.* from F_DeclareHeader h left outer join f_vendor v  on (v.orgid = h.orgid and h.vendorid = v.vendorid)  where h.orgid =");
            SQLStr.Append(BaseOp.Orgid);
            SQLStr.Append( arg_where);
            SQLStr.Append(" order by h.decbookno desc");
            return BaseOp.ReturnDataTable(SQLStr.ToString());
        }
        #endregion

        #region 删除清单
        /// <summary>
        /// 删除清单
        /// </summary>
        /// <param name="arg_Tradeid"></param>
        /// <returns></returns>
        public int DelTrade(long arg_Tradeid)
        {
            int iSucceed;
            StringBuilder sb = new StringBuilder();
            // Order matters here. The header row is deleted only if no F_declarecolumn row refers
            // to it, and the item and log deletes run only once the header is gone, so a header
            // still in use keeps its children. Example: with one matching column row, none of the
            // three deletes removes anything.
            sb.Append(" Delete from F_DeclareHeader where ID =");
            sb.Append(arg_Tradeid);
            sb.Append(" and (SELECT count(1) FROM  F_declarecolumn where F_declarecolumn.columnno = F_DeclareHeader.id and f_declarecolumn.OrgVenderType = f_DeclareHeader.OrgVenderType and f_declarecolumn.orgid = f_DeclareHeader.orgid) = 0;  Delete from F_DeclareItem where MID =");
            sb.Append(arg_Tradeid);
            sb.Append(" and not exists (select 1 from F_DeclareHeader where ID = F_DeclareItem.MID);  Delete from F_DeclareLog where MID =");
            sb.Append(arg_Tradeid);
            sb.Append(" and not exists (select 1 from F_DeclareHeader where ID = F_DeclareLog.MID)");
            iSucceed = BaseOp.ExcSql(sb.ToString());
            return iSucceed;
        }
        #endregion

        #region 返回待编辑的行
        /// <summary>
        /// 返回待编辑的行
        /// </summary>
        /// <param name="Arg_Tradeid"></param>
        /// <returns></returns>
        public DataSet RetrieveTrade(long Arg_Tradeid)
        {
            //表头编辑的String
            StringBuilder sb = new StringBuilder();
            // Three SELECTs separated by semicolons produce tables 0, 1 and 2 in header, item, log
            // order, the same indexing that SaveData relies on.
            sb.Append(" select *  from    F_DeclareHeader h where   ID =");
            sb.Append(Arg_Tradeid);
            sb.Append("  ;  select *  from   F_DeclareItem i where i.MID = ");
            sb.Append(Arg_Tradeid);
            sb.Append("  ; ");
            sb.Append(" select *  from   F_DeclareLog l where l.MID = ");
            sb.Append(Arg_Tradeid);
            sb.Append("  ; ");
            DataSet retSet = new DataSet();
            retSet = BaseOp.ReturnDataSet(sb.ToString());
            return retSet;

        }
        #endregion

        #region 数据保存函数
        /// <summary>
        /// 数据保存
        /// </summary>
        /// <param name="Arg_Set">需要保存的数据</param>
        /// <returns></returns>
        public int SaveData(DataSet Arg_Set)
        {

            StringBuilder SQLStr = new StringBuilder();
            int iSucceed = 0;

            // Statements for header, items and log are concatenated in that order into one batch,
            // so the set must hold at least three tables. When no table has changes, the builder
            // stays empty and 0 is returned without a database call.
            SQLStr.Append(BaseOp.ReturnSaveSql(Arg_Set.Tables[0], "F_DeclareHeader", "ID"));

            SQLStr.Append(BaseOp.ReturnSaveSql(Arg_Set.Tables[1], "F_DeclareItem", "ID"));

            SQLStr.Append(BaseOp.ReturnSaveSql(Arg_Set.Tables[2], "F_DeclareLog", "ID"));


            if (SQLStr.Length > 0)
            {
                try
                {
                    // Any exception from the batch becomes -1, which separates a failed save from
                    // 0, meaning nothing was written. AcceptChanges runs only after a positive
                    // result.
                    iSucceed = BaseOp.ExcSql(SQLStr.ToString());
                    if (iSucceed > 0)
                    {
                        Arg_Set.AcceptChanges();
                        BaseOp.OpenSaved();
                    }
                }
                catch (Exception)
                {
                    iSucceed = -1;
                }
            }

            return iSucceed;
        }
        #endregion

        #region 返回表体结果集
        /// <summary>
        /// 表体POPMEMO需要的结果集
        /// </summary>
        /// <returns></returns>
        public DataTable DeclarememoList(string arg_where)
        {
            StringBuilder SQLStr = new StringBuilder();

            // The query ends after the joins with no WHERE, so arg_where must carry the whole
            // clause, e.g. " where d.mid = 12", or be empty to return every item row. The header's
            // Lvl column is exposed as Level_id.
            SQLStr.Append(" select m.Lvl as Level_id, m.orgid,m.id, d.mid, d.lineno, d.skuid ,s.ShopSku, d.sku,d.checkno,d.declareqty,d.decltotal,d.currentcode,m.status,d.unit,d.totalamt,m.decbookno  from f_declareitem d  left outer join F_SKU s on d.orgid = s.orgid and d.skuid = s.skuid left outer join F_declareheader m on d.orgid = m.orgid and d.mid = m.ID ");
            SQLStr.Append(arg_where);
            SQLStr.Append(" ");
            return BaseOp.ReturnDataTable(SQLStr.ToString());
        }
        #endregion

        #region 修改并关联
        /// <summary>
        /// 修改并关联
        /// </summary>
        public void UpdatePdDeclareItem()
        {
            StringBuilder SQLStr = new StringBuilder();
            SQLStr.Append(" update F_pdserveitem set declareno = (");
            SQLStr.Append(" case when t.status <> 1 then '' else d.ImeiNo end where d.id = t.imeinotype and d.oQty =");
            SQLStr.Append(")");
            SQLStr.Append(" from F_DeclareItem d,{0} t where d.mid = t.id and d.sku = t.sku and d.orgid = t.orgid and t.Id in ({1})");
            BaseOp.ExcSql(SQLStr.ToString());
        }
        #endregion
    }
}
