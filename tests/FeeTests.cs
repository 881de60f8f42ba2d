/*
 * Runs OparateCsFee and OparateFee against the database with a fresh org for each test. Company
 * and Fee insert raw rows, taking their ids from GetTableId. Setting builds a receive-fee header
 * plus one line per fee and saves it, expecting one row per record. The tests cover existence,
 * lookup and listing by fee type, updates of the customs fee confined to the session org,
 * Sysndata, customer and area lists, and the cached fee-name table.
 */
using System.Data;
using BaseClient;
using Xunit;

namespace MasterLogic.Tests
{
    public class FeeTests : DbTest
    {
        private readonly OparateCsFee csfee = new OparateCsFee();

        private long Company(string type, string name)
        {
            long id = BaseOp.GetTableId("masterbd_bscompany");
            BaseOp.ExcSql("insert into masterbd_bscompany (masterComID, masterOrgID, masterCompType, masterComName) values (" + id + "," + BaseOp.Orgid + ",'" + type + "','" + name + "')");
            return id;
        }

        private long Fee(string type)
        {
            long id = BaseOp.GetTableId("masterop_bsfee");
            BaseOp.ExcSql("insert into masterop_bsfee (masterFeeID, masterFeeName, masterFeeType) values (" + id + ",'fee','" + type + "')");
            return id;
        }

        private DataSet Setting(long customer, long com, long expcom, params long[] fees)
        {
            // where 1=0 returns no rows but the full column schema, and the two statements fill
            // Tables[0] and Tables[1].
            DataSet set = BaseOp.ReturnDataSet("select * from masterop_receivefee where 1=0;select * from masterop_recfeetoard where 1=0");
            DataRow row = set.Tables[0].NewRow();
            long id = BaseOp.GetTableId("masterop_receivefee");
            row["masterRecFeeID"] = id;
            row["masterOrgID"] = BaseOp.Orgid;
            row["masterCustomsID"] = customer;
            row["masterFormType"] = "A";
            row["masterComID"] = com;
            row["masterEXPComID"] = expcom;
            set.Tables[0].Rows.Add(row);
            foreach (long fee in fees)
            {
                DataRow line = set.Tables[1].NewRow();
                line["masterRFToardID"] = BaseOp.GetTableId("masterop_recfeetoard");
                line["masterRecFeeID"] = id;
                line["masterFeeID"] = fee;
                set.Tables[1].Rows.Add(line);
            }
            // One header plus one line per fee, so two fees give 3.
            Assert.Equal(1 + fees.Length, csfee.SaveData(set));
            return set;
        }

        [Fact]
        public void FeeSettingsJob()
        {
            Assert.Equal(0, csfee.IsExist(5, "A"));
            Assert.Empty(csfee.RetrieveRow(5, "A").Tables[0].Rows);

            long receiver = Company("9", "收货方"), payee = Company("9", "服务商");
            Setting(5, receiver, payee, Fee("Receive"), Fee("Pay"));
            Assert.Equal(1, csfee.IsExist(5, "A"));
            Assert.Single(csfee.RetrieveRow(5, "A").Tables[0].Rows);

            // Receive fees are expected to list the company in masterComID, and Pay fees the one
            // in masterEXPComID.
            DataTable received = csfee.RetrieveList("A", "Receive").Tables[0];
            Assert.Single(received.Rows);
            Assert.Equal("收货方", received.Rows[0]["masterComName"]);
            DataTable paid = csfee.RetrieveList("A", "Pay").Tables[0];
            Assert.Single(paid.Rows);
            Assert.Equal("服务商", paid.Rows[0]["masterComName"]);

            Assert.Equal(1, csfee.DelRow(5, "A"));
            Assert.Equal(0, csfee.IsExist(5, "A"));
        }

