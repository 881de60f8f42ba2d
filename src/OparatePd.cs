/*
 * Handles PD records in tb_Pd and their pictures in tb_PdPic for the organisation in BaseOp.Orgid.
 * InsertPd builds an empty DataSet by hand from Inipd and Inipdpic, with one new header row.
 * RetrievePd loads a saved record into the same two-table layout. SaveData(DataSet) relies on that
 * layout, with Tables[0] as the header and Tables[1] as the pictures. isExist and RetrievePdList
 * query by number and by caller filter, DelPd removes a header together with its pictures, and the
 * DataTable overload of SaveData saves the header table alone.
 */
using System;
using System.Data;
using BaseClient;
using System.Text;
namespace MasterLogic
{
	/// <summary>
	/// PD权单
	/// </summary>
	public class OparatePd //PD权单
	{
		/// <summary>
		/// Single quotes are doubled, so A'1 is searched as A''1. A null number appends nothing,
		/// which searches for No=''. The count comes back as text and int.Parse turns it into the
		/// result, so a non-numeric reply throws.
		/// </summary>
		public int isExist(string Arg_pdno)//判读PD是否已经存在 0不存在 反之存在
		{
			StringBuilder strSql=new StringBuilder("select Count(*) from tb_Pd where No='");
			strSql.Append(Arg_pdno==null ? null : Arg_pdno.Replace("'","''"));
			strSql.Append("' and Orgid=");
			strSql.Append(BaseOp.Orgid);
			strSql.Append("");
			return int.Parse(BaseOp.ReturnValu(strSql.ToString()));
		}

		/// <summary>
		/// Defines the PD header columns on an empty table. InsertPd depends on PdId, CompareInd,
		/// IsForeign, Status and Orgid being present here before it fills them.
		/// </summary>
		public void Inipd(DataTable arg_table)
		{
			arg_table.Columns.Add("Orgid",Type.GetType("System.Int32"));
			arg_table.Columns.Add("Status",Type.GetType("System.String"));
			arg_table.Columns.Add("PdId",Type.GetType("System.Decimal"));
			arg_table.Columns.Add("Grosswt",Type.GetType("System.Decimal"));
			arg_table.Columns.Add("IsForeign",Type.GetType("System.Decimal"));
			arg_table.Columns.Add("Net",Type.GetType("System.Decimal"));
			arg_table.Columns.Add("Volume",Type.GetType("System.Decimal"));
			arg_table.Columns.Add("InsuranceValue",Type.GetType("System.Decimal"));
			arg_table.Columns.Add("IssueDate",Type.GetType("System.DateTime"));
			arg_table.Columns.Add("MaturityDate",Type.GetType("System.DateTime"));
			arg_table.Columns.Add("DespatchID",Type.GetType("System.DateTime"));
			arg_table.Columns.Add("ReceiptTime",Type.GetType("System.DateTime"));
			arg_table.Columns.Add("CompletingTime",Type.GetType("System.DateTime"));
			arg_table.Columns.Add("KPEndTime",Type.GetType("System.DateTime"));
			arg_table.Columns.Add("DepartureDate",Type.GetType("System.DateTime"));
			arg_table.Columns.Add("DeclareDate",Type.GetType("System.DateTime"));
			arg_table.Columns.Add("DynCode",Type.GetType("System.String"));
			arg_table.Columns.Add("No",Type.GetType("System.String"));
			arg_table.Columns.Add("TotalBoxNumber",Type.GetType("System.String"));
			arg_table.Columns.Add("CompareInd",Type.GetType("System.Decimal"));
			arg_table.Columns.Add("Pkgs",Type.GetType("System.String"));
			arg_table.Columns.Add("Mark",Type.GetType("System.String"));
			arg_table.Columns.Add("IsNeedKP",Type.GetType("System.String"));
			arg_table.Columns.Add("TradeType",Type.GetType("System.String"));
			arg_table.Columns.Add("IsBonded",Type.GetType("System.String"));
			arg_table.Columns.Add("IsForeignStock",Type.GetType("System.String"));
			arg_table.Columns.Add("IOType",Type.GetType("System.String"));
			arg_table.Columns.Add("JyCustType",Type.GetType("System.String"));
			arg_table.Columns.Add("IssuingBank",Type.GetType("System.String"));
			arg_table.Columns.Add("IsSend",Type.GetType("System.String"));
			arg_table.Columns.Add("SentBirdInd",Type.GetType("System.String"));
			arg_table.Columns.Add("FinanceInd",Type.GetType("System.String"));
			arg_table.Columns.Add("FinanceName",Type.GetType("System.String"));
			arg_table.Columns.Add("FinanceVoucherInd",Type.GetType("System.String"));
			arg_table.Columns.Add("FinanceVoucher",Type.GetType("System.String"));
			arg_table.Columns.Add("CertifyClsInd",Type.GetType("System.String"));
			arg_table.Columns.Add("WaybillID",Type.GetType("System.String"));
			arg_table.Columns.Add("FreightCode",Type.GetType("System.String"));
			arg_table.Columns.Add("InsuranceCode",Type.GetType("System.String"));
			arg_table.Columns.Add("InsuranceDocletter",Type.GetType("System.String"));
			arg_table.Columns.Add("ShippingID",Type.GetType("System.String"));
			arg_table.Columns.Add("EntryID",Type.GetType("System.String"));
			arg_table.Columns.Add("EntryName",Type.GetType("System.String"));
		}
		/// <summary>
		/// Defines the picture table columns, with the image bytes held in the Byte[] Pic column.
		/// </summary>
		public void Inipdpic(DataTable arg_table)
		{
			arg_table.Columns.Add("PdPicId",Type.GetType("System.Int32"));
			arg_table.Columns.Add("PdId",Type.GetType("System.Int32"));
			arg_table.Columns.Add("Status",Type.GetType("System.String"));
			arg_table.Columns.Add("Type",Type.GetType("System.String"));
			arg_table.Columns.Add("Path",Type.GetType("System.String"));
			arg_table.Columns.Add("PicName",Type.GetType("System.String"));
			arg_table.Columns.Add("Pic",Type.GetType("System.Byte[]"));
			arg_table.Columns.Add("IsLocked",Type.GetType("System.String"));
			arg_table.Columns.Add("IsSend",Type.GetType("System.String"));
			arg_table.Columns.Add("Remark",Type.GetType("System.String"));

		}


