/*
 * Builds and runs SQL text for courier company records through the static BaseOp helper, covering
 * lookups, list queries, soft deletes, saves, enabling and disabling, report printing and copying
 * a record into another organisation. A record is handled as a DataSet of up to six tables in a
 * fixed order: t_courier, c_cs_addr, c_cs_attr, c_cs_con, c_cs_part and ver_co_track. InsertRow
 * and RetrieveCs build that DataSet, the caller edits it, and SaveData turns each table into save
 * SQL by position. Numeric text from callers goes through NumericLiteral and quoted text has its
 * single quotes doubled before it is concatenated into SQL. Several statements are joined with ';'
 * and sent to BaseOp as one batch.
 */
using System;
using System.Text;
using System.Data;
using System.Globalization;
using BaseClient;

namespace MasterLogic
{
    public class OparateClient
    {
        /// <summary>
        /// Parses with NumberStyles.Float under the invariant culture and prints the decimal back,
        /// so only a number reaches the SQL: " 42 " gives "42" and "1e2" gives "100". Text that is
        /// not a number throws FormatException, and null throws ArgumentNullException.
        /// </summary>
        private static string NumericLiteral(string value)
        {
            return decimal.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 重写SQL
        /// </summary>
        /// <param name="arg_where"></param>
        /// <returns></returns>
        private string CreateWhere(string arg_where)
        {
            // Collects the extra organisation filter here; the caller's condition is put in front
            // of it at the end.
            StringBuilder where = new StringBuilder();
            // Only Datarang values "3" and "4" add the d001 filter; any other value returns
            // arg_where unchanged.
            switch (BaseOp.Datarang)
            {
                case "3":
                    where.Append(" and d001=");
                    where.Append(BaseOp.Orgid);
                    break;
                case "4":
                    where.Append(" and d001=");
                    where.Append(BaseOp.Orgid);
                    break;
            }
            // With arg_where " and csno=5" and Orgid 7 the result is " and csno=5 and d001=7", so
            // arg_where must be empty or begin with " and".
            return where.Insert(0, arg_where).ToString();
        }

        /// <summary>
        /// 判断该货运公司是否已经被使用
        /// </summary>
        /// <param name="arg_csid"></param>
        /// <returns></returns>
        public bool isCanDel(long arg_csid)
        {
            // Counts t_ge_courier rows that reference this id.
            StringBuilder Sql = new StringBuilder("select count(v00223)  from t_ge_courier where v00223=");
            Sql.Append(arg_csid);
            // int.Parse throws if BaseOp.ReturnValu gives back text that is not an integer.
            int result = int.Parse(BaseOp.ReturnValu(Sql.ToString()));
            // True here means at least one t_ge_courier row uses the id.
            if (result > 0)
            {
                return true;
            }
            else
                return false;
            
        }
        /// <summary>
        /// 根据公司编号查询是否已经有了对应本公司的记录
        /// </summary>
        /// <param name="Arg_csno"></param>
        /// <returns>0 表示没有记录</returns>
        public int IsExistcsno(string Arg_csno)
        {
            StringBuilder Sql = new StringBuilder("select v00223 from c_cs_ba where csno=");
            // csno is compared as a number, so non-numeric input throws before any SQL is run.
            Sql.Append(NumericLiteral(Arg_csno));
            Sql.Append(" and orgid="); Sql.Append(BaseOp.Orgid);
            // rownum=1 keeps the query to a single row, so the returned text holds one id.
            Sql.Append(" and rownum=1");
            return int.Parse(BaseOp.ReturnValu(Sql.ToString()));
        }

        /// <summary>
        /// 初始化DataTable
        /// </summary>
        /// <param name="arg_table"></param>
        public void InitColumns(DataTable arg_table)
        {
            // Adds 41 columns to the caller's table; DataTable throws DuplicateNameException if
            // any of these names is already present, so pass a table without them. d0101, d0100
            // and c_cs_attr are typed DateTime and the two ids Int32.
            arg_table.Columns.Add("v00223", System.Type.GetType("System.Int32"));
            arg_table.Columns.Add("orgid", System.Type.GetType("System.Int32"));
            arg_table.Columns.Add("csno", System.Type.GetType("System.String"));
            arg_table.Columns.Add("linkman", System.Type.GetType("System.String"));
            arg_table.Columns.Add("cshp", System.Type.GetType("System.String"));
            arg_table.Columns.Add("csaddr", System.Type.GetType("System.String"));
            arg_table.Columns.Add("csfx", System.Type.GetType("System.String"));
            arg_table.Columns.Add("fare", System.Type.GetType("System.String"));
            arg_table.Columns.Add("area", System.Type.GetType("System.String"));
            arg_table.Columns.Add("ace", System.Type.GetType("System.String"));
            arg_table.Columns.Add("email", System.Type.GetType("System.String"));
            arg_table.Columns.Add("webaddr", System.Type.GetType("System.String"));
            arg_table.Columns.Add("d000", System.Type.GetType("System.String"));
            arg_table.Columns.Add("bankaccount", System.Type.GetType("System.String"));
            arg_table.Columns.Add("hostip", System.Type.GetType("System.String"));
            arg_table.Columns.Add("d002", System.Type.GetType("System.String"));
            arg_table.Columns.Add("v01765", System.Type.GetType("System.String"));
            arg_table.Columns.Add("csname", System.Type.GetType("System.String"));
            arg_table.Columns.Add("d003", System.Type.GetType("System.String"));
            arg_table.Columns.Add("d006", System.Type.GetType("System.String"));
            arg_table.Columns.Add("bank", System.Type.GetType("System.String"));
            arg_table.Columns.Add("d0101", System.Type.GetType("System.DateTime"));
            arg_table.Columns.Add("d0100", System.Type.GetType("System.DateTime"));
            arg_table.Columns.Add("c_cs_attr", System.Type.GetType("System.DateTime"));
            arg_table.Columns.Add("d008", System.Type.GetType("System.String"));
            arg_table.Columns.Add("d004", System.Type.GetType("System.String"));
            arg_table.Columns.Add("cstel", System.Type.GetType("System.String"));
            arg_table.Columns.Add("d007", System.Type.GetType("System.String"));
            arg_table.Columns.Add("d009", System.Type.GetType("System.String"));
            arg_table.Columns.Add("d0099", System.Type.GetType("System.String"));
            arg_table.Columns.Add("d0102", System.Type.GetType("System.String"));
            arg_table.Columns.Add("d0103", System.Type.GetType("System.String"));
            arg_table.Columns.Add("d0104", System.Type.GetType("System.String"));
            arg_table.Columns.Add("d0105", System.Type.GetType("System.String"));
            arg_table.Columns.Add("d0106", System.Type.GetType("System.String"));
            arg_table.Columns.Add("d0107", System.Type.GetType("System.String"));
            arg_table.Columns.Add("d0108", System.Type.GetType("System.String"));
            arg_table.Columns.Add("d0109", System.Type.GetType("System.String"));
            arg_table.Columns.Add("d0110", System.Type.GetType("System.String"));
            arg_table.Columns.Add("d0111", System.Type.GetType("System.String"));
            arg_table.Columns.Add("mnemonic", System.Type.GetType("System.String"));
        }

        /// <summary>
        /// 与物流,卖方,委托方,供应商是否重复
        /// </summary>
        /// <param name="Arg_csname"></param>
        /// <param name="arg_cssubtype"></param>
        /// <returns>0 表示没有记录</returns>
        public int IsExistcsname(string Arg_csname,string arg_cssubtype)
        {
            StringBuilder Sql = new StringBuilder("select v00223 from c_cs_ba where csname='");
            // Doubling single quotes keeps the name inside its SQL string; a null name appends
            // nothing and so matches csname=''.
            Sql.Append(Arg_csname == null ? null : Arg_csname.Replace("'", "''"));
            Sql.Append("' and orgid=");Sql.Append(BaseOp.Orgid);
            // The subtype is compared as a number after NumericLiteral has checked it.
            Sql.Append(" and cssubtype=");Sql.Append(NumericLiteral(arg_cssubtype));
            Sql.Append(" and rownum=1");
            return int.Parse(BaseOp.ReturnValu(Sql.ToString()));
        }
        /// <summary>
        /// 新增时,返回一条新的记录
        /// </summary>
        /// <param name="arg_cstype"></param>
        /// <returns></returns>
        public DataSet InsertRow(string arg_cstype)
        {
            long Tableid=0;
           // Each "where 1<>1" query returns no rows but keeps the column layout, giving six empty
           // tables in the order SaveData reads them by index.
           StringBuilder arg_cs=new StringBuilder(" select * from t_courier");            
           arg_cs.Append(" where 1<>1;");
           arg_cs.Append(" select * from c_cs_addr");            
           arg_cs.Append(" where 1<>1;");
           arg_cs.Append(" select * from c_cs_attr where 1<>1;");
            arg_cs.Append(" select * from c_cs_con");           
            arg_cs.Append(" where 1<>1;");
            arg_cs.Append(" select * from c_cs_part where 1<>1;");
            arg_cs.Append(" select * from ver_co_track where 1<>1");

            // This new DataSet is replaced at once by the one BaseOp.ReturnDataSet returns.
            DataSet arg_set = new DataSet();
            arg_set = BaseOp.ReturnDataSet(arg_cs.ToString());  

            DataRow dr = arg_set.Tables[0].NewRow();

            // The new key is taken from BaseOp.GetTableId before the row is added, so it is in use
            // even if the record is never saved.
            Tableid = BaseOp.GetTableId("t_courier");
            dr["v00223"] = Tableid;
            dr["csno"] = "400";
            dr["orgid"] = BaseOp.Orgid;  
            dr["d000"] = BaseOp.Orgcurrency;
            dr["bank"] = "人民币1";
            dr["d004"] = "1";
            dr["cstel"] = "电话号码";
            dr["d007"] = DateTime.Now.ToString("yyyy-MM-dd");
            dr["d009"] = "合同人";
            dr["mnemonic"] = "助记符";
            dr["d0099"] = "用户名";
            dr["d0101"] = 0;
            dr["d0100"] = 0;
            // Only the t_courier table gets a starting row; the other five tables stay empty until
            // the caller fills them.
            arg_set.Tables[0].Rows.Add(dr);
            return arg_set;
        }
        /// <summary>
        /// DataTable 运输公司档案
        /// </summary>
        /// <param name="arg_cssubtype"></param>
        /// <param name="arg_where"></param>
        /// <returns></returns>
        public DataTable RetrieveCsList(string arg_cssubtype, string arg_where)
        {
            StringBuilder arg_sql = new StringBuilder();
            // Ids of zero or below are left out, and a d004 of '1' maps to one status label while
            // any other value, null included, maps to the other.
            arg_sql.Append("select csno  编号,csname 名称,ace 区域,bank 开户银行,bankaccount 开户账户,(case when d004='1' then '启用' else '停用' end) 状态 from c_cs_ba  where v00223>0 and cssubtype=");
            arg_sql.Append(NumericLiteral(arg_cssubtype));
            // nvl turns a null isdel into '0', so rows never flagged count as not deleted.
            arg_sql.Append(" and nvl(isdel,'0')<>'1' ");
            // arg_where is appended as given, so it must be empty or start with " and"; the d001
            // filter is added here for every call, whatever Datarang holds.
            arg_sql.Append(arg_where); arg_sql.Append(" and d001=");arg_sql.Append(BaseOp.Orgid);
            arg_sql.Append(" ORDER BY v00223");
            return BaseOp.ReturnDataTable(arg_sql.ToString());
        }

        /// <summary>
        /// 删除公司档案
        /// </summary>
        /// <param name="arg_csid"></param>
        public int DelCs(long arg_csid)
        {
            int Result;
           StringBuilder arg_del=new StringBuilder();	            
            // Flags the record deleted in couriersheet, t_courier, c_cs_con and c_cs_addr, deletes
            // it outright from courier_ba, and removes only its ver_co_track rows with
            // cssubtype=100.
            arg_del.Append(" update couriersheet set isDel='1' where v00223="); arg_del.Append(arg_csid);

            arg_del.Append(";update t_courier set isDel='1' where v00223="); arg_del.Append(arg_csid);

            arg_del.Append(";update c_cs_con set isDel='1' where v00223="); arg_del.Append(arg_csid);

            arg_del.Append(";update c_cs_addr set isDel='1' where v00223=");arg_del.Append( arg_csid);
            arg_del.Append(";delete from courier_ba where v00223=");arg_del.Append( arg_csid);
            arg_del.Append(";delete from ver_co_track where cssubtype=100 and v00223="); arg_del.Append(arg_csid);

            // All six statements go to BaseOp.ExcSql as one batch, and its result is returned
            // unchanged.
            Result = BaseOp.ExcSql(arg_del.ToString());
            return Result;
        }
        /// <summary>
        /// 查询公司档案
        /// </summary>
        /// <param name="Arg_Csid"></param>
        /// <returns></returns>
        public DataSet RetrieveCs(long Arg_Csid)
        {
            StringBuilder arg_where=new StringBuilder();

            // Loads the same six tables in the same order as InsertRow, so SaveData can take a
            // DataSet from either method.
            arg_where.Append("select * from t_courier where v00223="); arg_where.Append(Arg_Csid);
            arg_where.Append(";select * from c_cs_addr where v00223="); arg_where.Append(Arg_Csid);
            arg_where.Append(";");
            arg_where.Append("select * from c_cs_attr where v00223=");arg_where.Append(Arg_Csid);
            arg_where.Append(";");
            arg_where.Append("select * from c_cs_con where v00223="); arg_where.Append(Arg_Csid);
            arg_where.Append(";");
            arg_where.Append("select * from c_cs_part where v00223=");arg_where.Append( Arg_Csid);
            arg_where.Append(";");
            // Only ver_co_track rows with cssubtype=100 are loaded for this record.
            arg_where.Append("select * from ver_co_track where cssubtype=100 and v00223="); arg_where.Append(Arg_Csid); 
            arg_where.Append(";");
            DataSet ArgSet = new DataSet();
            ArgSet = BaseOp.ReturnDataSet(arg_where.ToString());
            return ArgSet;
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="Arg_Set"></param>
        public int SaveData(DataSet Arg_Set)
        {
            StringBuilder Sql = new StringBuilder();
            int strrestult=0;
            // Each table is paired with its own key column, and Tables[0] to Tables[5] must match
            // the table names in this order.
            Sql.Append(BaseOp.ReturnSaveSql(Arg_Set.Tables[0], "t_courier", "v00223"));
            Sql.Append(BaseOp.ReturnSaveSql(Arg_Set.Tables[1], "c_cs_addr", "a002231"));
            Sql.Append(BaseOp.ReturnSaveSql(Arg_Set.Tables[2], "c_cs_attr", "R00223"));
            Sql.Append(BaseOp.ReturnSaveSql(Arg_Set.Tables[3], "c_cs_con", "L00223"));
            Sql.Append(BaseOp.ReturnSaveSql(Arg_Set.Tables[4], "c_cs_part", "F00223"));

            Sql.Append(BaseOp.ReturnSaveSql(Arg_Set.Tables[5], "ver_co_track", "v00223"));

            // If no table yields any SQL, nothing runs and the method returns 0.
            if (Sql.Length > 0)
            {
                try
                {
                    strrestult=BaseOp.ExcSql(Sql.ToString());
                    // Follow-up steps run only when ExcSql reports a result above zero.
                    if (strrestult > 0)
                    {
                        // This check on row 0 runs before AcceptChanges, which sets every row to
                        // Unchanged and drops the original values; Tables[0] needs at least one
                        // row here or an exception is raised.
                        if (PublicClass.IsModifyData(Arg_Set.Tables[0].Rows[0], "csname"))
                        {
                            long Csid = long.Parse(Arg_Set.Tables[0].Rows[0]["v00223"].ToString());
                            UpdateInfo(Csid);
                        }
                        // AcceptChanges runs only after the batch and the image path update have
                        // succeeded, so a failed save leaves the row states in place for a retry.
                        Arg_Set.AcceptChanges();
                        BaseOp.OpenSaved();
                    }
                }
                catch(Exception)
                {
                    // Any exception, including one from UpdateInfo after the batch ran, gives -1;
                    // so -1 is an error, 0 means nothing ran or nothing changed, and a positive
                    // value is the ExcSql result.
                    strrestult = -1;
                }
            }
            return strrestult;
        }

        /// <summary>
        /// 打印货运单
        /// </summary>
        /// <param name="arg_csid"></param>
        /// <returns></returns>
        public DataSet BillPrint(long arg_csid,string arg_billreportid)
        {
            DataSet Result = null;
            // Finds report definitions in BaseOp.CourierReport with this id and cssubtype 100,
            // sorted by billreportid, and uses the first one.
            DataRow[] arg_row = BaseOp.CourierReport.Select("billreportid=" + NumericLiteral(arg_billreportid) + " and cssubtype=100", "billreportid");
            if (arg_row.Length > 0)
            {
                // A null sqltext becomes an empty string, which is still passed to ReturnDataSet.
                string sql = arg_row[0]["sqltext"] == DBNull.Value ? "" : arg_row[0]["sqltext"].ToString();
                // Every "@v00223" in the stored SQL is replaced as plain text with the id, for
                // example "@v00223" becomes "15" for id 15.
                sql=sql.Replace("@v00223",arg_csid.ToString());
                Result = BaseOp.ReturnDataSet(sql);
            }
            // Returns null when no report definition matches.
            return Result;
        }

        /// <summary>
        /// 修改更新图片路径
        /// </summary>
        /// <param name="arg_csid"></param>
        /// <returns></returns>
        public void UpdateInfo(long arg_csid)
        {
            StringBuilder Sql = new StringBuilder();
            // Oracle's || operator joins the folder and the file name, so id 15 with csImgfile
            // 'a.png' gives '/files/cs/15/a.png'.
            Sql.Append("UPDATE c_cs_ba SET csImgPath='/files/cs/");
            Sql.Append(arg_csid);
            // Only rows where both the file name and the source path are set get the new path.
            Sql.Append("/'||csImgfile WHERE csImgfile IS NOT NULL AND csImgScrPath IS NOT NULL AND v00223=");
            Sql.Append(arg_csid); 
            Sql.Append(";update couriersheet set cslogopath='/files/cs/");
            Sql.Append(arg_csid);
            Sql.Append("/'||cslogofile WHERE cslogofile IS NOT NULL AND cslogoScrpath IS NOT NULL AND v00223=");
            Sql.Append(arg_csid);
            // The ExcSql result is ignored, so callers cannot tell whether any row changed.
            BaseOp.ExcSql(Sql.ToString());
        }
        /// <summary>
        /// 停用启用公司档案
        /// </summary>
        /// <param name="arg_csid"></param>
        /// <param name="arg_isUse"></param>
        /// <returns></returns>
        public bool StopCs(long arg_csid, string arg_isUse)
        {
            // Doubled quotes keep the flag inside the SQL string, and null becomes an empty flag.
            string Sql = "update couriersheet set isuse='" + (arg_isUse == null ? "" : arg_isUse.Replace("'", "''")) + "' where v00223=" + arg_csid;
            int Result = BaseOp.ExcSql(Sql);
            // True when at least one couriersheet row was updated.
            if (Result > 0)
            {
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// 是否已经使用了
        /// </summary>
        /// <param name="arg_csid"></param>
        /// <returns></returns>
        public int IsCredence(long arg_csid)
        {
            // Counts upgindoc rows that reference the id.
            string Sql = "select count(*) from upgindoc where v00223=" +arg_csid.ToString() ;
            return int.Parse(BaseOp.ReturnValu(Sql));
        }
        /// <summary>
        /// 复制记录
        /// </summary>
        public void DataCopy(string csid,int orgid)
        {
           string csidValue = NumericLiteral(csid);
           // Returns early if this id already exists under the target organisation.
           int ret= int.Parse(BaseOp.ReturnValu("select count(*) from t_courier  where v00223=" + csidValue+" and orgid="+ orgid + ";")) ;
            if(ret>0)
                return ;
            
            long Tableid;
            // The new id is taken before the source is loaded, so it is used up even if the copy
            // fails later.
            Tableid = BaseOp.GetTableId("t_courier");
            StringBuilder arg_what = new StringBuilder();

            // Only t_courier, c_cs_addr and c_cs_attr are copied; contacts, parts and tracking
            // rows are not loaded.
            arg_what.Append("select * from t_courier where v00223=" + csidValue);//表头

            arg_what.Append(";select * from c_cs_addr where v00223=" + csidValue + ";");

            arg_what.Append("select * from c_cs_attr where v00223=" + csidValue+ ";" );
            DataSet arg_set = BaseOp.ReturnDataSet(arg_what.ToString());  //当前数据集


            // Rows[0] throws if the source id has no t_courier row.
            string hawb = arg_set.Tables[0].Rows[0]["csname"].ToString();
            string pickpre = BaseOp.GetFirstLetter(hawb);//拿到首字母
            // Keeps at most two letters: initials "ZGW" with Tableid 37 give "ZG0037", and "0000"
            // is only a minimum width, so 12345 gives "ZG12345".
            if (pickpre.Length >= 2)
            {
                pickpre = pickpre.Substring(0, 2);
            }
            string awb = pickpre + Tableid.ToString("0000");
            // SetAdded needs a row in the Unchanged state and changes it to Added before the key
            // is overwritten.
            arg_set.Tables[0].Rows[0].SetAdded();
            arg_set.Tables[0].Rows[0]["v00223"] = Tableid;
            arg_set.Tables[0].Rows[0]["v01765"] = awb;
            arg_set.Tables[0].Rows[0]["orgid"] = orgid;
            // v00223id keeps the source id on the copied row.
            arg_set.Tables[0].Rows[0]["v00223id"] = csid;
            foreach (DataRow arg_row in arg_set.Tables[1].Rows)
            {
                // Each address row gets its own new key and is pointed at the new t_courier id.
                long tableid_prs = BaseOp.GetTableId("c_cs_addr");
                arg_row.SetAdded();
                arg_row["a002231"] = tableid_prs; 
                arg_row["v00223"] = Tableid;
            }

            foreach (DataRow arg_row in arg_set.Tables[2].Rows)
            {
                // Each attribute row likewise gets a fresh key and the new parent id.
                long tableid_goods = BaseOp.GetTableId("c_cs_attr");
                arg_row.SetAdded();
                arg_row["R00223"] = tableid_goods;
                arg_row["v00223"] = Tableid;
            }

            StringBuilder arg = new StringBuilder();       
            int arg_intresult;
            arg.Append(BaseOp.ReturnSaveSql(arg_set.Tables[0], "t_courier", "v00223"));
            arg.Append(BaseOp.ReturnSaveSql(arg_set.Tables[1], "c_cs_addr", "a002231"));
            arg.Append(BaseOp.ReturnSaveSql(arg_set.Tables[2], "c_cs_attr", "R00223"));
            if (arg.Length > 0)
            {
                arg_intresult = BaseOp.ExcSql(arg.ToString());
                if (arg_intresult > 0)
                {
                    arg_set.AcceptChanges();
                    // Only after a successful save are the source's couriersheet rows flagged
                    // isDel='1' removed; this method has no try block, so exceptions reach the
                    // caller.
                    BaseOp.ExcSql("delete from couriersheet where isDel='1' and v00223=" + csidValue);
                }
            }
        }
    }

}
