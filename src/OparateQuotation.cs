/*
 * Manages quotations as a two-table DataSet: a main table and a detail table. The set comes either
 * from AddRow, which defines both schemas through Iniquotation and Iniquotationdetail and seeds
 * one main row, or from the database through RetrieveRow. SaveData writes both tables in one
 * batch, and DelRow runs two id-keyed statements together. The column names used by the schema
 * methods, AddRow and SaveData all come from StringLookup, so they have to stay in step with one
 * another.
 */
using System;
using System.Data;
using ResourceStrings;

namespace MasterLogic
{
	public class OparateQuotation
	{
		#region "Public Funcation"
		#region "isExistbilNo"
		public int IsExistbillno(string Arg_billno)
		{
			// Null becomes an empty string and single quotes are doubled before the bill number is
			// spliced in. The scalar result must be integer text for int.Parse.
			string sql = StringLookup.GetString(37660) + (Arg_billno ?? string.Empty).Replace("'", "''") + StringLookup.GetString(15048);
			string istr = BaseClient.BaseOp.ReturnValu(sql);
			return int.Parse(istr);
		}
		#endregion
		#region "Ini table"
		/// <summary>
		/// Adds eighteen columns, each typed through System.Type.GetType of a looked-up type name.
		/// The first column is also the key that SaveData passes for Tables[0], and the detail
		/// table carries the same column. Calling this on a table that already has any of these
		/// names throws DuplicateNameException.
		/// </summary>
		public void Iniquotation(DataTable arg_table)
		{
			arg_table.Columns.Add(StringLookup.GetString(37772), System.Type.GetType(StringLookup.GetString(19396)));
			arg_table.Columns.Add(StringLookup.GetString(184), System.Type.GetType(StringLookup.GetString(198)));
			arg_table.Columns.Add(StringLookup.GetString(15448), System.Type.GetType(StringLookup.GetString(32694)));
			arg_table.Columns.Add(StringLookup.GetString(37798), System.Type.GetType(StringLookup.GetString(32694)));
			arg_table.Columns.Add(StringLookup.GetString(282), System.Type.GetType(StringLookup.GetString(254)));
			arg_table.Columns.Add(StringLookup.GetString(37822), System.Type.GetType(StringLookup.GetString(254)));
			arg_table.Columns.Add(StringLookup.GetString(11698), System.Type.GetType(StringLookup.GetString(254)));
			arg_table.Columns.Add(StringLookup.GetString(37838), System.Type.GetType(StringLookup.GetString(198)));
			arg_table.Columns.Add(StringLookup.GetString(37854), System.Type.GetType(StringLookup.GetString(198)));
			arg_table.Columns.Add(StringLookup.GetString(11710), System.Type.GetType(StringLookup.GetString(198)));
			arg_table.Columns.Add(StringLookup.GetString(19654), System.Type.GetType(StringLookup.GetString(198)));
			arg_table.Columns.Add(StringLookup.GetString(19602), System.Type.GetType(StringLookup.GetString(198)));
			arg_table.Columns.Add(StringLookup.GetString(37872), System.Type.GetType(StringLookup.GetString(198)));
			arg_table.Columns.Add(StringLookup.GetString(19632), System.Type.GetType(StringLookup.GetString(198)));
			arg_table.Columns.Add(StringLookup.GetString(19568), System.Type.GetType(StringLookup.GetString(198)));
			arg_table.Columns.Add(StringLookup.GetString(19582), System.Type.GetType(StringLookup.GetString(198)));
			arg_table.Columns.Add(StringLookup.GetString(37884), System.Type.GetType(StringLookup.GetString(198)));
			arg_table.Columns.Add(StringLookup.GetString(11940), System.Type.GetType(StringLookup.GetString(198)));
		}
		/// <summary>
		/// Adds twelve columns. The first is the key that SaveData passes for Tables[1], and the
		/// second is the same column as the main table's first column.
		/// </summary>
		public void Iniquotationdetail(DataTable arg_table)
		{
			arg_table.Columns.Add(StringLookup.GetString(37900), System.Type.GetType(StringLookup.GetString(19396)));
			arg_table.Columns.Add(StringLookup.GetString(37772), System.Type.GetType(StringLookup.GetString(19396)));
			arg_table.Columns.Add(StringLookup.GetString(184), System.Type.GetType(StringLookup.GetString(198)));
			arg_table.Columns.Add(StringLookup.GetString(11910), System.Type.GetType(StringLookup.GetString(29554)));
			arg_table.Columns.Add(StringLookup.GetString(11920), System.Type.GetType(StringLookup.GetString(29554)));
			arg_table.Columns.Add(StringLookup.GetString(37938), System.Type.GetType(StringLookup.GetString(198)));
			arg_table.Columns.Add(StringLookup.GetString(11748), System.Type.GetType(StringLookup.GetString(198)));
			arg_table.Columns.Add(StringLookup.GetString(11566), System.Type.GetType(StringLookup.GetString(198)));
			arg_table.Columns.Add(StringLookup.GetString(11850), System.Type.GetType(StringLookup.GetString(198)));
			arg_table.Columns.Add(StringLookup.GetString(11880), System.Type.GetType(StringLookup.GetString(198)));
			arg_table.Columns.Add(StringLookup.GetString(32728), System.Type.GetType(StringLookup.GetString(198)));
			arg_table.Columns.Add(StringLookup.GetString(11940), System.Type.GetType(StringLookup.GetString(198)));
		}
		#endregion "End ini table"
		/// <summary>
		/// Both schemas are defined before the tables join the set and before NewRow is called,
		/// because NewRow takes its columns from maintable. The detail table starts with no rows.
		/// </summary>
		public DataSet AddRow()
		{
			long Id = 0;
			System.DateTime now;
			DataSet newSet = new DataSet();
			DataTable maintable = new DataTable();
			DataTable detailtable = new DataTable();
			Iniquotation(maintable);
			Iniquotationdetail(detailtable);
			newSet.Tables.Add(maintable);
			newSet.Tables.Add(detailtable);
			DataRow newrow = maintable.NewRow();
			Id = BaseClient.BaseOp.GetTableId(StringLookup.GetString(37962));
			// The server time is read once, so both date columns below come from the same instant,
			// each formatted with its own looked-up pattern.
			now = BaseClient.BaseOp.GetServerDateTime();
			newrow[StringLookup.GetString(37984)] = Id;
			newrow[StringLookup.GetString(184)] = StringLookup.GetString(400);
			newrow[StringLookup.GetString(37854)] = BaseClient.BaseOp.Username;
			newrow[StringLookup.GetString(38010)] = BaseClient.BaseOp.Userid;
			newrow[StringLookup.GetString(282)] = BaseClient.BaseOp.Orgid;
			newrow[StringLookup.GetString(37798)] = now.ToString(StringLookup.GetString(38026));
			newrow[StringLookup.GetString(15448)] = now.ToString(StringLookup.GetString(15468));
			newrow[StringLookup.GetString(19582)] = StringLookup.GetString(38062);
			newrow[StringLookup.GetString(11698)] = 0;
			maintable.Rows.Add(newrow);
			return newSet;
		}
		#endregion
		#region "检索"
		public DataSet RetrieveList(string Arg_where)
		{
			// The organisation id is spliced in directly, and Arg_where follows it unchanged
			// before the closing fragment. Arg_where therefore has to be text that fits right
			// after the organisation condition, or be empty.
			string sql = StringLookup.GetString(38072) + BaseClient.BaseOp.Orgid.ToString() + Arg_where + StringLookup.GetString(38180);
			return BaseClient.BaseOp.ReturnDataSet(sql);
		}
		public DataSet RetrieveRow(long arg_quotationID)
		{
			string sql = StringLookup.GetString(38254) + arg_quotationID.ToString() + StringLookup.GetString(17220);
			// Two statements, each keyed on the same id, are joined into one string and sent in a
			// single ReturnDataSet call.
			sql = sql + StringLookup.GetString(38344) + arg_quotationID.ToString() + StringLookup.GetString(38446);
			return BaseClient.BaseOp.ReturnDataSet(sql);
		}
		#endregion
		#region "Delete"
		public int DelRow(long arg_quotationID)
		{
			string sql = StringLookup.GetString(38482) + arg_quotationID.ToString();
			// Two statements sharing the same id run in one ExcSql call. The affected-row count is
			// returned as given.
			sql = sql + StringLookup.GetString(38586) + arg_quotationID.ToString();
			return BaseClient.BaseOp.ExcSql(sql);
		}
		#endregion
		#region "save"
		public int SaveData(DataSet Arg_Set)
		{
			int noofrowAffected = 0;
			string sqlstr = "";
			sqlstr = BaseClient.BaseOp.ReturnSaveSql(Arg_Set.Tables[0], StringLookup.GetString(37962), StringLookup.GetString(37772));
			sqlstr += BaseClient.BaseOp.ReturnSaveSql(Arg_Set.Tables[1], StringLookup.GetString(38674), StringLookup.GetString(37900));
			// ExcSql is skipped when both ReturnSaveSql calls return empty text, and 0 is then
			// returned.
			if (sqlstr.Length > 0)
			{
				noofrowAffected = BaseClient.BaseOp.ExcSql(sqlstr);
				// Row states are accepted only when rows were affected, as in the driver save, so
				// a zero result keeps the pending edits.
				if (noofrowAffected > 0)
				{
					Arg_Set.AcceptChanges();
					BaseClient.BaseOp.OpenSaved();
				}
			}
			return noofrowAffected;
		}
		#endregion
	}
}
