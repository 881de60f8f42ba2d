/*
 * Reads and saves fee definitions kept in tb_Fee, scoped by BaseOp.Orgid. RetrieveList filters the
 * current organisation's fees by type, GetFeeName loads the Orgid 0 rows into the shared
 * BaseOp.FeeName table, and SaveData sends tb_Fee and tb_PrjFeeM changes in one batch.
 */
using System.Data;
using BaseClient;
namespace MasterLogic
{
	/// <summary>
	/// 费用
	/// 报关费用(0)手续费(1)运杂费(2)
	/// </summary>
	public class OparateFee //费用
	{

		public DataSet RetrieveList(string arg_fromtype)//arg_fromtype:(0)运输费用,手续费用，运杂费用
		{
			string strSql;
			strSql = "select FeeId,FeeName,Remark,FromType from tb_Fee where FromType={0}  and tb_Fee.Orgid={1} ";

			// long.Parse on the trimmed type turns " 2 " into 2, while non-numeric text throws
			// before any query runs.
			strSql = string.Format(strSql, long.Parse(arg_fromtype.Trim()).ToString(), BaseOp.Orgid.ToString());

			return BaseOp.ReturnDataSet(strSql);
		}
		public DataTable GetFeeName()
		{
			string strSql;
			strSql="select * from tb_Fee where Orgid=0 order by FromType desc";
			BaseOp.FeeName=BaseOp.ReturnDataTable(strSql);
			return BaseOp.FeeName;
		}

		public int SaveData(DataSet Arg_Set)
		{
			int i=0;
			string updateSql="";
			updateSql=BaseOp.ReturnSaveSql(Arg_Set.Tables[0],"tb_Fee","FeeId");
			updateSql=updateSql+BaseOp.ReturnSaveSql(Arg_Set.Tables[1],"tb_PrjFeeM","PrjFeeId");//通用保存函数
			// An empty batch means no rows changed, so nothing is executed and 0 is returned.
			if (updateSql.Length>0)
			{
				i=BaseOp.ExcSql(updateSql);
				if (i>0)
				{
					Arg_Set.AcceptChanges();
					BaseOp.OpenSaved();
				}
			}
			return i;
		}
	}
}
