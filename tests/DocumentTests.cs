/*
 * Runs three document classes against the database with a fresh org for each test. The package
 * test saves a header with a binary picture, finds and lists it, updates one field by saving the
 * header table alone, then deletes both. The exchange test does the same with a single table. The
 * declaration tests save a header with two items and a log, and check that a blocking
 * F_declarecolumn row stops deletion. They also check that a failed save stores nothing.
 */
using System.Data;
using BaseClient;
using Xunit;

namespace MasterLogic.Tests
{
    public class DocumentTests : DbTest
    {
        [Fact]
        public void PdJob()
        {
            OparatePd pd = new OparatePd();
            DataSet set = pd.InsertPd();
            DataRow row = set.Tables[0].Rows[0];
            // The new PdId is expected as a decimal, so it is unboxed as decimal before the
            // conversion to long.
            long id = (long)(decimal)row["PdId"];
            row["No"] = "P'1";
            row["DynCode"] = "D1";
            row["Grosswt"] = 12.5m;
            byte[] bytes = { 0, 1, 2, 255, 39, 92 };
            // Values go in column order: a new key, the link to the header, three nulls, the file
            // name and the bytes, which must come back unchanged.
            set.Tables[1].Rows.Add(BaseOp.GetTableId("tb_PdPic"), id, null, null, null, "scan.png", bytes);
            Assert.Equal(2, pd.SaveData(set));

            Assert.Equal(1, pd.isExist("P'1"));
            Assert.Equal(0, pd.isExist("P1"));
            DataTable list = pd.RetrievePdList("");
            Assert.Single(list.Rows);
            Assert.Equal("P'1", list.Rows[0]["No"]);

            DataSet opened = pd.RetrievePd(id);
            Assert.Equal(bytes, (byte[])opened.Tables[1].Rows[0]["Pic"]);
            opened.Tables[0].Rows[0]["DynCode"] = "D2";
            // Saving the header table alone after one change is expected to write a single update.
            Assert.Equal(1, pd.SaveData(opened.Tables[0]));
            Assert.Equal("D2", pd.RetrievePd(id).Tables[0].Rows[0]["DynCode"]);

            // DelPd is expected to remove the header and its picture, two rows in all.
            Assert.Equal(2, pd.DelPd(id));
            opened = pd.RetrievePd(id);
            Assert.Empty(opened.Tables[0].Rows);
            Assert.Empty(opened.Tables[1].Rows);
        }

        [Fact]
        public void RevExchangeJob()
        {
            OparateRevExchage rev = new OparateRevExchage();
            DataSet set = rev.InsertData();
            long id = (long)set.Tables[0].Rows[0]["RevExchageId"];
            set.Tables[0].Rows[0]["TradeNo"] = "R'1";
            Assert.Equal(1, rev.SaveData(set));
            // IsExist matches the stored number exactly, quote included, so "R1" finds nothing.
            Assert.Equal(1, rev.IsExist("R'1"));
            Assert.Equal(0, rev.IsExist("R1"));
            Assert.Single(rev.RetrieveList("").Rows);
            Assert.Equal("R'1", rev.RetrieveData(id).Tables[0].Rows[0]["TradeNo"]);
            Assert.Equal(1, rev.DelData(id));
            Assert.Empty(rev.RetrieveList("").Rows);
        }

        [Fact]
        public void DeclarationJob()
        {
            OparateTrade trade = new OparateTrade();
            long org = BaseOp.Orgid;
            // Vendor 3 and SKU 4 are inserted so the list and memo can return VendorNo and ShopSku
            // through them.
            BaseOp.ExcSql("insert into f_vendor (vendorid, orgid, VendorNo) values (3," + org + ",'V01');insert into F_SKU (skuid, orgid, ShopSku) values (4," + org + ",'S-4')");
            DataSet set = trade.InsertTrade();
            Assert.Equal(3, set.Tables.Count);
            DataRow header = set.Tables[0].Rows[0];
            long id = (long)header["ID"];
            header["DecBookNo"] = "D'1";
            header["HandBookNo"] = "H1";
            header["vendorid"] = 3;
            header["OrgVenderType"] = "V";
            for (int i = 0; i < 2; i++)
                set.Tables[1].Rows.Add(BaseOp.GetTableId("F_DeclareItem"), id, org, i, 4, "sku" + i);
            set.Tables[2].Rows.Add(BaseOp.GetTableId("F_DeclareLog"), id);
            // One header, two items and one log make four affected rows.
            Assert.Equal(4, trade.SaveData(set));

            Assert.Equal(1, trade.IsExistTradeno("D'1"));
            Assert.Equal(1, trade.IsExistHandno("H1"));
            // IsExistHandno checks the hand-book number only, so the declaration number "D'1" is
            // not found by it.
            Assert.Equal(0, trade.IsExistHandno("D'1"));
            Assert.Equal("V01", trade.RetrieveTradeList("").Rows[0]["VendorNo"]);
            DataSet opened = trade.RetrieveTrade(id);
            Assert.Equal(new[] { 1, 2, 1 }, new[] { opened.Tables[0].Rows.Count, opened.Tables[1].Rows.Count, opened.Tables[2].Rows.Count });
            // DeclarememoList appends the given where text, which refers to the item alias d.
            DataTable memo = trade.DeclarememoList(" where d.mid=" + id);
            Assert.Equal(2, memo.Rows.Count);
            Assert.Equal("S-4", memo.Rows[0]["ShopSku"]);

            // While an F_declarecolumn row carries the declaration id, DelTrade is expected to
            // return 0 and keep all four rows; once that row is gone, it deletes all four.
            BaseOp.ExcSql("insert into F_declarecolumn (columnno, OrgVenderType, orgid) values (" + id + ",'V'," + org + ")");
            Assert.Equal(0, trade.DelTrade(id));
            opened = trade.RetrieveTrade(id);
            Assert.Equal(new[] { 1, 2, 1 }, new[] { opened.Tables[0].Rows.Count, opened.Tables[1].Rows.Count, opened.Tables[2].Rows.Count });
            BaseOp.ExcSql("delete from F_declarecolumn where columnno=" + id);
            Assert.Equal(4, trade.DelTrade(id));
            Assert.Equal(0, trade.IsExistTradeno("D'1"));
        }

        [Fact]
        public void FailedTradeSaveReturnsMinusOne()
        {
            OparateTrade trade = new OparateTrade();
            DataSet set = trade.InsertTrade();
            long item = BaseOp.GetTableId("F_DeclareItem");
            // Two items with the same key make the batch fail, so the header is expected to be
            // absent as well.
            set.Tables[1].Rows.Add(item, set.Tables[0].Rows[0]["ID"]);
            set.Tables[1].Rows.Add(item, set.Tables[0].Rows[0]["ID"]);
            Assert.Equal(-1, trade.SaveData(set));
            Assert.Empty(trade.RetrieveTradeList("").Rows);
        }
    }
}
