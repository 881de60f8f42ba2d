/*
 * Holds the logged-in session as static fields and makes the client's database calls. Each call
 * opens its own connection through Open, which sets the sql_mode first, and disposes it on return.
 * Saving takes two steps: ReturnSaveSql turns a DataTable's added, modified and deleted rows into
 * one batch of statements and queues their values in SaveParameters. The next ExcSql binds that
 * queue, runs the batch in one transaction and then empties it. GetTableId hands out per-table ids
 * from sys_tableid, and GetFirstLetter maps Chinese characters to pinyin initials.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using MySqlConnector;

namespace BaseClient
{
    /// <summary>
    /// 数据库访问与登录会话
    /// </summary>
    public static class BaseOp
    {
        /// <summary>
        /// ConnectionString must be set before any method here opens a connection; these fields are
        /// shared by the whole process.
        /// </summary>
        public static string ConnectionString;
        public static long Orgid;
        public static long Userid;
        public static string Username;
        public static string Dept;
        public static string Datarang;
        public static string Orgcurrency;
        public static DataTable FeeName;
        public static bool Saved;

        //ReturnSaveSql 生成的参数，由下一次 ExcSql 绑定
        private static readonly List<MySqlParameter> SaveParameters = new List<MySqlParameter>();

        /// <summary>
        /// Runs set sql_mode='ORACLE' on each new connection, so every statement sent through this
        /// class is parsed in that mode; the caller owns the returned open connection and disposes
        /// it.
        /// </summary>
        private static MySqlConnection Open()
        {
            MySqlConnection conn = new MySqlConnection(ConnectionString);
            conn.Open();
            using (MySqlCommand cmd = new MySqlCommand("set sql_mode='ORACLE'", conn))
            {
                cmd.ExecuteNonQuery();
            }
            return conn;
        }

        public static string ReturnValu(string sql)
        {
            using (MySqlConnection conn = Open())
            using (MySqlCommand cmd = new MySqlCommand(sql, conn))
            {
                object value = cmd.ExecuteScalar();
                // No row and SQL NULL both come back as "0", so a missing value reads the same as
                // a zero; other values are formatted with the invariant culture, so decimals use a
                // dot.
                return value == null || value == DBNull.Value ? "0" : Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        public static DataSet ReturnDataSet(string sql)
        {
            DataSet set = new DataSet();
            using (MySqlConnection conn = Open())
            using (MySqlDataAdapter adapter = new MySqlDataAdapter(sql, conn))
            {
                // Fill adds one table per result set, so a batch of several selects yields
                // Tables[0], Tables[1] and so on in statement order.
                adapter.Fill(set);
            }
            return set;
        }

        public static DataTable ReturnDataTable(string sql)
        {
            // Only the first result set is returned; any later ones are dropped.
            return ReturnDataSet(sql).Tables[0];
        }

        /// <summary>
        /// Binds whatever SaveParameters holds, so it must come right after the ReturnSaveSql call
        /// that built sql, with no other ReturnSaveSql in between; the result is the row count
        /// affected by the whole batch.
        /// </summary>
        public static int ExcSql(string sql)
        {
            try
            {
                using (MySqlConnection conn = Open())
                using (MySqlTransaction tran = conn.BeginTransaction())
                using (MySqlCommand cmd = new MySqlCommand(sql, conn, tran))
                {
                    cmd.Parameters.AddRange(SaveParameters.ToArray());
                    // If any statement throws, Commit is never reached and disposing the
                    // transaction rolls the whole batch back.
                    int rows = cmd.ExecuteNonQuery();
                    tran.Commit();
                    return rows;
                }
            }
            finally
            {
                // Clearing in finally empties the queue even after a failure, so stale values are
                // not bound to the next statement.
                SaveParameters.Clear();
            }
        }

        /// <summary>
        /// Returns the next id for arg_name: the first call inserts lastid 1 and returns 1, later
        /// calls add one, so three calls give 1, 2, 3. Both statements run as one batch on one
        /// connection, so the select reads the value just written.
        /// </summary>
        public static long GetTableId(string arg_name)
        {
            StringBuilder sql = new StringBuilder("insert into sys_tableid (tablename, lastid) values (@name, 1) on duplicate key update lastid = lastid + 1;");
            sql.Append("select lastid from sys_tableid where tablename = @name");
            using (MySqlConnection conn = Open())
            using (MySqlCommand cmd = new MySqlCommand(sql.ToString(), conn))
            {
                cmd.Parameters.AddWithValue("@name", arg_name);
                return Convert.ToInt64(cmd.ExecuteScalar());
            }
        }

        public static DateTime GetServerDateTime()
        {
            // Takes the time from the database server's clock, not the local one, and parses its
            // text form with the invariant culture.
            return DateTime.Parse(ReturnValu("select now()"), CultureInfo.InvariantCulture);
        }

        private static string AddParameter(object value)
        {
            // Names follow the queue length, @p0, @p1 and so on, so they stay unique across every
            // statement of one batch until ExcSql clears the queue.
            string name = "@p" + SaveParameters.Count;
            SaveParameters.Add(new MySqlParameter(name, value));
            return name;
        }

        /// <summary>
        /// 生成保存 DataTable 变化的 SQL，每条语句以 ";" 结尾
        /// </summary>
        public static string ReturnSaveSql(DataTable arg_table, string arg_tablename, string arg_key)
        {
            StringBuilder sql = new StringBuilder();
            // arg_key must name a column whenever a row is modified or deleted, because those
            // statements find the row by it.
            DataColumn key = arg_table.Columns[arg_key];
            foreach (DataRow row in arg_table.Rows)
            {
                switch (row.RowState)
                {
                    case DataRowState.Added:
                        StringBuilder cols = new StringBuilder();
                        StringBuilder vals = new StringBuilder();
                        foreach (DataColumn col in arg_table.Columns)
                        {
                            // Null columns are left out of the insert, so the database applies its
                            // own default for them.
                            if (row[col] == DBNull.Value) continue;
                            cols.Append(cols.Length > 0 ? "," : "").Append("`" + col.ColumnName + "`");
                            vals.Append(vals.Length > 0 ? "," : "").Append(AddParameter(row[col]));
                        }
                        // A row with Whsno "W01", WName "A" and a null id becomes insert into `t`
                        // (`Whsno`,`WName`) values (@p0,@p1); with two values queued.
                        sql.Append("insert into `" + arg_tablename + "` (" + cols + ") values (" + vals + ");");
                        break;
                    case DataRowState.Modified:
                        StringBuilder sets = new StringBuilder();
                        foreach (DataColumn col in arg_table.Columns)
                        {
                            // Only columns whose current value differs from the original are
                            // written; a modified row with no real change produces no statement
                            // and queues no value.
                            if (!PublicClass.IsModifyData(row, col.ColumnName)) continue;
                            sets.Append(sets.Length > 0 ? "," : "").Append("`" + col.ColumnName + "`=" + AddParameter(row[col]));
                        }
                        if (sets.Length > 0)
                            sql.Append("update `" + arg_tablename + "` set " + sets + " where `" + key.ColumnName + "`=" + AddParameter(row[key, DataRowVersion.Original]) + ";");
                        break;
                    case DataRowState.Deleted:
                        // A deleted row exposes only its original values, so the key is read from
                        // that version.
                        sql.Append("delete from `" + arg_tablename + "` where `" + key.ColumnName + "`=" + AddParameter(row[key, DataRowVersion.Original]) + ";");
                        break;
                }
            }
            // Unchanged rows add nothing, and row states are not reset here, so saving the same
            // table again repeats the same statements.
            return sql.ToString();
        }

        public static int PublicSaveData(DataTable arg_table, string arg_tablename, string arg_key)
        {
            string sql = ReturnSaveSql(arg_table, arg_tablename, arg_key);
            // An empty batch means no value was queued either, so returning 0 without calling
            // ExcSql leaves nothing pending.
            return sql.Length > 0 ? ExcSql(sql) : 0;
        }

        public static void OpenSaved()
        {
            Saved = true;
        }

        /// <summary>
        /// 货运单报表定义
        /// </summary>
        public static DataTable CourierReport
        {
            // The table is queried again on every read; nothing is cached.
            get { return ReturnDataTable("select billreportid, cssubtype, sqltext from billreport"); }
        }

        //GB2312 一级汉字拼音首字母的起始区位码
        private static readonly int[] LetterStart = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481, 55290 };
        private const string Letters = "ABCDEFGHJKLMNOPQRSTWXYZ";

        /// <summary>
        /// 取汉字拼音首字母
        /// </summary>
        public static string GetFirstLetter(string arg_text)
        {
            // Each character is encoded on its own: a two-byte result gives the code
            // first*256+second, and anything else gives 0.
            Encoding gb2312 = Encoding.GetEncoding("GB2312");
            StringBuilder result = new StringBuilder();
            foreach (char c in arg_text ?? "")
            {
                byte[] bytes = gb2312.GetBytes(c.ToString());
                int code = bytes.Length == 2 ? bytes[0] * 256 + bytes[1] : 0;
                // The loop finds the last start not above code. Below the first start, i ends at
                // -1; a code at or past the final start, LetterStart[23], is out of range. In both
                // cases the character is kept. Example: bytes 176 and 161 give 45217, which equals
                // the first start, so i stops at 0 and "A" is appended.
                int i = Letters.Length - 1;
                while (i >= 0 && code < LetterStart[i]) i--;
                result.Append(i >= 0 && code < LetterStart[Letters.Length] ? Letters[i] : c);
            }
            return result.ToString();
        }
    }
}
