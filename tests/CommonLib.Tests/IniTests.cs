/*
 * Writes keys through one IniManager and reads them through a fresh instance, so the values must
 * come from the file. Section and key names are expected to match regardless of case. A later
 * write replaces the earlier value but keeps the first spelling, and anything missing reads as an
 * empty string.
 */
using System.IO;
using CommonLib.IniFiles;
using Xunit;

namespace CommonLib.Tests {
    public class IniTests {
        [Fact]
        public void WrittenKeysReadBackFromTheFile() {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ini");
            var writer = new IniManager(path);
            writer.Write("Database", "Server", "127.0.0.1");
            writer.Write("Window", "Title", "공통 라이브러리");
            writer.Write("Database", "User", "admin");
            writer.Write("database", "SERVER", "localhost");

            var reader = new IniManager(path);
            Assert.Equal("localhost", reader.Read("Database", "Server"));
            Assert.Equal("admin", reader.Read("DATABASE", "user"));
            Assert.Equal("공통 라이브러리", reader.Read("Window", "Title"));
            Assert.Equal("", reader.Read("Window", "Width"));
            Assert.Equal("", reader.Read("Missing", "Server"));
            Assert.Equal("[Database]\nServer=localhost\nUser=admin\n[Window]\nTitle=공통 라이브러리\n", File.ReadAllText(path));
            File.Delete(path);
        }
    }
}
