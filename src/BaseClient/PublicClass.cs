/*
 * Tells whether a DataRow column needs saving; ReturnSaveSql uses it to pick the columns of an
 * update.
 */
using System;
using System.Data;

namespace BaseClient
{
    public static class PublicClass
    {
        /// <summary>
        /// 新行，或列的当前值与原值不同
        /// </summary>
        public static bool IsModifyData(DataRow arg_row, string arg_column)
        {
            if (arg_row.RowState == DataRowState.Added)
                return true;
            // Boxed values are compared with Equals, so the same value in a different numeric type
            // counts as changed.
            return !arg_row[arg_column, DataRowVersion.Original].Equals(arg_row[arg_column, DataRowVersion.Current]);
        }
    }
}
