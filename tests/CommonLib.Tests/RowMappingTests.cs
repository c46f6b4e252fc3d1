/*
 * Checks how DataReaderEx copies one data row into fields, struct fields and properties. ReaderOf
 * builds a one-row DataTable reader already positioned on its row. The row holds a string name, a
 * long age and a DBNull memo, under column names the caller chooses. By default a column maps to a
 * member once its prefix up to '_' is dropped and case is ignored. The long is expected to land in
 * an int member, and the DBNull column must leave the member's existing value.
 */
using System;
using System.Data;
using CommonLib.Databases;
using CommonLib.Extensions;
using Xunit;

namespace CommonLib.Tests {
    public class RowMappingTests {
        public class MemberFields {
            public string Name;
            public int Age;
            public string Memo = "kept";
        }

        public struct MemberStruct {
            public string Name;
            public int Age;
            public string Memo;
        }

        public class MemberProperties {
            public string Name { get; set; }
            public int Age { get; set; }
            public string Memo { get; set; } = "kept";
        }

        private static DataTableReader ReaderOf(string name, string age, string memo) {
            var table = new DataTable();
            table.Columns.Add(name, typeof(string));
            table.Columns.Add(age, typeof(long));
            table.Columns.Add(memo, typeof(string));
            table.Rows.Add("홍길동", 42L, DBNull.Value);
            var reader = table.CreateDataReader();
            reader.Read();
            return reader;
        }

        [Fact]
        public void ColumnsFillMembersWithoutPrefixAndSkipDBNull() {
            var fields = new MemberFields();
            DataReaderEx.SetFields(fields, ReaderOf("MM_NAME", "mm_age", "MM_MEMO"));
            Assert.Equal(("홍길동", 42, "kept"), (fields.Name, fields.Age, fields.Memo));

            var member = new MemberStruct { Memo = "kept" };
            // The struct goes by ref so the filled values reach the caller's variable rather than
            // a copy.
            DataReaderEx.SetFieldsFromStruct(ref member, ReaderOf("MM_NAME", "mm_age", "MM_MEMO"));
            Assert.Equal(("홍길동", 42, "kept"), (member.Name, member.Age, member.Memo));

            var properties = new MemberProperties();
            DataReaderEx.SetProperties(properties, ReaderOf("MM_NAME", "mm_age", "MM_MEMO"));
            Assert.Equal(("홍길동", 42, "kept"), (properties.Name, properties.Age, properties.Memo));
        }

        [Fact]
        public void SetPropertiesWithoutSeparatorMapsWholeColumnNames() {
            var properties = new MemberProperties();
            // With '\0' as the separator no prefix is stripped, so NAME and Age map as whole
            // names. Memo keeps "kept" either way, because its column holds DBNull.
            DataReaderEx.SetProperties(properties, ReaderOf("NAME", "Age", "MM_MEMO"), '\0');
            Assert.Equal(("홍길동", 42, "kept"), (properties.Name, properties.Age, properties.Memo));
        }

        [Fact]
        public void GetGivesTheValueOrDefaultForDBNull() {
            var reader = ReaderOf("MM_NAME", "MM_AGE", "MM_MEMO");
            Assert.Equal("홍길동", reader.Get<string>("MM_NAME"));
            Assert.Equal(42L, reader.Get<long>("MM_AGE"));
            // Get returns default(T) for a DBNull column, which is null for string.
            Assert.Null(reader.Get<string>("MM_MEMO"));
        }
    }
}