		/// <summary>
		/// Table order matters, because SaveData(DataSet) reads index 0 as tb_Pd and index 1 as
		/// tb_PdPic. The picture table starts empty.
		/// </summary>
		public DataSet InsertPd()
		{
			long id=0;
			DataSet arg_set=new DataSet();
			DataTable Pd=new DataTable();
			DataTable PdPic=new DataTable();
			Inipd(Pd);
			Inipdpic(PdPic);
			arg_set.Tables.Add(Pd);
			arg_set.Tables.Add(PdPic);
			DataRow dr =Pd.NewRow();
			// The key is taken from GetTableId before any save, so the row and any pictures can
			// refer to it while still unsaved.
			id=BaseOp.GetTableId("tb_Pd");
			dr["PdId"]=id;
			dr["CompareInd"]=0;
			dr["IsForeign"] =0;	
			// New records start as unreviewed (未审核); the added row stays in the Added state until
			// SaveData accepts it.
			dr["Status"]="未审核";
			dr["Orgid"]=BaseOp.Orgid;
			Pd.Rows.Add(dr);
			return arg_set;
		}
		/// <summary>
		/// arg_where is appended straight after the Orgid value, so it must begin with a
		/// connective. For example " and No like 'A%'" gives "...Orgid=5 and No like 'A%' order by
		/// No". An empty string lists every PD of the organisation.
		/// </summary>
		public DataTable RetrievePdList(string arg_where)
		{
			StringBuilder strSql=new StringBuilder("select PdId, DynCode, No, Status, WaybillID, TradeType, InsuranceCode, EntryID, ShippingID, FreightCode,Grosswt,Net from tb_Pd where tb_Pd.Orgid=");
			strSql.Append(BaseOp.Orgid);
			strSql.Append(arg_where);
			strSql.Append(" order by  No ");
			return BaseOp.ReturnDataTable(strSql.ToString());

		}
		/// <summary>
		/// Both deletes go to ExcSql as one batch, and the returned count comes from that single
		/// call.
		/// </summary>
		public int DelPd(long arg_pdid)
		{
			int i ;
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from tb_Pd where tb_Pd.Pdid=");
			strSql.Append(arg_pdid);
			strSql.Append(";delete from tb_PdPic  where tb_PdPic.Pdid=");
			strSql.Append(arg_pdid);
		    i=BaseOp.ExcSql(strSql.ToString());
			return i ;

		}
		public DataSet RetrievePd(long Arg_pdid)
		{
			// The header select comes first and the picture select second, matching the Tables[0]
			// and Tables[1] layout that SaveData expects.
			StringBuilder strSql=new StringBuilder("select * from tb_Pd where tb_Pd.Pdid=");
			strSql.Append(Arg_pdid);
			strSql.Append(";select * from  tb_PdPic where tb_PdPic.PdId=");
			strSql.Append(Arg_pdid);
			strSql.Append(" order by PdPicId");
			DataSet ds=new DataSet();
			ds=BaseOp.ReturnDataSet(strSql.ToString());
			return ds;
		}



		public int SaveData(DataSet Arg_Set)
		{
			int i=0;
			StringBuilder updateSql=new StringBuilder();
			// Header SQL is appended before picture SQL. If neither table has changes, the builder
			// stays empty and 0 is returned without executing.
			updateSql.Append(BaseOp.ReturnSaveSql(Arg_Set.Tables[0],"tb_Pd","PdId"));
			updateSql.Append(BaseOp.ReturnSaveSql(Arg_Set.Tables[1],"tb_PdPic","PdPicId"));
			if (updateSql.Length>0)
			{
				i=BaseOp.ExcSql(updateSql.ToString());
				// AcceptChanges runs only on a positive count, so a save that affects nothing
				// keeps the rows marked as changed for another attempt.
				if (i>0)
				{
					Arg_Set.AcceptChanges();
				}
			}
			return i;
		}
		/// <summary>
		/// Saves only the header table, for callers that have not loaded or edited pictures.
		/// </summary>
		public int SaveData(DataTable Arg_pd)
		{
			int i=0;
			StringBuilder updateSql=new StringBuilder();
			updateSql.Append(BaseOp.ReturnSaveSql(Arg_pd,"tb_Pd","PdId"));
			if (updateSql.Length>0)
			{
				i=BaseOp.ExcSql(updateSql.ToString());
				if (i>0)
				{
					Arg_pd.AcceptChanges();
				}
			}
			return i;
		}

	}
}
