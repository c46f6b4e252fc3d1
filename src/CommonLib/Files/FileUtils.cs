/*
 * Reads and writes whole text files as UTF-8 in a single call, and the stream is closed before
 * each method returns.
 */
using System.IO;
using System.Text;

namespace CommonLib.Files {
    public class FileUtils {
        /// <summary>
        ///     파일찾아 문자열로 반환
        /// </summary>
        /// <returns></returns>
        public static string ReadToEnd(string path) {
            using (var sr = new StreamReader(path, Encoding.UTF8)) {
                return sr.ReadToEnd();
            }
        }

        /// <summary>
        ///     문자 파일 쓰기
        /// </summary>
        /// <returns></returns>
        public static void WriteText(string path, string text) {
            // Passing false for append truncates an existing file, so WriteText always replaces
            // the whole content.
            using (var sw = new StreamWriter(path, false, Encoding.UTF8)) {
                sw.Write(text);
            }
        }
    }
}
