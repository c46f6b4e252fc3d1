using System.Text.RegularExpressions;

namespace CommonLib.Extensions {
    public static class RegexExtensions {
        /// <summary>
        ///     문자에서 숫자만 필터 처리합니다.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ToNumbersOnly(this string str) {
            // Both null and "" return "", never null.
            if (string.IsNullOrEmpty(str)) return "";
            
            // \d also matches non-ASCII Unicode digits, such as full-width ones, which are kept.
            return Regex.Replace(str, @"[^\d]", "");
        }

        /// <summary>
        ///     문자에서 영문과 숫자만 필터 처리합니다.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ToEnglishAndNumbersOnly(this string str) {
            if (string.IsNullOrEmpty(str)) return "";

            // Only ASCII letters and digits survive; Hangul and full-width characters are removed.
            return Regex.Replace(str, @"[^A-Za-z0-9]", "");
        }
    }
}
