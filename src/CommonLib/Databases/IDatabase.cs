/*
 * Common contract for the database wrappers: commands that return no rows, and select queries
 * returned as a DataTable or an open reader.
 */
using System;
using System.Data;
using System.Data.Common;

namespace CommonLib.Databases {
    public interface IDatabase : IDisposable{
        /// <summary>
        /// MariaDB returns the last inserted id from Execute, while MySqlDB returns the affected
        /// row count.
        /// </summary>
        long Execute(string query);
        long Execute(string query, SqlParameters[] sqlParameters);
        DataTable? GetDataTable(string query);
        DbDataReader? GetDataReader(string query);
        DbDataReader? GetDataReader(string query, CommandBehavior behavior);
    }
}
