/*
 * Reads and writes warehouse bin rows in f_Bin for the organisation held in BaseOp.Orgid, building
 * each SQL statement as text and handing it to BaseOp to run. String arguments pass through
 * EscapeSql before they are put inside quotes, while numeric ids are appended directly. InsertBin
 * prepares a new bin in memory using the IniBin column layout, and SaveData later writes it by
 * asking BaseOp.ReturnSaveSql for statements built from the table's changes. DelBin removes a row
 * outright, whereas DelRow only sets isdelete. isExist and isUsed return row counts, where zero
 * means no match.
 */
using System;
using System.Text;
using System.Data;
using BaseClient;

namespace MasterLogic
{
    public class OparateBin
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. A'1
        /// becomes A''1. Null comes back as null, and StringBuilder.Append of a null string adds
        /// nothing, so a null bin number is compared as ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns how many f_Bin rows in the current organisation have this bin number, so zero
        /// means the number is free. BaseOp.ReturnValu returns the count as text and Int32.Parse
        /// turns it into an int, so a non-numeric result throws FormatException.
        /// </summary>
        public int isExist(string Arg_Binno)
        {
            StringBuilder SQLstr = new StringBuilder();
            SQLstr.Append(" select count(1) from f_Bin where orgid =");
            SQLstr.Append(BaseOp.Orgid);
            SQLstr.Append(" and binno='");
            SQLstr.Append(EscapeSql(Arg_Binno));
            SQLstr.Append("'");
            return Int32.Parse(BaseOp.ReturnValu(SQLstr.ToString()));
        }

        #region 返回结果集
        /// <summary>
        /// Lists every bin of the current organisation, with the zone number from f_warehouseZone
        /// placed before the bin columns. The left joins keep bins that have no wave or zone, which
        /// then get a null ZoneNo. Orgid is repeated in each join condition so that a zone with the
        /// same ZoneID in another organisation does not match.
        /// </summary>
        public DataSet RetrieveList()
        {
            StringBuilder SQLStr = new StringBuilder();
            SQLStr.Append(" select v.ZoneNo,b.* from f_bin b left outer join f_Wave w on (b.waveid=w.waveid and b.orgid=");
            SQLStr.Append(BaseOp.Orgid);
            SQLStr.Append(")  left outer join f_warehouseZone v ");
            SQLStr.Append(" on (b.orgid=v.orgid and b.ZoneID =v.ZoneID and v.orgid=");
            SQLStr.Append(BaseOp.Orgid);
            SQLStr.Append(") ");
            SQLStr.Append(" where b.orgid=");
            SQLStr.Append(BaseOp.Orgid);
            SQLStr.Append(" ");
            return BaseOp.ReturnDataSet(SQLStr.ToString());
        }


        /// <summary>
        /// Filters by warehouse id instead of organisation, and the zone join matches on orgid and
        /// ZoneID only.
        /// </summary>
        public DataSet RetrieveList(long arg_whsid)
        {
            StringBuilder SQLStr = new StringBuilder(" select v.ZoneNo,b.* from f_bin b left outer join f_Wave w on (b.waveid=w.waveid and b.whsid=");
            SQLStr.Append(arg_whsid);
            SQLStr.Append(") ");
            SQLStr.Append(" left outer join f_warehouseZone v on(b.orgid=v.orgid and b.ZoneID =v.ZoneID ) where b.whsid=");
            SQLStr.Append(arg_whsid);
            SQLStr.Append(" ");
            return BaseOp.ReturnDataSet(SQLStr.ToString());
        }

  
        public DataSet RetrieveList(long arg_whsid, string arg_sort)
        {
            StringBuilder SQLStr = new StringBuilder(" select v.ZoneNo,b.* from f_bin b left outer join f_Wave w on (b.waveid=w.waveid and b.whsid=");
            SQLStr.Append(arg_whsid);
            SQLStr.Append(") ");
            SQLStr.Append(" left outer join f_warehouseZone v on (b.orgid=v.orgid and b.ZoneID =v.ZoneID ) where b.whsid=");
            SQLStr.Append(arg_whsid);
            // arg_sort is placed after "order by" exactly as given, so it must be a column list
            // such as "b.BinNo desc". Null or empty leaves the database's own row order.
            if (!string.IsNullOrEmpty(arg_sort))
                SQLStr.Append(" order by " + arg_sort);
            return BaseOp.ReturnDataSet(SQLStr.ToString());
        }

