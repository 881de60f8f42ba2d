/*
 * Maintains Warehouse rows, which are outlets or warehouses, through SQL strings run by
 * BaseClient.BaseOp. InsertWhs builds a new record in memory, using a single table whose columns
 * come from IniWhs, while RetrieveWhs loads an existing row. Either DataSet then goes to SaveData,
 * which writes only table 0. List queries and the parent rename in UpDataWhs are limited to the
 * session's Orgid. isExist, isUsed, DelWhs and RetrieveWhs filter only by number or id.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using BaseClient;  

namespace MasterLogic
{
    /// <summary>
    /// 网点/仓库维护
    /// </summary>
    public class OparateWhs
    {
        /// <summary>
        /// 判断是否存在
        /// </summary>
        /// <param name="Arg_Whsno"></param>
        /// <returns></returns>
        public int isExist(string Arg_Whsno)
        {
            // Counts matches by Whsno across all organisations, since there is no Orgid condition.
            // Quotes are doubled and null becomes empty.
            StringBuilder Ssql = new StringBuilder("Select count(*) from Warehouse where Whsno='");
            Ssql.Append((Arg_Whsno ?? "").Replace("'", "''"));
            Ssql.Append("'");
            return int.Parse(BaseClient.BaseOp.ReturnValu(Ssql.ToString()));
        }

        /// <summary>
        /// 初始化网点信息
        /// </summary>
        /// <param name="arg_table"></param>
        private void IniWhs(DataTable arg_table)
        {
            // The schema is built by hand, so a new row carries only these seventeen columns;
            // RetrieveWhsList also selects BreakD, which is not among them.
            arg_table.Columns.Add("OprState", Type.GetType("System.String"));
            arg_table.Columns.Add("Whsid", Type.GetType("System.Int64"));
            arg_table.Columns.Add("Whsno", Type.GetType("System.String"));
            arg_table.Columns.Add("Orgid", Type.GetType("System.Int64"));
            arg_table.Columns.Add("SaleD", Type.GetType("System.DateTime"));
            arg_table.Columns.Add("ExpiryD", Type.GetType("System.DateTime"));
            arg_table.Columns.Add("ExpiryNumD", Type.GetType("System.DateTime"));
            arg_table.Columns.Add("WName", Type.GetType("System.String"));
            arg_table.Columns.Add("BehiND", Type.GetType("System.String"));
            arg_table.Columns.Add("BehindText", Type.GetType("System.String"));
            arg_table.Columns.Add("LinkPh", Type.GetType("System.String"));
            arg_table.Columns.Add("LinkMan", Type.GetType("System.String"));
            arg_table.Columns.Add("Contant", Type.GetType("System.String"));
            arg_table.Columns.Add("FilmOpe", Type.GetType("System.String"));
            arg_table.Columns.Add("Fax", Type.GetType("System.String"));
            arg_table.Columns.Add("Address", Type.GetType("System.String"));
            arg_table.Columns.Add("Remark", Type.GetType("System.String"));
        }
        /// <summary>
        /// 创建网点信息
        /// </summary>
        /// <returns></returns>
        public DataSet InsertWhs()
        {

            Int64 NewCode = 0;
            DataSet MSet = new DataSet();
            DataTable Whstable = new DataTable();
            // IniWhs must run before NewRow so the row has Whsid, OprState and Orgid columns to
            // fill.
            IniWhs(Whstable);
            MSet.Tables.Add(Whstable);
            DataRow Uorw = Whstable.NewRow();

            // The key is taken from GetTableId when the record is created, not when it is saved.
            NewCode = BaseClient.BaseOp.GetTableId("Warehouse");
            Uorw["Whsid"] = NewCode;
            Uorw["OprState"] = "新建";
            Uorw["Orgid"] = BaseClient.BaseOp.Orgid;

            Whstable.Rows.Add(Uorw);
            return MSet;
        }

        /// <summary>
        /// 查询网点列表
        /// </summary>
        /// <param name="arg_where"></param>
        /// <returns></returns>
        public DataTable RetrieveWhsList(string arg_where)
        {
            StringBuilder Ssql = new StringBuilder("SELECT Whsid,Whsno,WName,BehiND,BehindText,LinkPh,LinkMan,SaleD,Contant,ExpiryD,ExpiryNumD,BreakD,FilmOpe,Fax,Address,Remark FROM warehouse where Orgid =");
            // arg_where follows the unquoted Orgid directly, so it must begin with a separator.
            // For example, " and WName='X'" gives "...where Orgid =3 and WName='X'".
            Ssql.Append(BaseClient.BaseOp.Orgid);
            Ssql.Append(arg_where);
            Ssql.Append(" ORDER BY Whsno ");
            return BaseClient.BaseOp.ReturnDataTable(Ssql.ToString());
        }

        public int DelWhs(Int64 arg_Whsid)
        {
            int Rint;
            // Deletes by id alone and returns ExcSql's result; this method does not call isUsed or
            // check acct.
            string sql = "Delete from warehouse where whsid =" + arg_Whsid.ToString();
            Rint = BaseClient.BaseOp.ExcSql(sql);
            return Rint;
        }

        /// <summary>
        /// 获取网点信息
        /// </summary>
        /// <param name="Arg_Whsid"></param>
        /// <returns></returns>
        public DataSet RetrieveWhs(Int64 Arg_Whsid)
        {
            string Ssql = "Select * from Warehouse Where Whsid = " + Arg_Whsid.ToString();
            DataSet MSet = new DataSet();
            MSet = BaseClient.BaseOp.ReturnDataSet(Ssql);
            return MSet;

        }

        /// <summary>
        /// 保存网点信息
        /// </summary>
        /// <param name="Arg_Set"></param>
        /// <returns></returns>
        public int SaveData(DataSet Arg_Set)
        {
            int ReturnI = 0;

            // Only table 0 is passed to PublicSaveData, with Whsid as the key column.
            ReturnI = BaseClient.BaseOp.PublicSaveData(Arg_Set.Tables[0], "Warehouse", "Whsid");
            // Changes are accepted only after a positive return, so a failed save leaves the rows
            // pending.
            if (ReturnI > 0)
            {
                Arg_Set.AcceptChanges();
                BaseClient.BaseOp.OpenSaved();
            }
            return ReturnI;
        }

        /// <summary>
        /// 更新相关联的网点表中的上级为新的上级
        /// </summary>
        /// <param name="newwhs"></param>
        /// <param name="oldwhs"></param>
        public void UpDataWhs(string newwhs, string oldwhs)
        {
            // Every row in the session's organisation whose behind equals oldwhs is repointed to
            // newwhs; for example, renaming parent A01 to A02 moves all of its children. ExcSql's
            // result is discarded.
            StringBuilder Ssql = new StringBuilder("update warehouse set behind ='");
            Ssql.Append((newwhs ?? "").Replace("'", "''"));
            Ssql.Append("' where Orgid=");
            Ssql.Append(BaseClient.BaseOp.Orgid);
            Ssql.Append(" and behind='");
            Ssql.Append((oldwhs ?? "").Replace("'", "''"));
            Ssql.Append("'");
            BaseClient.BaseOp.ExcSql(Ssql.ToString());
        }

        /// <summary>
        /// 判断网点是否被使用
        /// </summary>
        /// <param name="Arg_Whsid"></param>
        /// <returns></returns>
        public int isUsed(string Arg_Whsid)
        {
            // Counts acct rows that hold this id as a quoted string value; a nonzero result is
            // what marks the outlet as used.
            StringBuilder Ssql = new StringBuilder("Select count(*) from acct where Whsid='");
            Ssql.Append((Arg_Whsid ?? "").Replace("'", "''"));
            Ssql.Append("'");
            return int.Parse(BaseClient.BaseOp.ReturnValu(Ssql.ToString()));
        }

    }
}
