/*
 * Runs OparateClient against the database with a fresh org for each test. NewCompany fills the six
 * tables from InsertRow("100"): a header, four child tables each keyed from GetTableId and linked
 * by v00223, and a tracking row with cssubtype 100. The tests cover lookup and listing, stopping
 * and resuming, delete checks, report printing, copying into another org and the soft delete. The
 * last test checks that a save failing part-way stores nothing.
 */
using System.Data;
using BaseClient;
using Xunit;

namespace MasterLogic.Tests
{
    public class CourierTests : DbTest
    {
        private readonly OparateClient client = new OparateClient();

        /// <summary>
        /// Gives the child row its own key from the counter named by name, then links it to the
        /// company through v00223.
        /// </summary>
        private static void AddChild(DataTable table, string name, string key, long csid)
        {
            DataRow row = table.NewRow();
            row[key] = BaseOp.GetTableId(name);
            row["v00223"] = csid;
            table.Rows.Add(row);
        }

        private long NewCompany(string name)
        {
            // InsertRow is expected to return six tables, with the new header already holding its
            // id in v00223.
            DataSet set = client.InsertRow("100");
            Assert.Equal(6, set.Tables.Count);
            DataRow row = set.Tables[0].Rows[0];
            long id = (long)row["v00223"];
            row["csname"] = name;
            row["csImgfile"] = "logo.png";
            row["csImgScrPath"] = "/tmp/logo.png";
            AddChild(set.Tables[1], "c_cs_addr", "a002231", id);
            AddChild(set.Tables[2], "c_cs_attr", "R00223", id);
            AddChild(set.Tables[3], "c_cs_con", "L00223", id);
            AddChild(set.Tables[4], "c_cs_part", "F00223", id);
            DataRow track = set.Tables[5].NewRow();
            track["v00223"] = id;
            track["cssubtype"] = 100;
            set.Tables[5].Rows.Add(track);
            Assert.True(client.SaveData(set) > 0);
            return id;
        }

        [Fact]
        public void NewCompanyIsFoundListedAndOpened()
        {
            long id = NewCompany("顺丰快递");
            DataSet set = client.RetrieveCs(id);
            // csImgPath is expected to be built from a fixed prefix, the company id and the file
            // name from csImgfile.
            Assert.Equal("/files/cs/" + id + "/logo.png", set.Tables[0].Rows[0]["csImgPath"]);
            for (int i = 1; i < 6; i++)
                Assert.Single(set.Tables[i].Rows);

            // These lookups return the company id on a match and 0 otherwise; the name check also
            // depends on the type passed, so "101" finds nothing.
            Assert.Equal(id, client.IsExistcsno("400"));
            Assert.Equal(0, client.IsExistcsno("401"));
            Assert.Equal(id, client.IsExistcsname("顺丰快递", "100"));
            Assert.Equal(0, client.IsExistcsname("顺丰快递", "101"));

            DataTable list = client.RetrieveCsList("100", "");
            Assert.Single(list.Rows);
            Assert.Equal("启用", list.Rows[0]["状态"]);
        }

        [Fact]
        public void StopUseAndReport()
        {
            long id = NewCompany("中通");
            // StopCs with "0" is expected to list the company as 停用 and with "1" as 启用 again; an
            // unknown id returns false.
            Assert.True(client.StopCs(id, "0"));
            Assert.Equal("停用", client.RetrieveCsList("100", "").Select("名称='中通'")[0]["状态"]);
            Assert.True(client.StopCs(id, "1"));
            Assert.Equal("启用", client.RetrieveCsList("100", "").Select("名称='中通'")[0]["状态"]);
            Assert.False(client.StopCs(-1, "0"));

            // Both checks are expected to change once rows in t_ge_courier and upgindoc refer to
            // the company.
            Assert.False(client.isCanDel(id));
            Assert.Equal(0, client.IsCredence(id));
            BaseOp.ExcSql("insert into t_ge_courier (v00223) values (" + id + ");insert into upgindoc (v00223) values (" + id + ")");
            Assert.True(client.isCanDel(id));
            Assert.Equal(1, client.IsCredence(id));

            // billreport is emptied and given one report for cssubtype 100 whose SQL takes the
            // company id as @v00223; BillPrint with report id 1 returns its rows, and any other id
            // returns null.
            BaseOp.ExcSql("delete from billreport;insert into billreport (billreportid, cssubtype, sqltext) values (1, 100, 'select csname from t_courier where v00223=@v00223')");
            Assert.Equal("中通", client.BillPrint(id, "1").Tables[0].Rows[0]["csname"]);
            Assert.Null(client.BillPrint(id, "2"));
        }

