/*
 * Demonstrates the MariaDB wrapper from start to finish. It recreates a table and inserts two rows
 * with named parameters, printing the value each Execute returns. It then streams the rows back in
 * id order, fills a Product from each one through DataReaderEx.SetProperties, and prints it. The
 * connection string must be passed as the first command-line argument.
 */
using System;
using CommonLib.Databases;

namespace CommonLib.Example {
    /// <summary>
    ///     MariaDB 에 표를 만들고 두 행을 넣은 뒤, 읽어서 클래스에 담아 출력합니다.
    ///     사용법: mono CommonLib.Example.exe "Server=127.0.0.1;Database=...;Uid=...;Pwd=...;"
    /// </summary>
    internal class Program {
        /// <summary>
        /// The property names match the column names once their PR_ prefix is dropped, which is the
        /// mapping RowMappingTests expects SetProperties to apply.
        /// </summary>
        private class Product {
            public long Id { get; set; }
            public string Name { get; set; }
            public int Price { get; set; }
        }

        private static void Main(string[] args) {
            using (var db = new MariaDB(args[0])) {
                db.Execute("DROP TABLE IF EXISTS example_products");
                db.Execute("CREATE TABLE example_products (PR_ID BIGINT AUTO_INCREMENT PRIMARY KEY, PR_NAME VARCHAR(50), PR_PRICE INT)");

                foreach (var (name, price) in new[] { ("사과", 1200), ("Banana", 800) }) {
                    var id = db.Execute("INSERT INTO example_products (PR_NAME, PR_PRICE) VALUES (@name, @price)",
                        new[] { new SqlParameters("@name", name), new SqlParameters("@price", price) });
                    Console.WriteLine($"inserted id {id}");
                }

                using (var reader = db.GetDataReader("SELECT PR_ID, PR_NAME, PR_PRICE FROM example_products ORDER BY PR_ID")) {
                    while (reader.Read()) {
                        var product = new Product();
                        DataReaderEx.SetProperties(product, reader);
                        Console.WriteLine($"{product.Id}: {product.Name} {product.Price}");
                    }
                }
            }
        }
    }
}
