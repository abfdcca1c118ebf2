/*
 * Places SQLite database files in the app's personal folder and opens async connections to them.
 * It can also empty every table in a database. TruncateAllTables lists the tables from
 * sqlite_master and deletes each table's rows, blocking on each async call.
 */
using System;
using System.IO;
using SolneNex.Platform;
using SQLite;

namespace SolneNex.Droid.Platform
{
	public class SQLite_droid: ISQLite
	{
        public SQLiteAsyncConnection GetConnection(string sqliteFileName)
        {
            if (String.IsNullOrEmpty(sqliteFileName)) {
                throw new ArgumentException("sqliteFileName is null or empty");
            }

            // Each call opens a new connection, and this class does not cache them.
            return new SQLiteAsyncConnection(GetPath(sqliteFileName));
        }

        public string GetPath(string sqliteFileName)
        {
            if (String.IsNullOrEmpty(sqliteFileName))
            {
                throw new ArgumentException("sqliteFileName is null or empty");
            }

            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), sqliteFileName);
        }

        public void TruncateAllTables(string sqliteFileName)
        {
            var conn = GetConnection(sqliteFileName);
            // Result blocks until the list of table names is returned.
            var tables = conn.QueryAsync<Table>("SELECT name FROM sqlite_master WHERE type = 'table'").Result;
            string deleteCmd = null;
            foreach (var t in tables)
            {
                try
                {
                    // Each double quote in a table name is doubled and the name is wrapped in
                    // quotes. For example, a name a"b becomes "a""b".
                    deleteCmd = "DELETE FROM \"" + t.Name.Replace("\"", "\"\"") + "\"";
                    conn.ExecuteAsync(deleteCmd).Wait();
                }
                catch (Exception ex)
                {
                    // A failure on one table is reported together with its command, and the loop
                    // continues with the remaining tables.
                    PrivoFenAnalytics.Instance.Report(ex, "truncateSqlLiteTable", deleteCmd);
                }
            }
        }
	}
}
