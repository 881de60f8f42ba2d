/*
 * Reads and writes address records in pcs_Address and their rows in pcs_AddressChild and
 * pcs_AddressContact, building SQL text and running it through BaseOp. AddRow and RetrieveRow each
 * return a DataSet whose three tables are, in order, the address, child and contact tables.
 * SaveData writes that same three-table set back in one batch. The huozhubz column is set to "NO"
 * by AddRow, read by isAuditing and overwritten by Approve.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Data.SqlClient;
using BaseClient;

namespace MasterLogic
{
	public class OparateAddress
	{
		public int IsExistcsname(string Arg_csname)
		{
			StringBuilder _sql = new StringBuilder("select count(*) from pcs_Address where thjc='");
			// Doubling single quotes keeps the value inside the SQL literal, and null becomes an
			// empty string. The match is against thjc, not csname.
			_sql.Append((Arg_csname ?? "").Replace("'", "''"));
			_sql.Append("'");

			// The count is parsed to an int, so 0 means no row has that thjc.
			return int.Parse(BaseOp.ReturnValu(_sql.ToString()));
		}
		public DataSet AddRow()
		{
			DateTime _sdt = BaseOp.GetServerDateTime();
			StringBuilder _sql = new StringBuilder();
			// The condition 1=2 returns no rows but still gives each table's columns. That lets
			// NewRow build a row with the right schema.
			_sql.Append("select * from pcs_Address where 1=2;");
			_sql.Append("select * from pcs_AddressChild where 1=2;");
			_sql.Append("select * from pcs_AddressContact where 1=2 ;");
			DataSet _sourceSet = new DataSet();
			_sourceSet = BaseOp.ReturnDataSet(_sql.ToString());
			long _id = BaseOp.GetTableId("pcs_Address");
			_sdt = BaseOp.GetServerDateTime();
			DataRow _sourceRow = _sourceSet.Tables[0].NewRow();
			// The cid column gets the same id as mid. Lookups by cid and deletes by mid then reach
			// the same row.
			_sourceRow["mid"] = _id;
			_sourceRow["cid"] = _id;
			_sourceRow["stat"] = "036";
			_sourceRow["csname"] = "部门";
			_sourceRow["fill_man"] = BaseOp.Username;
			_sourceRow["dept"] = BaseOp.Dept;
			_sourceRow["orgid"] = BaseOp.Orgid;
			_sourceRow["fill_date"] = _sdt.ToString("yyyy-MM-dd HH:mm:ss");
			_sourceRow["upd_date"] = _sdt.ToString("yyyy-MM-dd HH:mm:ss");
			_sourceRow["huozhubz"] = "NO";
			_sourceSet.Tables[0].Rows.Add(_sourceRow);
			return _sourceSet;
		}
		public DataTable RetrieveList(string Arg_where)
		{
			StringBuilder _sql = new StringBuilder("select cid,csname,thjc,ssjt,jglx from pcs_Address where orgid=");
			_sql.Append(BaseOp.Orgid);
			// Arg_where is placed straight after the orgid value, so it must start with a
			// connective such as " and ", or be empty.
			_sql.Append(Arg_where);
			_sql.Append(" order by fill_date desc");
			return BaseOp.ReturnDataTable(_sql.ToString());
		}
		public DataSet RetrieveRow(long Arg_AddressMid)
		{
			StringBuilder _sql = new StringBuilder();
			// The address is matched on cid, while its child and contact rows are matched on mid.
			_sql.Append("select * from pcs_Address where cid =" + Arg_AddressMid.ToString() + ";");
			_sql.Append("select * from pcs_AddressChild where mid=" + Arg_AddressMid.ToString() + ";");
			_sql.Append("select * from pcs_AddressContact where mid=" + Arg_AddressMid.ToString() + " ;");
			DataSet _sourceSet = new DataSet();
			_sourceSet = BaseOp.ReturnDataSet(_sql.ToString());
			return _sourceSet;
		}
		public DataSet RetrieveRow(string csid,string thjc)
		{
			string sql = @"select A.cid,a.thjc,a.csname,a.lxr,b.xm,b.mailh,b.yddh1,b.gddh1,b.rwsj 
from pcs_Address as A inner join pcs_AddressContact as B on a.mid=b.mid where (A.mid={0}) or (A.thjc='{1}')";
			long _csid;
			// If parsing fails, _csid stays 0. For example, csid "abc" with thjc "X" gives
			// (A.mid=0) or (A.thjc='X'). The inner join drops addresses that have no contact row.
			long.TryParse(csid, out _csid);
			sql = string.Format(sql, _csid, (thjc ?? "").Replace("'", "''"));
            DataSet _sourceSet = new DataSet();
			_sourceSet = BaseOp.ReturnDataSet(sql);
			return _sourceSet;

		}
		public int DelBill(long Arg_AddressMid)
		{
			int _ret;
			StringBuilder _sql = new StringBuilder();

			_sql.Append("delete from pcs_Address where mid=");
			_sql.Append(Arg_AddressMid);
			_sql.Append(";delete from pcs_AddressChild where mid=");
			_sql.Append(Arg_AddressMid);
			_sql.Append(";delete from pcs_AddressContact where mid=");
			_sql.Append(Arg_AddressMid);
			_ret = BaseOp.ExcSql(_sql.ToString());
			if (_ret > 0)
			{
				CallFileManageService _cfms = new CallFileManageService();
			}

			return _ret;
		}
		public int SaveData(DataSet Arg_Set)
		{
			StringBuilder _sql = new StringBuilder();//保存sql语句
			int _ret = 0;//保存返回数值
			// Tables[0] must hold at least one row, or this line throws before anything is saved.
			string _cid = Arg_Set.Tables[0].Rows[0]["cid"].ToString();
			_sql.Append(BaseOp.ReturnSaveSql(Arg_Set.Tables[0], "pcs_Address", "mid"));
			_sql.Append(BaseOp.ReturnSaveSql(Arg_Set.Tables[1], "pcs_AddressChild", "midm"));
			_sql.Append(BaseOp.ReturnSaveSql(Arg_Set.Tables[2], "pcs_AddressContact", "palookup_mid"));
			// An empty batch means there were no changes, so nothing runs and 0 is returned.
			if (_sql.Length > 0)
			{
				// This stamp uses local time, while AddRow uses server time.
				_sql.Append("update pcs_Address set upd_date='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where cid=" + _cid);
				_ret = BaseOp.ExcSql(_sql.ToString());
				if (_ret > 0)
				{
					// Changes are accepted only after a positive result, so a failed save keeps
					// its row states for a retry.
					Arg_Set.AcceptChanges();
					BaseOp.OpenSaved();
				}
			}
			return _ret;
		}
		/// <summary>
		/// 检查是否已送审
		/// </summary>
		public string isAuditing(long Arg_AddressMid)
		{
			string _auf;
			_auf = BaseOp.ReturnValu("select huozhubz from pcs_Address where cid =" + Arg_AddressMid.ToString() + "");
			return _auf;
		}
		/// <summary>
		/// 审核通过
		/// </summary>
		public int Approve(long arg_AddressMid, string arg_approve)
		{
			string _sql = "update pcs_Address set huozhubz ='" + (arg_approve ?? "").Replace("'", "''") + "' where cid=" + arg_AddressMid.ToString();
			return BaseOp.ExcSql(_sql);
		}
		public int SetTmBh(long arg_AddressMid)
		{
			string _sql = "update pcs_Address set tmbh ='' where cid=" + arg_AddressMid.ToString();
			return BaseOp.ExcSql(_sql);
		}

	}
}
