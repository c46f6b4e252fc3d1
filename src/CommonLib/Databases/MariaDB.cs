using System;
using System.Data;
using System.Data.Common;
using MySql.Data.MySqlClient;

namespace CommonLib.Databases {
    /// <summary>
    /// Opens one connection in the constructor and keeps it until Dispose; every command runs on
    /// it.
    /// </summary>
    public class MariaDB : IDisposable, IDatabase {
        private MySqlConnection _conn;

        /// <summary>
        ///     MariaDB 연결
        /// </summary>
        /// <returns></returns>
        private bool Connection(string connectionString) {
            _conn = new MySqlConnection(connectionString);

            try {
                _conn.Open();

                return true;
            } catch {
                return false;
            }
        }

        public MariaDB(string connectionString) {
            // Any failure while opening surfaces as InvalidOperationException.
            if (!Connection(connectionString)) throw new InvalidOperationException("MariaDB 에 연결하지 못했습니다.");
        }

        /// <summary>
        ///     SQL를 실행합니다.
        /// </summary>
        public long Execute(string query) {
            // Returns the last inserted id, not the affected row count that MySqlDB.Execute
            // returns.
            using (var cmd = new MySqlCommand(query, _conn)) {
                cmd.ExecuteNonQuery();

                return cmd.LastInsertedId;
            }
        }

        /// <summary>
        ///     매개변수가 있는 SQL을 실행합니다.
        /// </summary>
        /// <param name="query">SQL</param>
        /// <param name="sqlParameters">SQL 매개변수 목록</param>
        /// <returns></returns>
        public long Execute(string query, SqlParameters[] sqlParameters) {
            using (var cmd = new MySqlCommand(query, _conn)) {
                // Parameter names must match the named placeholders in the query.
                foreach (var sqlParam in sqlParameters) cmd.Parameters.AddWithValue(sqlParam.ParameterName, sqlParam.Value);

                cmd.ExecuteNonQuery();

                return cmd.LastInsertedId;
            }
        }

        /// <summary>
        ///     select문 데이터를 DataTable에 담아서 가져옵니다.
        /// </summary>
        /// <param name="query">문자열</param>
        /// <returns>DataTable</returns>
        public DataTable? GetDataTable(string query) {
            DataTable dt = new DataTable();

            using (var cmd = new MySqlCommand(query, _conn)) {
                using (MySqlDataAdapter adapter = new MySqlDataAdapter(cmd)) {
                    adapter.Fill(dt);
                    return dt;
                }
            }
        }


        public DbDataReader? GetDataReader(string query) {
            return GetDataReader(query, CommandBehavior.Default);
        }

        /// <summary>
        ///     Select문 데이터리더를 생성해서 반환합니다. DB 사유로 체인 메서드 구현이 불가합니다. (MutipleActiveResultSet=True 문자열을 추가하면 가능 - 공식적으로 지원 안함)
        /// </summary>
        /// <param name="query">Query 문자열</param>
        /// <returns>DataReader</returns>
        public DbDataReader? GetDataReader(string query, CommandBehavior behavior) {
            // The reader stays open on the shared connection; the caller must close it before
            // running another command on this instance.
            using (var cmd = new MySqlCommand(query, _conn)) {
                return cmd.ExecuteReader(behavior);
            }
        }

        public void Dispose() {
            // The null-conditional calls make a second Dispose harmless.
            _conn?.Close();
            _conn?.Dispose();
            _conn = null;
        }
    }
}