        #endregion

        #region 数据保存函数
        /// <summary>
        /// Saves the changes held in the first table of the set. An empty SQL string means there is
        /// nothing to write, and the method then returns 0 without calling the database.
        /// AcceptChanges marks the rows unchanged only when ExcSql reports more than zero;
        /// otherwise the rows keep their state so the save can be tried again.
        /// </summary>
        public int SaveData(DataSet Arg_Set)
        {
            int iSucceed = 0;

            string Sql = BaseOp.ReturnSaveSql(Arg_Set.Tables[0], "f_Bin", "binid");

            if (Sql.Length > 0)
            {
                iSucceed = BaseOp.ExcSql(Sql);
                if (iSucceed > 0)
                {
                    Arg_Set.AcceptChanges();
                    BaseOp.OpenSaved();
                }
            }
            return iSucceed;

        }

        /// <summary>
        /// Same flow as the DataSet overload, for a table that is not wrapped in a set.
        /// </summary>
        public int SaveData(DataTable Arg_table)
        {
            int iSucceed = 0;
            string Sql = BaseOp.ReturnSaveSql(Arg_table, "f_Bin", "binid");

            if (Sql.Length > 0)
            {
                iSucceed = BaseOp.ExcSql(Sql);
                if (iSucceed > 0)
                {
                    Arg_table.AcceptChanges();
                    BaseOp.OpenSaved();
                }
            }
            return iSucceed;
        }

        #endregion

        #region 初始函数
        private void IniBin(DataTable arg_table)
        {
            // Defines the in-memory layout of a new bin row. Columns.Add throws
            // DuplicateNameException if the table already has one of these names, so this suits
            // only a fresh table like the one InsertBin creates.
            arg_table.Columns.Add("BinNo", System.Type.GetType("System.String"));
            arg_table.Columns.Add("BinID", System.Type.GetType("System.Int64"));
            arg_table.Columns.Add("ZoneID", System.Type.GetType("System.Int64"));
            arg_table.Columns.Add("ZoneNo", System.Type.GetType("System.Int64"));
            arg_table.Columns.Add("OrgID", System.Type.GetType("System.Int64"));
            arg_table.Columns.Add("WHSID", System.Type.GetType("System.Int64"));
            arg_table.Columns.Add("BinType", System.Type.GetType("System.Int64"));
            arg_table.Columns.Add("MinQty", System.Type.GetType("System.Decimal"));
            arg_table.Columns.Add("MaxQty", System.Type.GetType("System.Decimal"));
            arg_table.Columns.Add("WaveNo", System.Type.GetType("System.String"));
            arg_table.Columns.Add("BinOperType", System.Type.GetType("System.String"));
            arg_table.Columns.Add("BinOccupyRate", System.Type.GetType("System.String"));
            arg_table.Columns.Add("WaveID", System.Type.GetType("System.Int64"));
        }
        #endregion

