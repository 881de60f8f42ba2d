/*
 * Manages foreign exchange receipt verification records in tb_RevExchange for the organisation in
 * BaseOp.Orgid. InsertData creates a DataSet with one new row, RetrieveData loads one saved row,
 * and SaveData writes Tables[0] back through PublicSaveData. IsExist checks a trade number and
 * RetrieveList lists records by a caller filter.
 */
using System;
using BaseClient;
using System.Data;
using System.Text;
namespace MasterLogic
{
	/// <summary>
	/// 收汇核销
	/// </summary>
	public class OparateRevExchage //收汇核销
	{
		/// <summary>
		/// Doubles single quotes in the trade number and parses the returned count, so 0 means not
		/// found.
		/// </summary>
		public int IsExist(string Arg_Tradeno)
		{
			StringBuilder strSql=new StringBuilder("select Count(*) from tb_RevExchange where tb_RevExchange.TradeNo='");
			strSql.Append(Arg_Tradeno==null ? null : Arg_Tradeno.Replace("'","''"));
			strSql.Append("' and tb_RevExchange.Orgid=");
			strSql.Append(BaseOp.Orgid);
			strSql.Append("");
			return int.Parse(BaseOp.ReturnValu(strSql.ToString()));
		}
		public   DataSet InsertData( )
		{
			long id=0;
			// The where 1=0 clause returns no rows but still yields the table's columns, so the
			// new row gets the real tb_RevExchange schema.
			DataSet arg_set=BaseOp.ReturnDataSet("select * from tb_RevExchange where 1=0");
			DataRow dr =arg_set.Tables[0].NewRow();
			id=BaseOp.GetTableId("tb_RevExchange");
			dr["RevExchageId"]=id;
			dr["Status"]="未审核";
			dr["Orgid"]=BaseOp.Orgid;
			arg_set.Tables[0].Rows.Add(dr);
			return arg_set;
		}

		/// <summary>
		/// arg_where must start with a connective such as " and ...". Results are newest key first.
		/// </summary>
		public   DataTable RetrieveList(string arg_where)
		{
			StringBuilder strSql=new StringBuilder("select * from tb_RevExchange where tb_RevExchange.Orgid=");
			strSql.Append(BaseOp.Orgid);
			strSql.Append(arg_where);
			strSql.Append(" order by RevExchageId desc");
			return BaseOp.ReturnDataTable(strSql.ToString() );
		
		}

		public   int DelData(long arg_RevExchageid)
		{
			int i ;
			StringBuilder strSql=new StringBuilder();
			strSql.Append(" delete from tb_RevExchange where tb_RevExchange.RevExchageId=");
			strSql.Append( arg_RevExchageid);
			i=BaseOp.ExcSql( strSql.ToString());
			return i ;

		}
		public   DataSet RetrieveData(long Arg_RevExchageid)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select * from tb_RevExchange where tb_RevExchange.RevExchageId=");
			strSql.Append(Arg_RevExchageid);
			DataSet ds=new DataSet();
			ds=BaseOp.ReturnDataSet(strSql.ToString());
			return ds;
		}

		public   int SaveData(DataSet Arg_Set)
		{
			int i=0;
			// On a positive count, the DataSet's changes are accepted and BaseOp.OpenSaved is
			// called, as the fee save also does.
			i=BaseOp.PublicSaveData(Arg_Set.Tables[0],"tb_RevExchange","RevExchageId");
			if (i>0)
			{
				Arg_Set.AcceptChanges();
				BaseOp.OpenSaved();
			}
			return i;
		}
	}
}
