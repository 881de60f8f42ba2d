/*
 * Builds SQL text for the Voiture table and its Voiture_Att child rows and runs it through
 * BaseClient.BaseOp. InsertRow and RetrieveRow both return a three-table DataSet in the same
 * order: vehicle rows, then the depandrule rows for menu 'Voiture', then attachment rows. SaveData
 * relies on that order and writes back tables 0 and 2. RetrieveList adds a filter from
 * CreateWhere, which depends on the session values held in BaseOp. Approve and Cancle change
 * status by updating OprState directly.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using BaseClient;

namespace MasterLogic
{
    /// <summary>
    /// 车型维护
    /// </summary>
    public class OparateVoiture
    {
         /// <summary>
        /// 创建Where 条件
        /// </summary>
        /// <param name="arg_where"></param>
        /// <returns></returns>
        private string CreateWhere(string arg_where)
        {
            // Every fragment added here starts with " and", so the result must follow a condition
            // that is already present, such as the "where 1=1" in RetrieveList.
            StringBuilder sb = new StringBuilder();

            // Any Datarang value other than "org" or "all" leaves out the OrgID condition.
            switch (BaseClient.BaseOp.Datarang)
            {
                case "org":
                    {
                        sb.Append("  and OrgID = " + BaseClient.BaseOp.Orgid.ToString());
                    }
                    break;
                case "all":
                    {
                        sb.Append("  and OrgID = " + BaseClient.BaseOp.Orgid.ToString());
                    }
                    break;
            }

            // When UserCs has any rows, the results are also limited to vehicles owned by the
            // current user that have an AuthTable entry for that user, with TableName 'Voiture'
            // and a TableID equal to the row's Voitureid.
            if (BaseClient.GetBaseData.UserCs.Rows.Count > 0)
            {
                sb.Append(" and Ownedby =" + BaseClient.BaseOp.Userid.ToString() + "  and (select exists(select 1 from AuthTable where UserID=" + BaseClient.BaseOp.Userid.ToString() + " and TableName='Voiture' and TableID=Voitureid limit 0,1)) = 1");
            }

            // The caller's condition goes in front of the generated fragments. For example, with
            // arg_where " and Type=1", Datarang "org" and Orgid 5, the result begins " and Type=1
            // and OrgID = 5".
            return sb.Insert(0, arg_where).ToString();

        }

        /// <summary>
        /// 判断车牌
        /// </summary>
        /// <param name="Arg_carno"></param>
        /// <returns></returns>
        public int isExistCarno(string Arg_carno)
        {
            // A null plate is treated as empty, and single quotes are doubled so a plate like O'B
            // stays inside the literal. The returned count text is parsed with int.Parse, which
            // throws FormatException if it is not numeric.
            return int.Parse(BaseClient.BaseOp.ReturnValu("Select count(*) from Voiture where Carno = '" + (Arg_carno ?? "").Replace("'", "''") + "'"));
        }

        /// <summary>
        /// 创建车辆信息
        /// </summary>
        /// <returns></returns>
        public DataSet InsertRow()
        {
            Int64 NewCode = 0;
            // "Where 1=2" matches no rows, so the query returns an empty table with the Voiture
            // schema for the new row to use; the Voiture_Att query does the same for attachments.
            StringBuilder comsql = new StringBuilder("Select VoitureID,BiaoTH,Orgid,LastModified,OprState,Carno,AirBagNum,HuoID,SeatNo,InTime,OutTime,CurWhs,EgnieNo,Ownedby,Type,Voitype,OwnName,Remark,QYearD,QMonth,CheckDY,Inluo,Diao,Cre,Bao,baoxianF,Bzhong,bxxian,SYdate from Voiture Where 1=2");
            comsql.Append("; Select rule,name,prefix,code,valD,value from depandrule where menuid='Voiture'; select * from Voiture_Att where 1=2");

            DataSet Mset = BaseClient.BaseOp.ReturnDataSet(comsql.ToString());
            DataRow Vrow = Mset.Tables[0].NewRow();

            // The key comes from GetTableId before the row is added, so the new row already
            // carries its VoitureID.
            NewCode = BaseClient.BaseOp.GetTableId("Voiture");
            Vrow["VoitureID"] = NewCode;
            // These are the defaults for a fresh record: status 新建, type 待发, QYearD "00", and the
            // session's organisation.
            Vrow["BiaoTH"] = "居间合同";
            Vrow["OprState"] = "新建";
            Vrow["Type"] = "待发";
            Vrow["QYearD"] = "00";
            Vrow["Orgid"] = BaseClient.BaseOp.Orgid;
            Mset.Tables[0].Rows.Add(Vrow);
            return Mset;
        }

        /// <summary>
        /// 查询车辆列表
        /// </summary>
        /// <param name="arg_where"></param>
        /// <returns></returns>
        public DataTable RetrieveList(string arg_where)
        {
             StringBuilder sb = new StringBuilder("Select VoitureID,BiaoTH,OprState,InTime,OutTime,CurWhs,Carno,EgnieNo,Ownedby,Type,Voitype,OwnName,Remark,QYearD,QMonth,CheckDY,Inluo,Diao,Cre,Bao,baoxianF,Bzhong,bxxian,SYDate from Voiture where 1=1");

            // The "where 1=1" gives CreateWhere's leading " and" fragments something to attach to.
            sb.Append(CreateWhere(arg_where));
            sb.Append(" order by VoitureID desc");
            return BaseClient.BaseOp.ReturnDataTable(sb.ToString());
        }

        /// <summary>
        /// 获取车辆信息
        /// </summary>
        /// <param name="Arg_VoitureID"></param>
        /// <returns></returns>
        public DataSet RetrieveRow(Int64 Arg_VoitureID)
        {
            // The ID is an Int64, so appending it needs no quoting. The three result sets come
            // back in the same order as InsertRow's.
            StringBuilder Ssql = new StringBuilder("Select * from Voiture Where VoitureID = ");
            Ssql.Append(Arg_VoitureID);
            Ssql.Append("; Select rule,name,prefix,code,valD,value from depandrule where menuid='Voiture'; select * from Voiture_Att where Voitureid = ");
            Ssql.Append(Arg_VoitureID);
            Ssql.Append(";");

            DataSet MSet = new DataSet();
            MSet = BaseClient.BaseOp.ReturnDataSet(Ssql.ToString());
            return MSet;
        }
       
        /// <summary>
        /// 保存车辆信息
        /// </summary>
        /// <param name="Arg_Set"></param>
        /// <returns></returns>
        public int SaveData(DataSet Arg_Set)
        {
            int ReturnI = 0;

            StringBuilder TSql = new StringBuilder();
            // Only tables 0 and 2 are saved; table 1, the depandrule rows, is never written back.
            TSql.Append(BaseClient.BaseOp.ReturnSaveSql(Arg_Set.Tables[0], "Voiture", "VoitureID"));
            TSql.Append(BaseClient.BaseOp.ReturnSaveSql(Arg_Set.Tables[2], "Voiture_Att", "ID"));

            // When neither table yields any SQL, nothing runs and 0 is returned.
            if (TSql.Length > 0)
            {
                ReturnI = BaseClient.BaseOp.ExcSql(TSql.ToString());
                // AcceptChanges runs only after a positive result, so after a failure the DataSet
                // keeps its pending changes and can be saved again.
                if (ReturnI > 0)
                {
                    Arg_Set.AcceptChanges();
                    BaseClient.BaseOp.OpenSaved();
                }
            }
            return ReturnI;
        }
       
        /// <summary>
        /// 审批
        /// </summary>
        /// <param name="arg_VoitureID"></param>
        /// <param name="arg_approve"></param>
        /// <returns></returns>
        public int Approve(Int64 arg_VoitureID, string arg_approve)
        {
            // The caller's text becomes the new OprState as given, with quotes doubled; the method
            // returns whatever ExcSql returns.
            string str = "Update Voiture set OprState='" + (arg_approve ?? "").Replace("'", "''") + "' Where VoitureID=" + arg_VoitureID.ToString();
            return BaseClient.BaseOp.ExcSql(str);
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="arg_VoitureID"></param>
        /// <param name="arg_Use"></param>
        /// <returns></returns>
        public int Cancle(Int64 arg_VoitureID, string arg_Use)
        {
            // This runs the same update as Approve; only the caller's value differs.
            string str = "Update Voiture set OprState='" + (arg_Use ?? "").Replace("'", "''") + "' Where VoitureID=" + arg_VoitureID.ToString();
            return BaseClient.BaseOp.ExcSql(str);
        }
        /// <summary>
        /// 获取发放编号
        /// </summary>
        /// <returns></returns>
        public string GetNo()
        {
            // The number is read from the valI column of the BiaoTH rule for menu 'Voiture'; this
            // method only reads it and does not change it.
            string sql = "select b.valI from Depandrule b where b.MenuID = 'Voiture' and b.Rule = 'BiaoTH'";
            int i = int.Parse(BaseClient.BaseOp.ReturnValu(sql));
            // The format pads to twelve digits, so a valI of 42 gives JJ000000000042.
            return "JJ" + i.ToString("000000000000");
        }
    }
}
