/*
 * Pulls the body of an HTTP error response out of a WebException so callers can report the
 * server's own message.
 */
using System.IO;
using System.Net;

namespace CommonLib.Networks {
    public static class WebErrorResponseToStringExtension {
        /// <summary>
        ///     웹 예외 데이터를 문자열에 담아 반환
        /// </summary>
        /// <param name="ex">웹 예외</param>
        /// <returns>예외의 콘텐츠</returns>
        public static string GetErrorResponseString(this WebException ex) {
            var response = ex.Response as HttpWebResponse;

            // Response is null, or not an HttpWebResponse, when no HTTP reply was received, and
            // those cases return an empty string.
            if (response != null) {
                using (var errorStream = response.GetResponseStream()) {
                    using (var reader = new StreamReader(errorStream)) {
                        return reader.ReadToEnd();
                    }
                }
            }

            return "";
        }
    }
}
