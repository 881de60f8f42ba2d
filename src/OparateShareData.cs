/*
 * Handles share-data records for the current organization. All SQL fragments, table names, column
 * names and type names come from ResourceStrings.StringLookup by numeric key, with ids,
 * BaseOp.Orgid or caller text appended between fragments. InsertData builds a new one-table,
 * one-row DataSet in memory. SaveData then writes its table 0 through BaseOp.PublicSaveData, using
 * the same lookup keys 352 and 374 that InsertData uses for GetTableId and for the id column.
 */
using System;
using System.Data;
using System.Text;
using BaseClient;
namespace MasterLogic
{
    /// <summary>
    /// 分享的操作
    /// </summary>
    public class OparateShareData
    {
        /// <summary>
        /// 检查是否存在
        /// </summary>
        public int IsExist(string Arg_Tradeno)
        {
            StringBuilder sql = new StringBuilder();
            // Arg_Tradeno is appended as is between lookup fragments, followed by the organization
            // id. The single value returned is parsed with int.Parse.
            sql.Append(ResourceStrings.StringLookup.GetString(0));
            sql.Append(Arg_Tradeno);
            sql.Append(ResourceStrings.StringLookup.GetString(124));
            sql.Append(BaseOp.Orgid);
            sql.Append(ResourceStrings.StringLookup.GetString(152));
            return int.Parse(BaseOp.ReturnValu(sql.ToString()));
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="arg_table"> 要初始化的Table </param>
        private void IniTable(DataTable arg_table)
        {
            // Adds six columns. Their type names come from two lookup keys, 198 and 254, and are
            // resolved with Type.GetType.
            arg_table.Columns.Add(ResourceStrings.StringLookup.GetString(184), Type.GetType(ResourceStrings.StringLookup.GetString(198)));
            arg_table.Columns.Add(ResourceStrings.StringLookup.GetString(228), Type.GetType(ResourceStrings.StringLookup.GetString(254)));
            arg_table.Columns.Add(ResourceStrings.StringLookup.GetString(282), Type.GetType(ResourceStrings.StringLookup.GetString(254)));
            arg_table.Columns.Add(ResourceStrings.StringLookup.GetString(296), Type.GetType(ResourceStrings.StringLookup.GetString(254)));
            arg_table.Columns.Add(ResourceStrings.StringLookup.GetString(312), Type.GetType(ResourceStrings.StringLookup.GetString(198)));
            arg_table.Columns.Add(ResourceStrings.StringLookup.GetString(330), Type.GetType(ResourceStrings.StringLookup.GetString(198)));
        }
        /// <summary>
        /// 插入
        /// </summary>
        public DataSet InsertData()
        {
            long tmpid = 0;
            DataSet NewData = new DataSet();
            DataTable tmpt = new DataTable();
            IniTable(tmpt);
            NewData.Tables.Add(tmpt);
            DataRow row = tmpt.NewRow();
            // The new row's id comes from BaseOp.GetTableId with the same table key that SaveData
            // passes to PublicSaveData.
            tmpid = BaseOp.GetTableId(ResourceStrings.StringLookup.GetString(352));
            row[ResourceStrings.StringLookup.GetString(374)] = tmpid;
            row[ResourceStrings.StringLookup.GetString(184)] = ResourceStrings.StringLookup.GetString(400);
            // Stamps the row with the current organization so the saved record belongs to it.
            row[ResourceStrings.StringLookup.GetString(282)] = BaseOp.Orgid;
            tmpt.Rows.Add(row);
            return NewData;
        }
        /// <summary>
        /// 查询列表
        /// </summary>
        /// <param name="arg_where"> arg_where </param>
        public DataTable RetrieveList(string arg_where)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(ResourceStrings.StringLookup.GetString(406));
            sql.Append(BaseOp.Orgid);
            // arg_where follows the organization id directly, so it must bring its own leading
            // connector and spacing, or be empty.
            sql.Append(arg_where);
            sql.Append(ResourceStrings.StringLookup.GetString(482));
            return BaseOp.ReturnDataTable(sql.ToString());
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="arg_ShareDataid"> arg_ShareDataid </param>
        public int DelData(long arg_ShareDataid)
        {
            int rev;
            StringBuilder sql = new StringBuilder();
            sql.Append(ResourceStrings.StringLookup.GetString(516));
            // The id is appended straight after the lookup fragment, and the ExcSql result is
            // returned unchanged.
            sql.Append(arg_ShareDataid);
            rev = BaseOp.ExcSql(sql.ToString());
            return rev;
        }
        /// <summary>
        /// 查找一行的数据
        /// </summary>
        /// <param name="Arg_ShareDataid"> 查询字段 </param>
        /// <returns> 返回一行的 DataSet </returns>
        public DataSet RetrieveData(long Arg_ShareDataid)
        {
            StringBuilder sql = new StringBuilder();

            sql.Append(ResourceStrings.StringLookup.GetString(620));
            sql.Append(Arg_ShareDataid);

            DataSet MyDataSet = new DataSet();
            // The empty DataSet created above is replaced by the one BaseOp.ReturnDataSet returns.
            MyDataSet = BaseOp.ReturnDataSet(sql.ToString());
            return MyDataSet;
        }
        /// <summary>
        /// 保存数据.
        /// </summary>
        /// <param name="Arg_Set"> DataSet </param>
        /// <returns> int </returns>
        public int SaveData(DataSet Arg_Set)
        {
            int mintResult = 0;
            mintResult = BaseOp.PublicSaveData(Arg_Set.Tables[0], ResourceStrings.StringLookup.GetString(352), ResourceStrings.StringLookup.GetString(374));
            // Changes are accepted only after a positive result, so a failed save keeps the row
            // states for another try.
            if (mintResult > 0)
            {
                Arg_Set.AcceptChanges();
                BaseOp.OpenSaved();
            }
            return mintResult;
        }

        public DataTable ReturnOrgName()
        {
            // The lookup fragment is completed with the current organization id.
            return BaseOp.ReturnDataTable(ResourceStrings.StringLookup.GetString(710) + BaseOp.Orgid.ToString());
        }
    }
}
