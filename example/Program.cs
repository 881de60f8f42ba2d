/*
 * Points the static session at the database named by MASTERLOGIC_DB, or a local default when it is
 * unset, saves warehouses W01 and W02 through OparateWhs, then prints the id, number and name of
 * each listed warehouse.
 */
using System;
using System.Data;
using BaseClient;
using MasterLogic;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            BaseOp.ConnectionString = Environment.GetEnvironmentVariable("MASTERLOGIC_DB")
                ?? "Server=127.0.0.1;Port=3307;User ID=masterlogic;Password=masterlogic;Database=masterlogic";
            BaseOp.Orgid = 1;
            BaseOp.Userid = 1;
            BaseOp.Username = "example";

            OparateWhs whs = new OparateWhs();
            foreach (string no in new[] { "W01", "W02" })
            {
                // Each pass gets a fresh set whose first row is filled in and saved on its own.
                DataSet set = whs.InsertWhs();
                set.Tables[0].Rows[0]["Whsno"] = no;
                set.Tables[0].Rows[0]["WName"] = "仓库 " + no;
                whs.SaveData(set);
            }
            foreach (DataRow row in whs.RetrieveWhsList("").Rows)
                Console.WriteLine(row["Whsid"] + "\t" + row["Whsno"] + "\t" + row["WName"]);
        }
    }
}
