/*
 * Runs OparateWhs against the database: create, existence check, listing, edit, bulk BehiND
 * update, usage check and delete. Further tests pin down SaveData: unchanged sets save nothing,
 * and deleted rows are removed. Only edited columns are written, so two saves from the same
 * snapshot don't overwrite each other. BaseOp.GetTableId must increment a separate counter for
 * each name.
 */
using System.Data;
using BaseClient;
using Xunit;

namespace MasterLogic.Tests
{
    public class WarehouseTests : DbTest
    {
        private readonly OparateWhs whs = new OparateWhs();

        /// <summary>
        /// Saves one warehouse with the given number and BehiND value. Returns the Whsid set on the
        /// row.
        /// </summary>
        private long NewWhs(string no, string behind)
        {
            DataSet set = whs.InsertWhs();
            DataRow row = set.Tables[0].Rows[0];
            row["Whsno"] = no;
            row["WName"] = "仓库" + no;
            row["BehiND"] = behind;
            Assert.Equal(1, whs.SaveData(set));
            return (long)row["Whsid"];
        }

        [Fact]
        public void WarehouseJob()
        {
            long id = NewWhs("W1", "P1");
            Assert.Equal(1, whs.isExist("W1"));
            Assert.Equal(0, whs.isExist("NOPE"));
            // An empty filter lists every warehouse; only the one just created is expected.
            DataTable list = whs.RetrieveWhsList("");
            Assert.Single(list.Rows);
            Assert.Equal("W1", list.Rows[0]["Whsno"]);

            DataSet set = whs.RetrieveWhs(id);
            set.Tables[0].Rows[0]["WName"] = "改名";
            Assert.Equal(1, whs.SaveData(set));
            Assert.Equal("改名", whs.RetrieveWhsList(" and Whsno='W1'").Rows[0]["WName"]);

            // Rows whose BehiND is P1 get P2.
            whs.UpDataWhs("P2", "P1");
            Assert.Equal("P2", whs.RetrieveWhs(id).Tables[0].Rows[0]["BehiND"]);

            // isUsed takes the id as a string. It turns to 1 once an acct row refers to the
            // warehouse.
            Assert.Equal(0, whs.isUsed(id.ToString()));
            BaseOp.ExcSql("insert into acct (Whsid) values (" + id + ")");
            Assert.Equal(1, whs.isUsed(id.ToString()));

            Assert.Equal(1, whs.DelWhs(id));
            Assert.Equal(0, whs.isExist("W1"));
        }

        [Fact]
        public void UnchangedSetSavesNothingAndDeletedRowIsDeleted()
        {
            long id = NewWhs("W2", "");
            DataSet set = whs.RetrieveWhs(id);
            // Nothing changed, so nothing is counted. The deleted row counts as one and is gone on
            // reload.
            Assert.Equal(0, whs.SaveData(set));
            set.Tables[0].Rows[0].Delete();
            Assert.Equal(1, whs.SaveData(set));
            Assert.Empty(whs.RetrieveWhs(id).Tables[0].Rows);
        }

        [Fact]
        public void UpdateWritesOnlyChangedColumns()
        {
            long id = NewWhs("W3", "");
            // Both snapshots are loaded before either save. Each changes a different column, and
            // the second save must keep the first one's WName.
            DataSet first = whs.RetrieveWhs(id);
            DataSet second = whs.RetrieveWhs(id);
            first.Tables[0].Rows[0]["WName"] = "甲";
            second.Tables[0].Rows[0]["Remark"] = "乙";
            Assert.Equal(1, whs.SaveData(first));
            Assert.Equal(1, whs.SaveData(second));
            DataRow row = whs.RetrieveWhs(id).Tables[0].Rows[0];
            Assert.Equal("甲", row["WName"]);
            Assert.Equal("乙", row["Remark"]);
        }

        [Fact]
        public void QuoteIsStoredAsItIs()
        {
            long id = NewWhs("O'Neil", "");
            Assert.Equal(1, whs.isExist("O'Neil"));
            Assert.Equal("O'Neil", whs.RetrieveWhs(id).Tables[0].Rows[0]["Whsno"]);
        }

        [Fact]
        public void TableIdCountsPerName()
        {
            long a = BaseOp.GetTableId("Warehouse");
            long b = BaseOp.GetTableId("Warehouse");
            // The Orgid suffix makes the name unused, so its counter starts at 1. Repeated calls
            // for one name count up by one.
            long other = BaseOp.GetTableId("test_other_" + BaseOp.Orgid);
            Assert.Equal(a + 1, b);
            Assert.Equal(1, other);
        }
    }
}
