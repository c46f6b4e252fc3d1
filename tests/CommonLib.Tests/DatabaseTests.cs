/*
 * Runs one insert-and-read scenario against two IDatabase implementations: MariaDB with named @
 * parameters, and MySqlDB over ODBC with positional ? markers. InsertAndRead drops and recreates
 * its table first, so every run starts empty with AUTO_INCREMENT ids beginning at 1. The two tests
 * expect Execute to differ: MariaDB returns the new row's id, giving (1, 2), while MySqlDB returns
 * rows affected, giving (1, 1). A wrong password must throw from each constructor.
 */
using System;
using System.Data;
using CommonLib.Databases;
using Xunit;

namespace CommonLib.Tests {
    /// <summary>
    ///     .ci/run 이 127.0.0.1 에 띄운 MariaDB 의 commonlib_test 데이터베이스를 씁니다.
    /// </summary>
    public class DatabaseTests {
        /// <summary>
        /// Server leaves out the password so the wrong-password test can append its own Pwd.
        /// </summary>
        private const string Server = "Server=127.0.0.1;Port=3306;Database=commonlib_test;Uid=commonlib;";
        private const string MariaDBConnection = Server + "Pwd=commonlib;";
        private const string OdbcConnection = "Driver={MariaDB Unicode};" + Server + "Pwd=commonlib;";

        public class Member {
            public long Id { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        ///     표를 만들고 두 행을 넣은 뒤 IDatabase 의 각 읽기 방식으로 확인합니다. 각 Execute 의 반환값을 돌려줍니다.
        /// </summary>
        private static (long, long) InsertAndRead(IDatabase db, string table, string parameterName) {
            db.Execute($"DROP TABLE IF EXISTS {table}");
            db.Execute($"CREATE TABLE {table} (MM_ID BIGINT AUTO_INCREMENT PRIMARY KEY, MM_NAME VARCHAR(20))");
            var first = db.Execute($"INSERT INTO {table} (MM_NAME) VALUES ('홍길동')");
            // The value contains an apostrophe, so reading it back unchanged shows it was passed
            // as a parameter value.
            var second = db.Execute($"INSERT INTO {table} (MM_NAME) VALUES ({parameterName})",
                new[] { new SqlParameters(parameterName, "it's 둘") });

            var dt = db.GetDataTable($"SELECT MM_NAME FROM {table} ORDER BY MM_ID");
            Assert.Equal(new object[] { "홍길동", "it's 둘" }, new[] { dt.Rows[0][0], dt.Rows[1][0] });

            // MM_ID = 2 depends on the recreated table numbering the second insert as 2.
            using (var reader = db.GetDataReader($"SELECT MM_ID, MM_NAME FROM {table} WHERE MM_ID = 2")) {
                Assert.True(reader.Read());
                var member = new Member();
                DataReaderEx.SetProperties(member, reader);
                Assert.Equal((2L, "it's 둘"), (member.Id, member.Name));
            }

            // The query matches two rows, but with CommandBehavior.SingleRow the test expects only
            // one to be readable.
            using (var reader = db.GetDataReader($"SELECT MM_NAME FROM {table} ORDER BY MM_ID", CommandBehavior.SingleRow)) {
                Assert.True(reader.Read());
                Assert.False(reader.Read());
            }

            return (first, second);
        }

        [Fact]
        public void MariaDBExecuteReturnsTheNewRowsId() {
            using (IDatabase db = new MariaDB(MariaDBConnection)) {
                Assert.Equal((1L, 2L), InsertAndRead(db, "mariadb_members", "@name"));
            }
        }

        [Fact]
        public void MySqlDBExecuteReturnsTheRowsAffected() {
            using (IDatabase db = new MySqlDB(OdbcConnection)) {
                Assert.Equal((1L, 1L), InsertAndRead(db, "odbc_members", "?"));
            }
        }

        [Fact]
        public void WrongPasswordFailsInTheConstructor() {
            Assert.Throws<InvalidOperationException>(() => new MariaDB(Server + "Pwd=wrong;"));
            Assert.Throws<InvalidOperationException>(() => new MySqlDB("Driver={MariaDB Unicode};" + Server + "Pwd=wrong;"));
        }
    }
}
