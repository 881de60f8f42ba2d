/*
 * Runs OparateBin against the database with a fresh org for each test, using the org id as both
 * the warehouse and the zone id. The main test saves two bins, then checks existence, the three
 * list overloads and lookup by id. It then checks renaming while a bin has an open task, a soft
 * delete that sets isdelete, and a hard delete. The second test checks which stocked lots make a
 * bin count as in use.
 */
using System.Data;
using BaseClient;
using Xunit;

namespace MasterLogic.Tests
{
    public class BinTests : DbTest
    {
        private readonly OparateBin bin = new OparateBin();

        [Fact]
        public void BinJob()
        {
            long whsid = BaseOp.Orgid;
            // A zone with the org's id is inserted so that the listings can join it and return
            // ZoneNo "Z1".
            BaseOp.ExcSql("insert into f_warehouseZone (ZoneID, OrgID, ZoneNo) values (" + BaseOp.Orgid + "," + BaseOp.Orgid + ",'Z1')");
            DataSet first = bin.InsertBin(whsid, BaseOp.Orgid);
            first.Tables[0].Rows[0]["BinNo"] = "A-01";
            Assert.Equal(1, bin.SaveData(first));
            DataTable second = bin.InsertBin(whsid, BaseOp.Orgid).Tables[0];
            second.Rows[0]["BinNo"] = "0102";
            Assert.Equal(1, bin.SaveData(second));
            long id = (long)second.Rows[0]["BinID"];

            Assert.Equal(1, bin.isExist("A-01"));
            // All three list overloads are expected to return both bins with the zone joined.
            foreach (DataSet list in new[] { bin.RetrieveList(), bin.RetrieveList(whsid), bin.RetrieveList(whsid, "BinNo") })
            {
                Assert.Equal(2, list.Tables[0].Rows.Count);
                Assert.Equal("Z1", list.Tables[0].Rows[0]["ZoneNo"]);
            }
            Assert.Equal("0102", bin.RetrieveBin(id).Tables[0].Rows[0]["BinNo"]);

            // With an f_otask row at status 1 on A-01, renaming A-01 is expected to leave its
            // Orderno as "A-01", while 0102, which has no task, gets "0100".
            BaseOp.ExcSql("insert into f_otask (locationno, status, orgid) values ('A-01', 1, " + BaseOp.Orgid + ")");
            bin.UpDataBinNo("A-01", "A-00");
            bin.UpDataBinNo("0102", "0100");
            Assert.Equal("A-01", bin.RetrieveList(whsid, "").Tables[0].Select("BinNo='A-01'")[0]["Orderno"]);
            Assert.Equal("0100", bin.RetrieveBin(id).Tables[0].Rows[0]["Orderno"]);

            // DelRow takes the id as text: "B-1" matches no bin and affects nothing, while the
            // real id only sets isdelete to 1; DelBin then removes the row.
            Assert.Equal(0, bin.DelRow("B-1"));
            Assert.Equal(1, bin.DelRow(id.ToString()));
            Assert.Equal(1L, bin.RetrieveBin(id).Tables[0].Rows[0]["isdelete"]);
            Assert.Equal(1, bin.DelBin(id));
            Assert.Empty(bin.RetrieveBin(id).Tables[0].Rows);
        }

        [Fact]
        public void BinInUseOnlyWithStockedLots()
        {
            // Only the lot with qty 5 and status 5 is expected to mark its bin in use; the
            // zero-qty lot and the status-1 lot do not. Lots also create no bin rows, so
            // isExist("A1") stays 0.
            BaseOp.ExcSql("insert into F_InvLot (binno, qty, status, orgid) values ('A1', 5, 5, " + BaseOp.Orgid + "), ('B1', 0, 5, " + BaseOp.Orgid + "), ('C1', 5, 1, " + BaseOp.Orgid + ")");
            Assert.Equal(1, bin.isUsed("A1"));
            Assert.Equal(0, bin.isUsed("B1"));
            Assert.Equal(0, bin.isUsed("C1"));
            Assert.Equal(0, bin.isExist("A1"));
        }
    }
}
