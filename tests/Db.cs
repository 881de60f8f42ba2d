using System;
using BaseClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MasterLogic.Tests
{
    /// <summary>
    /// The database from db/start, and a logged-in session of a fresh org for each test.
    /// </summary>
    public abstract class DbTest
    {
        private static long nextOrg = DateTime.Now.Ticks % 1000000000;

        protected DbTest()
        {
            BaseOp.ConnectionString = Environment.GetEnvironmentVariable("MASTERLOGIC_DB")
                ?? "Server=127.0.0.1;Port=3307;User ID=masterlogic;Password=masterlogic;Database=masterlogic";
            BaseOp.Orgid = ++nextOrg;
            BaseOp.Userid = 7;
            BaseOp.Username = "tester";
            BaseOp.Dept = "dept";
            BaseOp.Datarang = "";
            BaseOp.Orgcurrency = "RMB";
            GetBaseData.UserCs = new System.Data.DataTable();
        }
    }
}
