/*
 * Reads and writes receivable and payable fee settings for customers, scoped to the current
 * organization in BaseOp.Orgid. Each method builds SQL text, passes string values through SqlText
 * and inserts numeric ids directly, then hands the text to a BaseOp helper for execution.
 * GetDefSetFee fills a caller's two-table DataSet from the default settings valid today: table 0
 * gets header rows shaped like masterop_receivefee and table 1 gets detail rows shaped like
 * masterop_recfeetoard. SaveData later writes both tables in that order. Nothing here holds state
 * of its own, apart from GetFeeName also storing its result in BaseOp.FeeName.
 */
using System;
using System.Data;
using System.Text;
using BaseClient;
namespace MasterLogic
{
    /// <summary>
    /// 客户设定管理的操作
    /// </summary>
    public class OparateCsFee
    {
        /// <summary>
        /// 检查是否存在
        /// </summary>
        public int IsExist(long arg_csid, string arg_fromtype)
        {
            string sql = "";
            // Counts header rows for one customer, form type and organization. A form type such as
            // O'Neil is embedded as 'O''Neil'.
            sql = "select count(*) from masterop_receivefee where masterop_receivefee.masterCustomsID = {0}" + 
                " and masterop_receivefee.masterFormType = '{1}' " +
                " and masterop_receivefee.masterOrgID = {2}";
            sql = string.Format(sql, arg_csid.ToString(), SqlText(arg_fromtype),BaseOp .Orgid.ToString ());
            // BaseOp.ReturnValu gives text, and int.Parse throws if that text is not a whole
            // number.
            return int.Parse(BaseOp.ReturnValu(sql));
        }
        //公司列表／应收费用的列表
        public DataSet RetrieveList(string arg_fromtype,string arg_feetype)
        {
            StringBuilder sql = new StringBuilder();
            // The first half of the union lists companies of type '9' with their fee. The WHERE
            // tests on ara and arc drop any company that has no matching fee record, detail row
            // and fee.
            sql.Append ("select arc.masterFee,arf.masterRecfeeID,arp.masterComID,arp.masterComName,'0' as newComFee from masterbd_bscompany as arp  ");
            sql.Append(" left join masterop_receivefee as ara ");
            // Only the exact text "Receive" joins on the customer company column. Any other value,
            // including null, joins on the service-provider column.
            if (arg_feetype == "Receive")
            {
                sql.Append(" on  ara.masterComID = arp.masterComID ");
            }
            else
            {
                sql.Append(" on  ara.masterEXPComID = arp.masterComID ");
            }
            sql.Append(" left join masterop_recfeetoard as arf ");
            sql.Append(" on arf.masterRecFeeID = ara.masterRecFeeID ");
            sql.Append(" left join masterop_bsfee as arc ");
            sql.Append(" on arf.masterFeeID = arc.masterFeeID ");
            sql.Append(" where arp.masterCompType = '9' ");
            sql.Append(" and ara.masterFormType = '{0}' ");
            sql.Append(" and arc.masterFeeType = '{1}' ");
            sql.Append(" and ara.masterOrgID = {2}");
            // UNION removes duplicate rows across both halves, so identical company or fee lines
            // appear once.
            sql.Append(" Union");
            // The second half lists fees of type 'f' in place of companies, putting fee id and fee
            // name into the masterComID and masterComName columns so both halves share one column
            // layout.
            sql.Append(" select arc.masterFee,arf.masterRecfeeID,arc.masterfeeid as masterComID,arc.MasterFeeName as masterComName,'0' as newComFee from masterop_bsfee as arc ");
            sql.Append(" left join masterop_receivefee as ara ");
            sql.Append(" on  ara.masterRecFeeID = arc.masterFeeID ");
            sql.Append(" left join masterop_recfeetoard as arf ");
            sql.Append(" on arf.masterRecFeeID = ara.masterRecFeeID ");
            sql.Append(" where arc.masterfeeType = 'f' ");
            sql.Append(" and ara.masterFormType = '{0}' ");
            sql.Append(" and ara.masterOrgID = {2}");
            // {0} (form type) and {2} (organization) are used in both halves. {1} (fee type) is
            // used only in the first.
            return BaseOp.ReturnDataSet(string.Format(sql.ToString(), SqlText(arg_fromtype), SqlText(arg_feetype), BaseOp.Orgid));
        }
        //明细查询
        public DataSet RetrieveRow(long arg_csid, string arg_fromtype)
        {
            StringBuilder sql = new StringBuilder();
            // select * returns the columns of both header and masterop_receivefee2 for the
            // matching rows.
            sql.Append("select * from masterop_receivefee ara left join");
            sql.Append(" masterop_receivefee2 arb on ara.masterRecFeeID = arb.masterRecFeeID ");
            sql.Append(" where ara.masterFormType = '{0}' ");
            sql.Append(" and ara.masterCustomsID = {1}");
            sql.Append(" and ara.masterOrgID = {2}");
            return BaseOp.ReturnDataSet(string.Format(sql.ToString(), SqlText(arg_fromtype), arg_csid.ToString (),BaseOp .Orgid));
        }
        //删除明细
        public int DelRow(long arg_csid, string arg_fromtype)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("delete from masterop_receivefee where masterop_receivefee.masterFormType= '{0}'");
            sql.Append(" and masterop_receivefee.masterCustomsID = {1}");
            sql.Append(" and masterOrgID = {2}");
            // Deletes header rows only and returns BaseOp.ExcSql's result.
            return BaseOp.ExcSql(string.Format(sql.ToString(), SqlText(arg_fromtype), arg_csid.ToString(), BaseOp.Orgid));
        }
        //return 费用名称
        public DataTable GetFeeName()
        {
            string sql = "select masterFeeID,masterFeeName,masterFeeName_en from masterop_bsfee ";
            // The fee list is stored in BaseOp.FeeName as well as returned, so other code reading
            // that property sees this latest load.
            return BaseOp.FeeName = BaseOp.ReturnDataTable(sql);
        }
        //保存
        public int SaveData(DataSet Arg_Set)
        {
            int mintResult = 0;
            StringBuilder sql = new StringBuilder();
            // Table 0 is saved as headers keyed by masterRecFeeID and table 1 as details keyed by
            // masterRFToardID. Both sets of statements are joined and sent in one ExcSql call.
            sql.Append(BaseOp.ReturnSaveSql(Arg_Set.Tables[0], "masterop_receivefee", "masterRecFeeID"));
            sql.Append(BaseOp.ReturnSaveSql(Arg_Set.Tables[1], "masterop_recfeetoard", "masterRFToardID"));
            // If neither table produced any SQL, nothing runs and 0 is returned.
            if (sql.Length>0)
            {
                mintResult = BaseOp.ExcSql(sql.ToString());
                // Row states are accepted only after a positive result, so a failed save keeps the
                // pending changes in Arg_Set.
                if (mintResult > 0) { Arg_Set.AcceptChanges(); BaseOp.OpenSaved(); }
            }
            return mintResult;
        }
        //将当前公司有的数据从原有表体中删除掉
        public void Sysndata()
        {
            // Removes every detail row whose header belongs to the current organization; the
            // headers themselves stay. The ExcSql result is ignored.
            string sql = "delete from masterop_recfeetoard using  masterop_receivefee join masterop_recfeetoard  on masterop_receivefee.masterRecFeeID = masterop_recfeetoard.masterRecFeeID where masterop_receivefee.masterOrgID = {0}";
            sql = string.Format(sql, BaseOp.Orgid);
            BaseOp.ExcSql(sql);
        }
        //自动插入数据
        public void GetDefSetFee(long arg_csid, string arg_csname, string arg_fromtype, DataSet arg_Myset)
        {
            string temfeeid = "";
            StringBuilder sql = new StringBuilder();
            // Two statements in one batch: the current organization's settings whose date range
            // contains now(), then the detail rows of exactly those settings. They come back as
            // Tables[0] and Tables[1].
            sql.Append(" select * from masterop_bssetfee where  masterop_bssetfee.masterFormType = '{0}' and ");
            sql.Append(" masterop_bssetfee.masterOrgID = {1} and (masterop_bssetfee.masterStartDate <= now() and masterop_bssetfee.masterEndDate >= now()) order by masterfeeType asc ; ");
            sql.Append(" select * from masterop_bssetgd where exists (select masterSetFeeID from masterop_bssetfee where  masterop_bssetfee.masterFormType = '{0}' and ");
            sql.Append(" masterop_bssetfee.masterOrgID = {1} and (masterop_bssetfee.masterStartDate <= now() and masterop_bssetfee.masterEndDate >= now()) and  masterop_bssetgd.masterSetFeeID = masterop_bssetfee.masterSetFeeID) ;");
            DataSet Mydata = BaseOp.ReturnDataSet(string.Format(sql.ToString(), SqlText(arg_fromtype), BaseOp.Orgid));
            DataRow rrow;
            long tmpfeeid;
            string tmpfeetype;
            DataRow[] MyrowA;
            foreach (DataRow rowA in Mydata.Tables[0].Rows)
            {
                // Each valid setting becomes a new header row with a fresh id from
                // BaseOp.GetTableId. The rows are only added to arg_Myset here, so nothing reaches
                // the database until they are saved, for example through SaveData.
                rrow = arg_Myset.Tables[0].NewRow();
                tmpfeeid = BaseOp.GetTableId("masterop_receivefee");
                temfeeid = rowA["masterSetFeeID"].ToString();
                rrow["masterRecFeeID"] = tmpfeeid;//新产生的id
                tmpfeetype = rowA["masterfeeType"].ToString();
                rrow["masterfeeType"] = tmpfeetype;
                // Only settings of type "Receive" get the customer as masterComID and
                // masterComName; other types leave those columns at the new row's defaults.
                if (tmpfeetype == "Receive")
                {
                    rrow["masterComID"] = arg_csid;//客户
                    rrow["masterComName"] = arg_csname;//客户
                }
                rrow["masterEXPComID"] = rowA["masterEXPComID"];//服务商
                rrow["masterEXPComName"] = rowA["masterEXPComName"];//服务商名称
                rrow["masterOrgID"] = BaseOp.Orgid;
                rrow["masterFormType"] = rowA["masterFormType"];//业务类型
                rrow["masterFormTypeName"] = rowA["masterFormTypeName"];//业务类型名称
                rrow["masterCreateDate"] = rowA["masterCreateDate"];//创建时间
                rrow["masterCreateBy"] = rowA["masterCreateBy"];//创建人
                rrow["masterStartDate"] = rowA["masterStartDate"];//开始时间
                rrow["masterEndDate"] = rowA["masterEndDate"];//结束时间
                // The column name comes from a resource lookup and is copied under the same name
                // from the setting row.
                rrow[ResourceStrings.StringLookup.GetString(11682)] = rowA[ResourceStrings.StringLookup.GetString(11682)];
                rrow["masterCustomsID"] = arg_csid;//客户编号
                rrow["masterCustomsName"] = arg_csname;//客户名称
                rrow["masterState"] = "INUSE";
                arg_Myset.Tables[0].Rows.Add(rrow);
                // The setting id is inserted unquoted, so setting 12 gives the filter
                // "masterSetFeeID = 12" and picks that setting's detail rows.
                MyrowA = Mydata.Tables[1].Select("masterSetFeeID = " + temfeeid);
                foreach (DataRow rowB in MyrowA)
                {
                    DataRow rrow2 = arg_Myset.Tables[1].NewRow();
                    rrow2["masterRFToardID"] = BaseOp.GetTableId("masterop_recfeetoard");
                    // Details point to the new header id, not to the source setting id, which
                    // keeps header and detail linked once saved.
                    rrow2["masterRecFeeID"] = tmpfeeid;
                    rrow2["masterToardName"] = rowB["masterToardName"];
                    rrow2["masterToardName_en"] = rowB["masterToardName_en"];
                    rrow2["masterFeeID"] = rowB["masterFeeID"];
                    rrow2["masterFee"] = rowB["masterFee"];
                    rrow2["masterUpLimFee"] = rowB["masterUpLimFee"];
                    rrow2["masterLowLimFee"] = rowB["masterLowLimFee"];
                    rrow2["masterUnit"] = rowB["masterUnit"];
                    rrow2["masterUnitValu"] = rowB["masterUnitValu"];
                    rrow2["masterRemark"] = rowB["masterRemark"];
                    rrow2[ResourceStrings.StringLookup.GetString(11920)] = rowB[ResourceStrings.StringLookup.GetString(11920)];
                    rrow2[ResourceStrings.StringLookup.GetString(11940)] = rowB[ResourceStrings.StringLookup.GetString(11940)];
                    rrow2["masterState"] = "INUSE";
                    arg_Myset.Tables[1].Rows.Add(rrow2);
                }
            }
        }

