using System.Data;

namespace CommonLib.Extensions {
    public static class DataReaderGetExtensions {
        /// <summary>
        ///     데이터 리더에서 원하는 값을 가져옵니다.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dr"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public static T Get<T>(this IDataReader dr, string columnName) {
            var value = dr[columnName];

            // DBNull becomes default(T).
            if (value == System.DBNull.Value) {
                return default;
            }

            // A direct unbox: T must be the column's exact runtime type, so reading an int column
            // as long throws.
            return (T)value;
        }
    }
}