        [Fact]
        public void DataCopyToAnotherOrg()
        {
            long id = NewCompany("顺丰快递");
            long latin = NewCompany("Fast Line");
            long org = BaseOp.Orgid;
            client.DataCopy(id.ToString(), (int)org);
            // count minus one being 0 means that copying into the company's own org still leaves
            // exactly one row with that name.
            Assert.Equal(0, int.Parse(BaseOp.ReturnValu("select count(*) - 1 from t_courier where orgid=" + org + " and csname='顺丰快递'")));

            // Moving the session to another org makes the following copies land there.
            BaseOp.Orgid = org + 500000000;
            client.DataCopy(id.ToString(), (int)BaseOp.Orgid);
            client.DataCopy(latin.ToString(), (int)BaseOp.Orgid);
            DataTable copies = BaseOp.ReturnDataTable("select v00223, v01765, v00223id from t_courier where orgid=" + BaseOp.Orgid + " order by v00223id");
            Assert.Equal(2, copies.Rows.Count);
            long copyId = (long)copies.Rows[0]["v00223"];
            Assert.True(copyId > latin);
            // Each copy is expected to get a new id above both originals and a code of two letters
            // plus that id padded to four digits: SF for the Chinese name, and the first two
            // characters Fa for Fast Line.
            Assert.Equal("SF" + copyId.ToString("0000"), copies.Rows[0]["v01765"]);
            Assert.Equal("Fa" + ((long)copies.Rows[1]["v00223"]).ToString("0000"), copies.Rows[1]["v01765"]);
            DataSet copy = client.RetrieveCs(copyId);
            Assert.Single(copy.Tables[1].Rows);
            Assert.Single(copy.Tables[2].Rows);
        }

        [Fact]
        public void DelCsMarksAndRemoves()
        {
            long id = NewCompany("圆通");
            BaseOp.ExcSql("insert into courier_ba (v00223) values (" + id + ")");
            // DelCs is expected to report six affected rows. The company and its children are
            // marked isDel "1", and the tracking and courier_ba rows are removed. The company also
            // drops out of the list.
            Assert.Equal(6, client.DelCs(id));
            DataSet set = client.RetrieveCs(id);
            Assert.Equal("1", set.Tables[0].Rows[0]["isDel"]);
            Assert.Equal("1", set.Tables[1].Rows[0]["isDel"]);
            Assert.Equal("1", set.Tables[3].Rows[0]["isDel"]);
            Assert.Empty(set.Tables[5].Rows);
            Assert.Equal("0", BaseOp.ReturnValu("select count(*) from courier_ba where v00223=" + id));
            Assert.Empty(client.RetrieveCsList("100", "").Rows);
        }

        [Fact]
        public void FailedSaveReturnsMinusOneAndStoresNothing()
        {
            DataSet set = client.InsertRow("100");
            long id = (long)set.Tables[0].Rows[0]["v00223"];
            set.Tables[0].Rows[0]["csname"] = "O'Brien";
            long addrId = BaseOp.GetTableId("c_cs_addr");
            // The two address rows share one key, so the second insert fails. The whole batch is
            // expected to roll back, SaveData to return -1 and even the header with the quoted
            // name to be absent.
            for (int i = 0; i < 2; i++)
            {
                DataRow addr = set.Tables[1].NewRow();
                addr["a002231"] = addrId;
                addr["v00223"] = id;
                set.Tables[1].Rows.Add(addr);
            }
            Assert.Equal(-1, client.SaveData(set));
            Assert.Equal(0, client.IsExistcsname("O'Brien", "100"));
            // Deleting an Added row detaches it, so the retry saves only the header and one
            // address.
            set.Tables[1].Rows[1].Delete();
            Assert.True(client.SaveData(set) > 0);
            Assert.Equal(id, client.IsExistcsname("O'Brien", "100"));
        }
    }
}
