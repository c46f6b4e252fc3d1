/*
 * Reads and writes INI keys through the Win32 private-profile string functions, bound to the one
 * file path given to the constructor. Each call passes the path to Windows, which opens the file
 * itself, so no handle is kept between calls and no state is shared besides the path.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace CommonLib.IniFiles {
    public class IniManager {
        private readonly string _filePath;

        public IniManager(string filePath) {
            _filePath = filePath;
        }

        [DllImport("kernel32.dll")]
        private static extern int WritePrivateProfileString(string section, string key, string text, string filePath);

        [DllImport("kernel32.dll")]
        private static extern int GetPrivateProfileString(string section, string key, string def,
            StringBuilder retStringBuilder, int size, string filePath);

        /// <summary>
        ///     키에 값을 씁니다.
        /// </summary>
        /// <param name="section">섹션</param>
        /// <param name="key">키</param>
        /// <param name="text">값</param>
        public void Write(string section, string key, string text) {
            // The native return value is not checked, so a failed write is not reported to the
            // caller. Windows creates the section and the key when they are absent.
            WritePrivateProfileString(section, key, text, _filePath);
        }

        /// <summary>
        ///     섹션에서 키에 해당되는 값을 읽습니다.
        /// </summary>
        /// <param name="section">섹션</param>
        /// <param name="key">키</param>
        /// <returns></returns>
        public string Read(string section, string key) {
            // The buffer holds 255 characters, so longer values come back truncated. A missing key
            // returns the empty default passed as def.
            var sb = new StringBuilder(255);
            GetPrivateProfileString(section, key, "", sb, sb.Capacity, _filePath);
            return sb.ToString();
        }
    }
}
