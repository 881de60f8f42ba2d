/*
 * Runs OparateAddress against the database, with a fresh org for each test. The main test saves a
 * header with one child and one contact. It then finds, lists, opens, approves and clears tmbh on
 * that address, and finally deletes it. NewAddress fills the set from AddRow and takes the child
 * and contact ids from BaseOp.GetTableId. The second test expects an unknown name or id to return
 * 0 or empty tables, not an error.
 */
using System.Data;
using BaseClient;
using Xunit;

namespace MasterLogic.Tests
{
    public class AddressTests : DbTest
    {
        private readonly OparateAddress address = new OparateAddress();

        private long NewAddress(string thjc)
        {
            DataSet set = address.AddRow();
            DataRow row = set.Tables[0].Rows[0];
            // AddRow is expected to have filled the header key mid already; the child and contact
            // rows copy it as their link.
            long id = (long)row["mid"];
            row["thjc"] = thjc;
            row["tmbh"] = "T1";
            DataRow child = set.Tables[1].NewRow();
            child["midm"] = BaseOp.GetTableId("pcs_AddressChild");
            child["mid"] = id;
            set.Tables[1].Rows.Add(child);
            DataRow contact = set.Tables[2].NewRow();
            contact["palookup_mid"] = BaseOp.GetTableId("pcs_AddressContact");
            contact["mid"] = id;
            contact["xm"] = "张三";
            set.Tables[2].Rows.Add(contact);
            Assert.True(address.SaveData(set) > 0);
            return id;
        }

        [Fact]
        public void AddressJob()
        {
            string thjc = "简称" + BaseOp.Orgid;
            Assert.Equal(0, address.IsExistcsname(thjc));
            long id = NewAddress(thjc);
            Assert.Equal(1, address.IsExistcsname(thjc));

            DataTable list = address.RetrieveList("");
            // The list is expected to hold only this address, since the org was created for this
            // test.
            Assert.Single(list.Rows);
            Assert.Equal(id, list.Rows[0]["cid"]);

            DataSet set = address.RetrieveRow(id);
            Assert.Equal(3, set.Tables.Count);
            Assert.Single(set.Tables[1].Rows);
            Assert.Single(set.Tables[2].Rows);

            DataTable found = address.RetrieveRow("", thjc).Tables[0];
            Assert.Equal("张三", found.Rows[0]["xm"]);

            // Approve with "YES" is expected to change one row and flip isAuditing from "NO" to
            // "YES".
            Assert.Equal("NO", address.isAuditing(id));
            Assert.Equal(1, address.Approve(id, "YES"));
            Assert.Equal("YES", address.isAuditing(id));

            // SetTmBh is expected to clear the "T1" set in NewAddress to an empty string.
            Assert.Equal(1, address.SetTmBh(id));
            Assert.Equal("", address.RetrieveRow(id).Tables[0].Rows[0]["tmbh"]);

            // DelBill is expected to report three affected rows, after which the header, child and
            // contact tables all come back empty.
            Assert.Equal(3, address.DelBill(id));
            set = address.RetrieveRow(id);
            Assert.Empty(set.Tables[0].Rows);
            Assert.Empty(set.Tables[1].Rows);
            Assert.Empty(set.Tables[2].Rows);
        }

        [Fact]
        public void UnknownAddressIsNotFound()
        {
            Assert.Equal(0, address.IsExistcsname("无此地址"));
            Assert.Empty(address.RetrieveRow(-1).Tables[0].Rows);
            Assert.Empty(address.RetrieveRow("", "无此地址").Tables[0].Rows);
        }
    }
}
