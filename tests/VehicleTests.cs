/*
 * Runs OparateVoiture against the database through the DbTest base, covering vehicle save and
 * reload, list filtering and numbering. The tests change shared static state on BaseOp (Orgid,
 * Datarang) and GetBaseData.UserCs, so the order of steps inside a test matters. NewVehicle is the
 * common setup: it saves one vehicle owned by the current user and returns its id.
 */
using System.Data;
using BaseClient;
using Xunit;

namespace MasterLogic.Tests
{
    public class VehicleTests : DbTest
    {
        private readonly OparateVoiture voiture = new OparateVoiture();

        /// <summary>
        /// Returns the VoitureID that InsertRow already placed on the new row. SaveData must report
        /// exactly one saved row.
        /// </summary>
        private long NewVehicle(string carno)
        {
            DataSet set = voiture.InsertRow();
            DataRow row = set.Tables[0].Rows[0];
            row["Carno"] = carno;
            row["Ownedby"] = BaseOp.Userid;
            Assert.Equal(1, voiture.SaveData(set));
            return (long)row["VoitureID"];
        }

        [Fact]
        public void NewVehicleJob()
        {
            // Inserts a rule keyed by Orgid, so the next line can expect exactly one matching row
            // in InsertRow's second table.
            BaseOp.ExcSql("insert into depandrule (menuid, rule, name) values ('Voiture', 'CarRule" + BaseOp.Orgid + "', '车号')");
            Assert.Single(voiture.InsertRow().Tables[1].Select("rule='CarRule" + BaseOp.Orgid + "'"));
            // The single quote in the number checks that isExistCarno and the save handle quoting.
            string carno = "京A'" + BaseOp.Orgid;
            Assert.Equal(0, voiture.isExistCarno(carno));
            DataSet set = voiture.InsertRow();
            long id = (long)set.Tables[0].Rows[0]["VoitureID"];
            set.Tables[0].Rows[0]["Carno"] = carno;
            set.Tables[2].Rows.Add(BaseOp.GetTableId("Voiture_Att"), id);
            // Two rows are counted: the vehicle and its attachment row.
            Assert.Equal(2, voiture.SaveData(set));
            Assert.Equal(1, voiture.isExistCarno(carno));

            set = voiture.RetrieveRow(id);
            Assert.Equal(carno, set.Tables[0].Rows[0]["Carno"]);
            Assert.Equal("新建", set.Tables[0].Rows[0]["OprState"]);
            Assert.NotEmpty(set.Tables[1].Rows);
            // Rows that were read back are unchanged, so only the new attachment row is counted.
            // The vehicle then has 2 attachment rows.
            set.Tables[2].Rows.Add(BaseOp.GetTableId("Voiture_Att"), id);
            Assert.Equal(1, voiture.SaveData(set));
            Assert.Equal(2, voiture.RetrieveRow(id).Tables[2].Rows.Count);
        }

        [Fact]
        public void ListByDataRangeAndUser()
        {
            // The prefix limits every list in this test to the vehicles it creates.
            string where = " and Carno like 'L" + BaseOp.Orgid + "%'";
            long org = BaseOp.Orgid;
            long own = NewVehicle("L" + org + "-1");
            NewVehicle("L" + org + "-2");
            // The third vehicle is saved under a different Orgid. The original Orgid is restored
            // before any list is read.
            BaseOp.Orgid = org + 500000000;
            NewVehicle("L" + org + "-3");
            BaseOp.Orgid = org;

            // All three match at the starting data range. Both "org" and "all" return only the two
            // vehicles from the current Orgid.
            Assert.Equal(3, voiture.RetrieveList(where).Rows.Count);
            foreach (string range in new[] { "org", "all" })
            {
                BaseOp.Datarang = range;
                Assert.Equal(2, voiture.RetrieveList(where).Rows.Count);
            }
            // An AuthTable row for the first vehicle plus a row in UserCs narrows the list to that
            // one vehicle. Datarang is still "all" from the loop.
            BaseOp.ExcSql("insert into AuthTable (UserID, TableName, TableID) values (" + BaseOp.Userid + ", 'Voiture', " + own + ")");
            GetBaseData.UserCs.Columns.Add("csid");
            GetBaseData.UserCs.Rows.Add("1");
            DataTable list = voiture.RetrieveList(where);
            Assert.Single(list.Rows);
            Assert.Equal(own, list.Rows[0]["VoitureID"]);

            // Approve and Cancle each update one row and store the given text as OprState.
            Assert.Equal(1, voiture.Approve(own, "审核"));
            Assert.Equal("审核", voiture.RetrieveList(where).Rows[0]["OprState"]);
            Assert.Equal(1, voiture.Cancle(own, "取消"));
            Assert.Equal("取消", voiture.RetrieveList(where).Rows[0]["OprState"]);
        }

        [Fact]
        public void GetNoFromTheBiaoTHRule()
        {
            BaseOp.ExcSql("delete from depandrule where rule='BiaoTH'");
            // With no BiaoTH rule the number is all zeros after the prefix. Setting valI to 42
            // makes it end in 42.
            Assert.Equal("JJ000000000000", voiture.GetNo());
            BaseOp.ExcSql("insert into depandrule (menuid, rule, valI) values ('Voiture', 'BiaoTH', 42)");
            Assert.Equal("JJ000000000042", voiture.GetNo());
        }
    }
}