        //return 客户名称
        public DataTable Getcs()
        {
            // Returns companies of type '1' without an organization filter.
            string sql = "select masterCompany, masterOrgID,masterComName,masterComName_EN,masterOPType,masterUserOPType,masterManName,masterLocalMan,masterLocalMan_EN,masterManTel,masterManFax,masterManEmail,masterMobile,masterCity,masterFax,masterOPCity,masterOPPlace,masterLoadFee,masterDischargeFee,masterCustomsFee,masterTruckFee,masterCarFee,masterAddr1,masterAddr1_EN from masterbd_bscompany   where masterCompType = '1'";
            return BaseOp.ReturnDataTable(sql);
        }
        //return 客户为业务发生地
        public DataTable GetArea(string arg_csid)
        {
            // long.Parse throws on non-numeric text, so only a number reaches the SQL. For
            // example, "0042" becomes "masterComID = 42".
            string sql = "select * from masterbd_bsarea where masterComID = " + long.Parse(arg_csid).ToString();
            return BaseOp.ReturnDataTable(sql);
        }
        //更新客户设定的费用
        public int UpdateRevCustomsfee(string arg_where, string arg_newprc)
        {
            string sql = "";
            // arg_where is appended as a raw extra condition and must be valid SQL over arb or
            // masterop_receivefee. The new price is written as quoted text.
            sql = "update masterop_receivefee join masterbd_bscompany as arb on masterop_receivefee.masterComID = arb.masterComID" +
                " set masterop_receivefee.masterCustomsFee = '{0}' " +
                " where arb.masterOrgID ={1} and {2}";

            sql = string.Format(sql, SqlText(arg_newprc),BaseOp .Orgid ,arg_where);
            // This first update goes through the customer company. Its row count is discarded, and
            // only the second, service-provider update's count is returned.
            BaseOp.ExcSql(sql);
            sql = "update masterop_receivefee join masterbd_bscompany as arb on masterop_receivefee.masterEXPComID = arb.masterComID" + 
                " set masterop_receivefee.masterCustomsFee = '{0}'" +
                " where arb.masterOrgID ={1} and {2}";
            sql = string.Format(sql, SqlText(arg_newprc), BaseOp.Orgid, arg_where);
            return BaseOp.ExcSql(sql);
        }
        //更新客户设定的费用
        public int UpdatePayCustomsfee(string arg_where, string arg_newprc)
        {            
            // Same statement as the second update in UpdateRevCustomsfee, run on its own.
            string sql = "update masterop_receivefee join masterbd_bscompany as arb on masterop_receivefee.masterEXPComID = arb.masterComID" +
                " set masterop_receivefee.masterCustomsFee = '{0}'" +
                " where arb.masterOrgID ={1} and {2}";
            sql = string.Format(sql, SqlText(arg_newprc), BaseOp.Orgid, arg_where);
            return BaseOp.ExcSql(sql);
        }
        //转义SQL字符串中的单引号
        private static string SqlText(string arg_value)
        {
            // Doubles single quotes so a value stays inside its quoted literal, so a'b becomes
            // a''b. Null stays null, which string.Format then writes as empty text.
            return arg_value == null ? null : arg_value.Replace("'", "''");
        }
    }
}