        [Fact]
        public void SysndataAndCustomsFeesTouchOnlyTheOrg()
        {
            long org = BaseOp.Orgid;
            long com = Company("9", "甲");
            Setting(1, com, 0, Fee("Receive"));
            Setting(2, 0, com, Fee("Pay"));
            BaseOp.Orgid = org + 500000000;
            long other = Company("9", "乙");
            Setting(3, other, other, Fee("Receive"));
            BaseOp.Orgid = org;

            // ReturnValu turns a null fee into "0", so this only shows that customer 1's fee was
            // not set to 7.
            Assert.Equal(1, csfee.UpdatePayCustomsfee("masterop_receivefee.masterFormType='A'", "7"));
            Assert.Equal("0", BaseOp.ReturnValu("select masterCustomsFee from masterop_receivefee where masterCustomsID=1 and masterOrgID=" + org));
            Assert.Equal(1, csfee.UpdateRevCustomsfee("masterop_receivefee.masterFormType='A'", "12'5"));
            DataTable fees = BaseOp.ReturnDataTable("select masterCustomsFee from masterop_receivefee where masterComID in (" + com + "," + other + ") or masterEXPComID in (" + com + "," + other + ") order by masterCustomsID");
            // Ordered by customer, the org's two settings are expected to hold "12'5", quote kept
            // as text, while the other org's setting stays null.
            Assert.Equal(new object[] { "12'5", "12'5", System.DBNull.Value }, new[] { fees.Rows[0][0], fees.Rows[1][0], fees.Rows[2][0] });

            csfee.Sysndata();
            // Of the three fee lines created across both orgs, one is expected to remain after
            // Sysndata.
            Assert.Equal("1", BaseOp.ReturnValu("select count(*) from masterop_recfeetoard t join masterop_receivefee r on t.masterRecFeeID = r.masterRecFeeID where r.masterOrgID in (" + org + "," + (org + 500000000) + ")"));
        }

        [Fact]
        public void CustomersAreasAndFeeNames()
        {
            long customer = Company("1", "客户" + BaseOp.Orgid);
            Company("9", "承运" + BaseOp.Orgid);
            // Two areas belong to the customer and one to id -1, so GetArea is expected to return
            // 2.
            BaseOp.ExcSql("insert into masterbd_bsarea (masterComID) values (" + customer + "),(" + customer + "),(-1)");
            // Getcs is expected to list type "1" companies and leave out type "9" ones.
            DataTable cs = csfee.Getcs();
            Assert.Single(cs.Select("masterComName='客户" + BaseOp.Orgid + "'"));
            Assert.Empty(cs.Select("masterComName='承运" + BaseOp.Orgid + "'"));
            Assert.Equal(2, csfee.GetArea(customer.ToString()).Rows.Count);
            foreach (long id in new[] { Fee("1"), Fee("2") })
                Assert.Equal("fee", csfee.GetFeeName().Select("masterFeeID=" + id)[0]["masterFeeName"]);
            // GetFeeName is expected to store its table in BaseOp.FeeName and return that same
            // instance.
            Assert.Same(csfee.GetFeeName(), BaseOp.FeeName);
        }

        [Fact]
        public void FeesJob()
        {
            OparateFee fee = new OparateFee();
            DataSet set = BaseOp.ReturnDataSet("select * from tb_Fee where 1=0;select * from tb_PrjFeeM where 1=0");
            long id = BaseOp.GetTableId("tb_Fee");
            // The first fee belongs to this org with type 0, and the second is a shared fee with
            // type 2 and Orgid 0; one tb_PrjFeeM row refers to the first, three rows in all.
            set.Tables[0].Rows.Add(id, "运费", null, 0, BaseOp.Orgid);
            set.Tables[0].Rows.Add(id + 100000, "共享费" + id, null, 2, 0);
            set.Tables[1].Rows.Add(id);
            Assert.Equal(3, fee.SaveData(set));

            Assert.Single(fee.RetrieveList("0").Tables[0].Rows);
            Assert.Empty(fee.RetrieveList("1").Tables[0].Rows);
            Assert.Single(fee.GetFeeName().Select("FeeName='共享费" + id + "'"));
            // The fee-name table is expected to hold the shared fee but no row with a non-zero
            // Orgid, so this org's own fee is absent.
            Assert.Empty(BaseOp.FeeName.Select("Orgid<>0"));
        }
    }
}
