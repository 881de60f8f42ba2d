/*
 * Builds SQL text from fragments returned by StringLookup and runs it through BaseClient.BaseOp to
 * handle driver records: an existence count, a new editable row, list and single-record retrieval,
 * saving, two status updates and a generated number. InsertRow or RetrieveRow hand the caller a
 * DataSet to edit, which is later passed back to SaveData. The session values on BaseClient
 * (Datarang, Orgid, Userid, UserCs) decide the extra filter that CreateWhere adds to list queries.
 */
using System;
using System.Data;
using System.Text;
using ResourceStrings;

namespace MasterLogic
{
	public class OparateDriver
	{
		#region "Private Funcation"
		/// <summary>
		/// Appends the same organisation-id fragment when Datarang matches either of two looked-up
		/// values, and a user-id fragment when UserCs has any rows. arg_where is then inserted at
		/// position 0, so the caller's condition comes before these fragments; with an empty
		/// arg_where and neither case matched, the result is an empty string.
		/// </summary>
		private string CreateWhere(string arg_where)
		{
			StringBuilder sb = new StringBuilder();
			string datarang = BaseClient.BaseOp.Datarang;
			if (datarang == StringLookup.GetString(19104))
				sb.Append(StringLookup.GetString(38708) + BaseClient.BaseOp.Orgid.ToString());
			else if (datarang == StringLookup.GetString(19118))
				sb.Append(StringLookup.GetString(38708) + BaseClient.BaseOp.Orgid.ToString());
			if (BaseClient.GetBaseData.UserCs.Rows.Count > 0)
				sb.Append(StringLookup.GetString(38740) + BaseClient.BaseOp.Userid.ToString() + StringLookup.GetString(38904));
			return sb.Insert(0, arg_where).ToString();
		}
		#endregion
		#region "Public Function"
		#region "判断卡车司机是否存在"
		public int isExistDriverName(string Arg_DriverName)
		{
			// Null becomes an empty string and each single quote is doubled before the name is
			// spliced into the query text.
			string sql = StringLookup.GetString(38952) + (Arg_DriverName ?? string.Empty).Replace("'", "''") + StringLookup.GetString(15048);
			string istr = BaseClient.BaseOp.ReturnValu(sql);
			// The scalar returned must be integer text, or int.Parse throws.
			return int.Parse(istr);
		}
		#endregion
		#region "新增一行"
		public DataSet InsertRow()
		{
			long intID = 0;
			StringBuilder sb = new StringBuilder(StringLookup.GetString(39082));
			sb.Append(StringLookup.GetString(39160));
			DataSet newSet = BaseClient.BaseOp.ReturnDataSet(sb.ToString());
			// The new row takes the columns of Tables[0] from the returned set, and it is only
			// written to the database once the set is passed to SaveData.
			DataRow newrow = newSet.Tables[0].NewRow();
			// The ID is drawn with the same table name that SaveData uses for Tables[0].
			intID = BaseClient.BaseOp.GetTableId(StringLookup.GetString(39254));
			newrow[StringLookup.GetString(39270)] = intID;
			newrow[StringLookup.GetString(184)] = StringLookup.GetString(400);
			newrow[StringLookup.GetString(15516)] = StringLookup.GetString(15540);
			newrow[StringLookup.GetString(15394)] = StringLookup.GetString(15408);
			newrow[StringLookup.GetString(282)] = BaseClient.BaseOp.Orgid;
			newSet.Tables[0].Rows.Add(newrow);
			return newSet;
		}
		#endregion
		#region "Retrive"
		public DataTable RetrieveList(string arg_where)
		{
			StringBuilder sb = new StringBuilder(StringLookup.GetString(39290));
			sb.Append(CreateWhere(arg_where));
			sb.Append(StringLookup.GetString(39376));
			return BaseClient.BaseOp.ReturnDataTable(sb.ToString());
		}
		public DataSet RetrieveRow(long Arg_driverID)
		{
			StringBuilder sb = new StringBuilder(StringLookup.GetString(39442));
			// The driver id is inserted at two points in the query, once before each of the two
			// later fragments.
			sb.Append(Arg_driverID);
			sb.Append(StringLookup.GetString(39520));
			sb.Append(Arg_driverID);
			sb.Append(StringLookup.GetString(17220));
			DataSet newSet = new DataSet();
			newSet = BaseClient.BaseOp.ReturnDataSet(sb.ToString());
			return newSet;
		}
		#endregion
		#region "save"
		public int SaveData(DataSet Arg_Set)
		{
			int noofrowAffected = 0;
			StringBuilder sb = new StringBuilder();
			// Each table gets its own save script, keyed by its table name and key column, and
			// both scripts are run together in one ExcSql call. Arg_Set needs at least two tables,
			// or Tables[1] throws.
			sb.Append(BaseClient.BaseOp.ReturnSaveSql(Arg_Set.Tables[0], StringLookup.GetString(39254), StringLookup.GetString(39270)));
			sb.Append(BaseClient.BaseOp.ReturnSaveSql(Arg_Set.Tables[1], StringLookup.GetString(39612), StringLookup.GetString(39642)));
			if (sb.Length > 0)
			{
				noofrowAffected = BaseClient.BaseOp.ExcSql(sb.ToString());
				// Row states are accepted only when rows were affected, so a zero result leaves
				// the edits pending for another attempt.
				if (noofrowAffected > 0)
				{
					Arg_Set.AcceptChanges();
					BaseClient.BaseOp.OpenSaved();
				}
			}
			return noofrowAffected;
		}
		#endregion
		#region "Approve funcation"
		public int Approve(long arg_driverID, string arg_approve)
		{
			// Approve and Cancle differ only in the leading fragment. Both double the quotes in
			// arg_approve and end with the driver id.
			string sql = StringLookup.GetString(39676) + (arg_approve ?? string.Empty).Replace("'", "''") + StringLookup.GetString(39742) + arg_driverID.ToString();
			return BaseClient.BaseOp.ExcSql(sql);
		}
		public int Cancle(long arg_driverID, string arg_approve)
		{
			string sql = StringLookup.GetString(39780) + (arg_approve ?? string.Empty).Replace("'", "''") + StringLookup.GetString(39742) + arg_driverID.ToString();
			return BaseClient.BaseOp.ExcSql(sql);
		}
		#endregion
		#region "getno"
		public string GetNo()
		{
			string sql = StringLookup.GetString(39836);
			int intno = int.Parse(BaseClient.BaseOp.ReturnValu(sql));
			// The parsed number is formatted with a looked-up format string and placed after a
			// looked-up prefix.
			return StringLookup.GetString(39964) + intno.ToString(StringLookup.GetString(20742));
		}
		#endregion
		#endregion
	}
}