        #region 新增库位
        /// <summary>
        /// Returns a set with one unsaved bin row. BinID is taken from BaseOp.GetTableId before any
        /// insert, and the row carries the given warehouse and zone, the current organisation,
        /// WaveID 1 and BinNo "AAAA". Nothing reaches the database until the row is passed to
        /// SaveData.
        /// </summary>
        public DataSet InsertBin(long arg_whsid, long arg_ZoneID)
        {
            long ID = 0;
            //实例化dataset 
            DataSet retSet = new DataSet();
            DataTable dtBin = new DataTable();
            IniBin(dtBin);
            retSet.Tables.Add(dtBin);
            //创建一个对象
            DataRow drBin = dtBin.NewRow();
            //获得ID值
            ID = BaseOp.GetTableId("f_Bin");
            //取得数据
            drBin["BinID"] = ID;
            drBin["BinNo"] = "AAAA";
            drBin["ZoneID"] = arg_ZoneID;
            drBin["WHSID"] = arg_whsid;
            drBin["WaveID"] = 1;
            drBin["OrgID"] = BaseOp.Orgid;
            //将新创建的对象添加到表中
            dtBin.Rows.Add(drBin);
            return retSet;
        }
        #endregion


        #region 删除库位
        /// <summary>
        /// Deletes the f_bin row outright, matching by id only with no organisation filter, and
        /// returns whatever ExcSql reports for the statement.
        /// </summary>
        public int DelBin(long arg_Binid)
        {
            int iSucceed;
            string sql = "delete from f_bin where binid =" + arg_Binid.ToString();
            iSucceed = BaseOp.ExcSql(sql);
            return iSucceed;
        }
        #endregion


        #region 返回待编辑的行
        /// <summary>
        /// Fetches the single bin row with this id for editing; the returned set can be changed and
        /// handed back to SaveData(DataSet).
        /// </summary>
        public DataSet RetrieveBin(long Arg_Binid)
        {
            string str = "select * from f_bin where binid =" + Arg_Binid.ToString();
            DataSet retSet = new DataSet();
            retSet = BaseOp.ReturnDataSet(str);
            return retSet;
        }
        #endregion

        //自动生成库位编号更新
        public void UpDataBinNo(string newBinNo, string oldBinNo)
        {
            // Builds one UPDATE with string.Format, where {0} is the new number, {1} the old
            // number and {2} the organisation. On the bin whose BinNo equals the new number,
            // Orderno becomes the new number if an f_otask row with that locationno and status
            // below 2 exists, and the old number otherwise.
            StringBuilder sb = new StringBuilder(" update F_Bin set Orderno =   case when EXISTS ");
            sb.Append( " (select 1 from f_otask where locationno = '{0}' and status<2 and orgid = {2}) then '{0}' ELSE '{1}' END where BinNo = '{0}' and orgid = {2}");
            BaseOp.ExcSql(string.Format(sb.ToString(),EscapeSql(newBinNo),EscapeSql(oldBinNo),BaseOp.Orgid));
        }

        #region 验证货位是否已经使用

        /// <summary>
        /// Counts stock lots in this bin with quantity above zero and status 2, 5 or 7; a non-zero
        /// result means the bin still holds such stock.
        /// </summary>
        public int isUsed(string Arg_Binno)
        {
            StringBuilder SQLstr = new StringBuilder("  select count(1) from F_InvLot where qty>0 and (status = 5 or Status = 7 or Status = 2) and orgid =");
            SQLstr.Append(BaseOp.Orgid);
            SQLstr.Append(" and binno = '");
            SQLstr.Append(EscapeSql(Arg_Binno));
            SQLstr.Append("'");
            return Int32.Parse(BaseOp.ReturnValu(SQLstr.ToString()));
        }
        #endregion

        /// <summary>
        /// Marks the bin deleted through isdelete rather than removing the row. Int64.Parse throws
        /// on a non-numeric id, and that exception is caught together with any database error to
        /// return 0. Otherwise the method returns 1 whether or not a row matched.
        /// </summary>
        public int DelRow(string Binid)
        {
            try
            {
                StringBuilder SQLStr = new StringBuilder(" Update f_bin ");
                SQLStr.Append(" set isdelete =1 ");
                SQLStr.Append(" where BinID = " + Int64.Parse(Binid).ToString());
                BaseOp.ExcSql(SQLStr.ToString());
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
