using CommonLib.Extensions;

namespace CommonLib.Database {
    internal class FieldNameConverter {
        /// <summary>
        ///     테이블 헤더에서 필드명 추출 (MM_CATEGORY_CD => CATEGORY_CD)
        /// </summary>
        /// <param name="columnName">컬럼명</param>
        /// <param name="separator">구분 문자</param>
        internal static string? GetFieldName(string columnName, char separator = '_') {
            // Splits at the first separator only: "MM_CATEGORY_CD" gives "CATEGORY_CD"; without a
            // separator Get returns null.
            return columnName.Split(new[] { separator }, 2).Get(1);
        }
    }
}
