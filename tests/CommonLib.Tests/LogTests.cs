/*
 * Checks that LogUtils.Save appends entries to a per-day JSON array file under Log beside the
 * executable, each recording the calling class and method names. The day's file is deleted first
 * so that only the two new entries are read back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CommonLib.Logs;
using CommonLib.Logs.Models;
using Newtonsoft.Json;
using Xunit;

namespace CommonLib.Tests {
    public class LogTests {
        [Fact]
        public void SaveAppendsToTheDaysJsonFile() {
            var path = Path.Combine(Application.StartupPath, "Log", $"LogData-{DateTime.Now:yyyyMMdd}.json");
            File.Delete(path);

            LogUtils.Save("첫 번째");
            LogUtils.Save("second");

            var logs = JsonConvert.DeserializeObject<List<LogInfo>>(File.ReadAllText(path));
            Assert.Equal(new[] { "첫 번째", "second" }, logs.ConvertAll(x => x.LogText));
            Assert.All(logs, x => Assert.Equal((nameof(LogTests), nameof(SaveAppendsToTheDaysJsonFile)),
                (x.ClassName, x.MethodName)));
        }
    }
}
