namespace CommonLib.Extensions {
    public static class MySqlQueryExtensions {
        /// <summary>
        ///     문자열 내의 백슬래시와 싱글퀘테이션을 이스케이프 처리합니다.
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public static string SqlString(this string query) {
            // Backslashes are doubled first so the ones added before quotes are not doubled again;
            // null returns null.
            return query?.Replace("\\", "\\\\").Replace("'", "\\'");
        }
    }
}
