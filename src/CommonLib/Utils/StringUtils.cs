namespace CommonLib.Utils {
    /// <summary>
    ///     문자열 관련 도구 모음
    /// </summary>
    public class StringUtils {
        /// <summary>
        ///     문자열의 모든 문자를 '*' 로 변경합니다. (첫글자, 끝글자 제외 - 3자 미만일 경우 반환)
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string ReplaceMiddleCharsToStars(string name) {
            // Strings of one or two characters are returned unchanged.
            if (name.Length <= 2) {
                return name;
            }

            var startIndex = 1;
            var endIndex = name.Length - 2;
            // One star per middle character: "abcd" has length 4, so 2 stars, giving "a**d".
            var stars = new string('*', endIndex);
            return name.Substring(0, startIndex) + stars + name.Substring(name.Length - 1);
        }
    }
}
