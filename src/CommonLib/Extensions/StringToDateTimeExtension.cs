using System;

namespace CommonLib.Extensions {
    public static class StringToDateTimeExtension {
        /// <summary>
        ///     문자열을 DateTime으로 변환합니다.
        /// </summary>
        /// <param name="value">변환할 문자열</param>
        /// <returns>변환된 DateTime</returns>
        public static DateTime ToDate(this string value) {
            // Only an eight-character string is parsed, as yyyyMMdd. Any other length, or a failed
            // parse, returns default, so the two cases look the same to the caller. A null string
            // throws on the Length check.
            if (value.Length == 8) {
                DateTime.TryParseExact(value, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out var result);

                return result;
            }

            return default;
        }
    }
}
