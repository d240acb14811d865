using System;
using System.Data;
using Checkup.DAL;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PageEditor.Tests
{
    /// <summary>Setup and checks in plain SQL, through the data layer's own helper.</summary>
    internal static class Db
    {
        private static readonly OracleDBHelper Helper = new OracleDBHelper();

        public static void Exec(string sql) => Helper.ExecuteNonQuery(sql);

        public static DataTable Rows(string sql) => Helper.Query(sql);

        public static int Count(string sql) => Convert.ToInt32(Rows(sql).Rows[0][0]);

        public static string NewId() => Guid.NewGuid().ToString("N");

        private static int _number = new Random().Next(100000, 900000);

        /// <summary>A registration or customer number no other test uses.</summary>
        public static int NewNumber() => ++_number;
    }
}
