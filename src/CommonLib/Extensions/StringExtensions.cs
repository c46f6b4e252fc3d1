namespace CommonLib.Extensions {
    public static class StringExtensions {
        /// <summary>
        ///     문자열의 왼쪽부터 지정 길이만큼 문자열을 추출합니다.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="Length"></param>
        /// <returns></returns>
        public static string Left(this string str, int Length) {
            // A length beyond the string clamps to it, so "abc".Left(5) returns "abc".
            if (str.Length < Length) {
                Length = str.Length;
            }

            return str.Substring(0, Length);
        }

        /// <summary>
        ///     문자열의 오른쪽부터 지정 길이만큼 문자열을 추출합니다.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="Length"></param>
        /// <returns></returns>
        public static string Right(this string str, int Length) {
            // Same clamping: "abc".Right(2) is "bc" and Right(5) is "abc".
            if (str.Length < Length) {
                Length = str.Length;
            }

            return str.Substring(str.Length - Length, Length);
        }

        /// <summary>
        ///     inputString 문자열에서 startIndex 위치부터 지정된 Length 길이만큼의 문자열을 안전하게 반환합니다.
        ///     오류 없이 예외 처리 로직을 포함합니다.
        /// </summary>
        public static string SubStringSafe(this string inputString, int startIndex, int length) {
            if (inputString == null) return "";

            if (startIndex < 0 || length < 0) return "";

            // Out-of-range requests return "" rather than clamping: "abc".SubStringSafe(1, 5)
            // gives "".
            if (startIndex + length > inputString.Length) return "";

            return inputString.Substring(startIndex, length);
        }
    }
}
